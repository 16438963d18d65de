using UnityEngine;

/// <summary>
/// Makes a melee collider deal the root AttackStates' claw damage, only during a time window after
/// each swing.
/// </summary>
public class DamageToggle : MonoBehaviour {
	//how long to damage stuff for
	private bool isDealingDamage;
	private float timeToStartDealingDamage;
	private float timeToStopDealingDamage;

	//the damage that's currently being delt
	private DamageStruct damageBeingDelt;

	//how much it lasts for, and how much it does
	private float duration;
	private DamageStruct damageToDeal;
	private float delay;

	//the depth of the parent.
	//Melee damage means I have a bad hierachy setup, so this fixes quicker though not the best way to do it
	public int parentDepth;
	private AttackStates rootAttackState;

	// Use this for initialization
	void Start () {
		//arbitrarily set the first root
		Transform root = transform;

		//loop through the parents over the depth
		for (int i = parentDepth; i > 0; i--) {
			root = root.parent;
		}

		//set the attack state to be things that are represented
		rootAttackState = root.GetComponent<AttackStates>();

		//set the damage to what the root attack states are representing
		damageToDeal.amount = rootAttackState.ClawAttackDamage;
		damageToDeal.damageType= rootAttackState.ClawAttackDamageType;
		duration = rootAttackState.ClawAttackDurration;
		delay = rootAttackState.ClawAttackDelay;

		//the start dealing damage event is now to be called when the attack states' attack 1 is called
		rootAttackState.OnMeleAttack1 += this.startDealingDamage;
	}

	//start the proccess of doing damage
	private void startDealingDamage() {
		isDealingDamage = true;
		// With delay 0.3 and duration 0.5 at time 10, damage counts from 10.3 until 10.8.
		timeToStartDealingDamage = Time.time + delay;
		timeToStopDealingDamage = Time.time + delay + duration;

		//set the object damage to what we feed it
		damageBeingDelt = damageToDeal;
	}
	
	//Damages a unit if the script is attached to a collider
	void OnTriggerEnter(Collider other) {

		//if it's doing damage
		if (isDealingDamage) {
			//if we're suppossed to actually be doing damage at the moment
			if (Time.time >= timeToStartDealingDamage) {
				//if we're not suppossed to have gone past when we were suppossed to
				if (Time.time >= timeToStopDealingDamage) {
					//say we're done dealing damage, if skipped the damage calls will deal bad damage
					isDealingDamage = false;
				} else {
					//Get the object it hit if it has a itemState
					itemState hitItem = other.GetComponent<itemState>();
							
					//If the item is not a null reference
					if (hitItem != null) {						
						//Perform the damage
						hitItem.takeDamage(damageBeingDelt);
					}

				}
			}
		}

	}
}
