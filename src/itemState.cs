using UnityEngine;

//Used to depict a item with health
public class itemState : MonoBehaviour {
	//Item details
	public float maxHP = 200;
	public float maxEndurance = 200;
	private float hp;
	private float endurance;

	//Streaming Details
	private StreamController manager;

	//Fire Details
	public bool flamable = true;
	public DamageOverTime fireSpreadingRadius;
	public float fireBurningRadius = 5;
	private float totalFireDamage;
	public bool burning = false;
	private float lastBurningDamageTime;
	private bool dead = false;
	private DamageOverTime temporaryFireRadius;

	public delegate void DeadAction();
	public event DeadAction OnDead;
	
	public delegate void EnableAction();
	public event EnableAction OnActivate;
	
	public delegate void DisableAction();
	public event DisableAction OnDeactivate;
	
	public delegate void StandbyAction();
	public event StandbyAction OnStandby;
	
	public delegate void BurningAction();
	public event BurningAction OnBurning;
	
	public delegate void StopBurningAction();
	public event StopBurningAction OnStopBurning;
	
	public delegate void CrispyAction();
	public event CrispyAction OnCrispy;
	
	public delegate void ResetAction();
	public event ResetAction OnReset;

	private PhotonView myView;

	/**
	 * 
	 * Actions for events when dies
	 * 
	 * @access public
	 * @return void
	 */
	public void Die () {
		// dead is set first so takeDamage ignores hits raised from the listeners.
		dead = true;

		if (burning) {
			//Stop burning; its listeners run before death listeners.
			StopBurning();
		}

		if (OnDead != null) {
			OnDead();
		}

		// Deactivate comes last so every listener runs while the object is still active.
		Deactivate();
	}

	/**
	 * 
	 * Enable the item
	 * 
	 * @access public
	 * @return void
	 */
	public void Activate () {
		// Listeners run before the object is switched back on.
		if (OnActivate != null) {
			OnActivate();
		}

		gameObject.SetActive(true);
		if (gameObject.GetComponent<Renderer>() != null) {
			gameObject.renderer.enabled = true;
		}
	}

	/**
	 * 
	 * Disable the item
	 * 
	 * @access public
	 * @return void
	 */
	public void Deactivate () {
		// Listeners run while the object is still active.
		if (OnDeactivate != null) {
			OnDeactivate();
		}

		if (gameObject.GetComponent<Renderer>() != null) {
			gameObject.renderer.enabled = false;
		}

		gameObject.SetActive(false);
	}

	/**
	 * 
	 * Teleport the item somewhere out of the way but don't
	 * disable it until it is about to be respawned
	 * 
	 * @access public
	 * @return void
	 */
	public void Standby () {
		if (OnStandby != null) {
			OnStandby();
		}

		//Never deactive standby, it is between items enabling and disabling
		gameObject.SetActive(true);
		if (gameObject.GetComponent<Renderer>() != null) {
			gameObject.renderer.enabled = false;
		}
	}

	/**
	 * 
	 * Called when an item is set as not burning
	 * 
	 * @access public
	 * @return void
	 */
	public void StopBurning () {
		burning = false;
		if (temporaryFireRadius != null) {
			Destroy(temporaryFireRadius.gameObject);
		}

		if (OnStopBurning != null) {
			OnStopBurning();
		}
	}

	/**
	 * 
	 * Re-spawn or re-enables a item after it has been killed
	 * 
	 * @access public
	 * @return void
	 */
	public void Reset () {
		// OnReset listeners still see the old state.
		if (OnReset != null) {
			OnReset();
		}

		dead = false;

		burning = false;

		//Return to being not burned		
		hp = maxHP;
		endurance = maxEndurance;
		totalFireDamage = 0;
		lastBurningDamageTime = 0;

		//Return to being alive
		Activate();
	}
	
	/**
	 * 
	 * Retreive the amount of endurance
	 * 
	 * @access public
	 * @return number
	 */
	public float getEndurance() {
		return endurance;
	}

	/**
	 * 
	 * Retreive the amount of HP
	 * 
	 * @access public
	 * @return number
	 */
	public float getHP() {
		return hp;
	}
	
