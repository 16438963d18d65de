using UnityEngine;

//Used to depict a over time event of damage
public class DamageOverTime : MonoBehaviour {
	//When to deal next damage
	private float lastTimeDamageDelt;

	//How much damage this Object deals each tick
	public DamageStruct damageDelt {
		get; set;
	}

	//How big this damge sphere is
	public float radius = 10f;

	void Start() {
	}

	//Damage everything around it every 0.2 seconds
	void FixedUpdate () {
		//damage the area around it
		if (Time.time > lastTimeDamageDelt + .2f) {
			//meade it so this damage doesn't happen next frame
			lastTimeDamageDelt = Time.time;
		
			//search all colliders inside a distance around it
			Collider[] hitColliders = Physics.OverlapSphere(transform.position, radius);
			// Each collider is hit separately, so an object with several colliders inside the
			// sphere takes the damage several times.
			int i = 0;
			
			//sort through each collider
			while (i < hitColliders.Length) {
				//Get the collider if it has a item
				itemState victim = hitColliders[i].GetComponent<itemState>();
				
				//if the item returned has an itemState component
				if (victim != null) {
					victim.takeDamage(damageDelt);
				}

				//increment i
				i++;
			}
		}
	}
}
