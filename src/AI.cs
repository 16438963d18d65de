using UnityEngine;

/// <summary>
/// Moves an NPC on the ground plane with DragonStates: it wanders, chases or flees from players in
/// sight, and swings in melee. Decisions are made only every 0 to reactionTime seconds, not every
/// frame.
/// </summary>
public class AI : MonoBehaviour {
	private DragonStates States;

	//Damage
	private itemState thisItemState;

	private AttackStates thisAttackState;
	//the items spawned when this object dies
	public int foodAmount;
	public GameObject foodObject;

	private float nextTimeToAct;
	//npc reaction time
	public float reactionTime = 1.5f;

	public bool aggressive = true;
	public float visionDistance = 1000f;
	public float meleeRange = 2f;
	public float meleDamage = 5f;

	//Runs once when the map is loaded
	void Start() {
		// DragonStates is required. Update calls it with no null check.
		States = transform.GetComponent<DragonStates>();

		thisAttackState = transform.GetComponent<AttackStates>();
		thisItemState = transform.GetComponent<itemState>();

		// Objects without an itemState never drop food and are never restarted by an activate
		// event.
		if (thisItemState != null) {
			//Subscrine to item state actions
			thisItemState.OnDead += this.killSelf;
			thisItemState.OnCrispy += this.killSelf;
			thisItemState.OnActivate += this.startSelf;
		}

		// Start runs once, so a respawn resets the NPC only through OnActivate.
		startSelf();
	}

	void startSelf () {
		//generate the first time to take an action
		nextTimeToAct = Random.Range(0, reactionTime);

		//set the target position on npc as it's current position to avoid errors
		targetX = transform.position.x;
		targetZ = transform.position.z;
	}

	/**
	 * 
	 * Actions to do when this item is killed
	 * 
	 * @access private
	 * @return void
	 */	
	void killSelf(){
		//create the items
		for (int i = 0; i < foodAmount; i++) {
			// Both Range arguments are ints, so the offset is a whole number. With foodAmount 10
			// the roll is -10..9, and dividing by 5 truncates toward zero to -2..1.
			Vector3 position = new Vector3(gameObject.transform.position.x + Random.Range(-foodAmount, foodAmount)/5, gameObject.transform.position.y, gameObject.transform.position.z + Random.Range(-foodAmount, foodAmount)/5);
			GameObject obj = Instantiate(foodObject, position, Quaternion.identity) as GameObject;
			obj.name = gameObject.name + "_food";
			Snack snackVar = obj.GetComponent<Snack>();
			snackVar.Pounds = 5;
		}
	}

	private GameObject targetObject;

	private float meleeTimer;
	private float targetX;
	private float targetZ;
	private bool moving;

	private AIstates currentAIstates;

	// Update is called once per frame
	void Update () {

		if (moving) {
			// meleeRange is also the distance at which a move counts as arrived.
			if (Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(targetX, targetZ)) < meleeRange)
			{
				States.StopForward();
				moving = false;
			}
		}

