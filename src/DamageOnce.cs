using UnityEngine;

//Used to depict a single event of damage
public class DamageOnce : MonoBehaviour {
	public DamageType damageType;
	public float damageAmount = 10f;

	/**
	 * 
	 * Damages a unit if the script is attached to a collider
	 * 
	 * @access private
	 * @return void
	 */
	void OnTriggerEnter(Collider other) {
		//Get the object it hit if it has a itemState
		itemState hitItem = other.GetComponent<itemState>();
		
		//If the item is not a null reference
		if (hitItem != null) {
			DamageStruct newDamage = new DamageStruct();
			newDamage.amount = damageAmount;
			newDamage.damageType = damageType;

			//Perform the damage
			hitItem.takeDamage(newDamage);
		}
	}
}