	/**
	 * 
	 * Retreives if the item is dead
	 * 
	 * @access public
	 * @return boolean
	 */
	public bool isDead() {
		return dead;
	}

	void Start() {
		//Initial HP
		hp = maxHP;
		endurance = maxEndurance;

		//Initial Streammanager
		StreamController streamManager = transform.GetComponentInParent<StreamController>();
		if (streamManager != null) {
			SetStreamManager(streamManager);
		} else {
			Debug.Log("No stream controller, this item will not be streamed or re-spawned");
		}

		myView = gameObject.GetComponent<PhotonView>();
	}

	/**
	 * 
	 * Sets the stream controller of this item
	 * 
	 * @access public
	 * @return void
	 */
	public void SetStreamManager(StreamController streamManager) {
		manager = streamManager;
	}

	/**
	 * 
	 * Deducts the HP of the item while checking the damage type for fire related events
	 * such as if it should start or stop burning
	 * 
	 * @access public
	 * @return void
	 */
	public void takeDamage(DamageStruct damageDelt) {
		// A dead item ignores all damage until Reset.
		if (!dead) {
			//decrement health
			hp -= damageDelt.amount;

			//See if the damage is a fire damage type and if the object is flamable
			if (damageDelt.damageType == DamageType.fire && flamable) {
				//Deduct the fire damage
				totalFireDamage += damageDelt.amount;

				//If the item isn't already burning
				if (!burning && totalFireDamage >= 25)
				{
					//Generate percentage chance item might start burning, right now only using the fire damage for percentage
					float percentChance = Random.Range(0, 75);
					
					//Test for percentage chance to burn with this fire damage
					if (damageDelt.amount >= percentChance) {
						
						//Start burning
						burning = true;
						
						//If there is a object passed for the fire radius object, create a temporary instance of it
						if (fireSpreadingRadius != null) {
							// The spreading fire is parented to this item and deals 0.5 fire
							// damage per tick around it.
							temporaryFireRadius = Instantiate(fireSpreadingRadius, transform.position, transform.rotation) as DamageOverTime;
							temporaryFireRadius.transform.parent = transform;

							DamageStruct newDamageStruct = new DamageStruct();
							newDamageStruct.amount = 0.5f;
							newDamageStruct.damageType = DamageType.fire;
							
							//set up the radius object with this items details
							temporaryFireRadius.damageDelt = newDamageStruct;
							temporaryFireRadius.radius = fireBurningRadius;
							
							// OnBurning is raised only when a spreading-fire object exists.
							if (OnBurning != null) {
								OnBurning();
							}
						} else {
							Debug.Log("Missing FireRadius Object on flamable object");
						}
					}
				}

				// Every fire hit has a 1 in 3 chance to raise the stop-burning event.
				int percentChanceToStopBurning = Random.Range(0 , 3);
				if (percentChanceToStopBurning == 0) {
					StopBurning();
				}
			}
			
			//If the health is 0 or less, kill this item
			if (hp <= 0) {
				// An item is crispy when more than a quarter of its maxHP came from fire: over 50
				// fire damage for maxHP 200.
				if (totalFireDamage / maxHP > 0.25) {
					//if it's on fire and all the fire damage delt is more than 25%, make it crispy
					if (OnCrispy != null) {
						OnCrispy();
					}
          
					if (manager != null) {
						manager.setDead(gameObject);
					}
				}
				else { 
					if (manager != null) {
						manager.setDead(gameObject);
					}
				}

				//Without a stream controller the item dies by itself
				if (manager == null) {
					Die();
				}
      		}
    	}
	}

	//Everything that happens during a frame
	void FixedUpdate () {
		//Damage the item once every 0.1 sec while it's burning
		if (burning && !dead && Time.time > lastBurningDamageTime + .1f) {
			//reset the time that the fire damage was last inflicted
			lastBurningDamageTime = Time.time;
			
			//Struct that contains damage and damage type dealt
			DamageStruct fireDamage = new DamageStruct();
			fireDamage.amount = 1;
			fireDamage.damageType = DamageType.fire;
			
			//deal the damage to itself
			takeDamage(fireDamage);
		}
	}
}