		//if I can act
		if (Time.time > nextTimeToAct) {
			//determine what I should be doing

			#region State Finding
			//if i'm not doing anyhting
			if (currentAIstates == AIstates.milling) {
				//look for what I should be doing (look for the player)
				//check to see if the player is near
				GameObject[] allPlayers = GameObject.FindGameObjectsWithTag("Player");
			
				//more complex code that searches through an array
				foreach (GameObject currentItem in allPlayers) {
					//if the distance is less than or equal to my vision then be aggressive
					if (Vector3.Distance(transform.position, currentItem.transform.position) <= visionDistance) {
						//if I'm an aggressive npc
						if (aggressive) {
							currentAIstates = AIstates.attacking;
							States.Run();

							//Set the time to check to flee
							timeToCheckFlee = Time.time + Random.Range(10, 20) * reactionTime;
							targetObject = currentItem;
							break;
						} else {
							//Otherwise run
							currentAIstates = AIstates.escaping;
							States.Run();

							//Set the time to check to flee
							timeToCheckFlee = Time.time + Random.Range(10, 20) * reactionTime;
							targetObject = currentItem;
							break;
						}
					} 
				}
			//but if I'm able to flee
			} else if (currentAIstates == AIstates.escaping ||currentAIstates == AIstates.attacking) {

				//if it's time to check again
				if (Time.time >= timeToCheckFlee) {
					//slow down the npc
					States.Walk();
					//check to see if the player is near
					GameObject[] allPlayers = GameObject.FindGameObjectsWithTag("Player");
					// The state falls back to milling unless a player is still within vision
					// below. There is no break in this loop, so the last player in range in array
					// order becomes the target.
					currentAIstates = AIstates.milling;

					//more complex code that searches through an array
					foreach (GameObject currentItem in allPlayers) {
						//if the distance is less than or equal to my vision then be aggressive
						if (Vector3.Distance(transform.position, currentItem.transform.position) <= visionDistance) {
							//if I'm an aggressive npc
							if (aggressive) {
								currentAIstates = AIstates.attacking;
								States.Run();

								//Set the time to check to flee
								timeToCheckFlee = Time.time + Random.Range(10, 20) * reactionTime;
								targetObject = currentItem;
							} else {
								//Otherwise run
								currentAIstates = AIstates.escaping;
								States.Run();

								//Set the time to check to flee
								timeToCheckFlee = Time.time + Random.Range(10, 20) * reactionTime;
								targetObject = currentItem;
							}
						} 
					}
				}
			}
			#endregion

			#region Find Target
			//if I'm milling around
			if(currentAIstates == AIstates.milling) {

				// The int Range gives 0..14, so each action has a 1 in 15 chance to pick a new
				// wander point.
				int moveOrNot = Random.Range(0, 15);
				if (moveOrNot == 0) {
				
					//... set my target to a random place nearish me
					targetX = transform.position.x + Random.Range(-30f, 30f);
					targetZ = transform.position.z + Random.Range(-30f, 30f);
				}	
			} else if (currentAIstates == AIstates.escaping) {
				//run the other way
				Vector2 normalizedMovement = new Vector2((targetObject.transform.position.x - transform.position.x) *-1, (targetObject.transform.position.z - transform.position.z) * -1);
				// This scales the away vector to length 1000. The goal then sits 1000 units
				// straight away from the player, so the flight never arrives before the next
				// re-check.
				normalizedMovement *= 1000 / normalizedMovement.magnitude;

				targetX = transform.position.x + normalizedMovement.x;
				targetZ = transform.position.z + normalizedMovement.y;

			} else if (currentAIstates == AIstates.attacking) {
				//if I want to attack (PEACE OUT :)
				targetX = targetObject.transform.position.x;
				targetZ = targetObject.transform.position.z;

				// The target is re-read each action, so the chase follows a moving player.
				if (Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(targetX, targetZ)) < meleeRange) {
					currentAIstates = AIstates.melee;
					moving = false;
					States.StopForward();

					//Melee "Attack"
					thisAttackState.MeleAttack1();

					//If my target is the player, deduct health based on amounts
					if (targetObject == CharacterManager.PlayerOject) {
						CharacterManager.CurrentCharacter.Vital("Health").DecreaseVital(meleDamage);
					}

					//Set the time the melee ends
					meleeTimer = Time.time + thisAttackState.ClawAttackDurration + thisAttackState.ClawAttackDelay;
				}
			} else if (currentAIstates == AIstates.melee) {
				if (meleeTimer < Time.time) {
					// The next action re-checks range and swings again if still close.
					currentAIstates = AIstates.attacking;
				}
			}

			#endregion

			#region Movement
			//make sure the NPC is not attacking before finding a target to move to
			if (currentAIstates != AIstates.melee) {
				// Closer than 0.5 units on x/z, the NPC is treated as already there.
				if (Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(targetX, targetZ)) > .5)
				{
					moving = true;
					Vector3 targetDir = new Vector3(targetX - transform.position.x, 0 , targetZ - transform.position.z);
					// Vector3.Angle is unsigned (0..180). The angle to the right vector tells the
					// side: under 90 the target is on the right and the turn is positive,
					// otherwise negative.
					float angleTest = Vector3.Angle(targetDir, transform.TransformDirection(Vector3.forward));
					float angleTestRight = Vector3.Angle(targetDir, transform.TransformDirection(Vector3.right));
					
					if (angleTestRight < 90)
					{
						States.SetTurn(angleTest / States.turnSpeed);
					} else {
						States.SetTurn(angleTest / States.turnSpeed * -1);
					}
					
					if (States.CurrentForwardState != DragonStates.ForwardState.Forward) {
						States.MoveFoward();
					}
				}
			}
			#endregion


			//generate the next time for the dragon to act
			nextTimeToAct = Time.time + Random.Range(0, reactionTime);
		}
	}

	private float timeToCheckFlee;
}
