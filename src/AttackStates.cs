using UnityEngine;

/// <summary>
/// Holds melee claw settings and the breath attack, which uses breath and stamina.
/// </summary>
public class AttackStates : MonoBehaviour {
	//Blowing Fire
	public Transform fireBreath;
	public Transform breathOrigin;
	private float lastTimeCreatedBreath = 0;

	//Keep track of breath for stamina
	private float breathLeft;
	/// <summary>
	/// Breath is counted in seconds of fixed steps, not in puffs.
	/// </summary>
	public float maxBreath = 7.0f;

	//Melee Damage
	public float ClawAttackDamage;
	public DamageType ClawAttackDamageType;
	public float ClawAttackDurration;
	public float ClawAttackDelay;

	public BreathingState currentBreathingState
	{
		get; set;
	}

	public DragonStates currentDragonState
	{
		get; set;
	}

	
	void Start () {
		currentBreathingState = BreathingState.Empty;
		breathLeft = maxBreath;
		currentDragonState = GetComponent<DragonStates>();
	}

	// Called when an melee starts
	public void MeleAttack1 () {
		//Verify player can attack, not enough stamina = can't attack (only the player has stamina)
		if (gameObject != CharacterManager.PlayerOject || CharacterManager.CurrentCharacter.Vital("Stamina").Current > 0) {
			//Verify player is in appropriate state to attack, flying = can't attack
			if (currentDragonState.CurrentDragonState == DragonState.Walking ||
	           currentDragonState.CurrentDragonState == DragonState.Running ||
	           currentDragonState.CurrentDragonState == DragonState.Stalking ||
	           currentDragonState.CurrentDragonState == DragonState.Idle) {
				//Alert listeners a melee preformed
				if (OnMeleAttack1 != null) {
					// Listeners run before stamina is taken, so they react even on the swing that
					// empties it.
					OnMeleAttack1();
				}

				//Deduct the stamina required to perform melee, assume if player object it is a player
				if (gameObject == CharacterManager.PlayerOject) {
					CharacterManager.CurrentCharacter.Vital("Stamina").DecreaseVital(20f);
				}
			}
		}
	}

	public delegate void MeleAttack1Action();
	public event MeleAttack1Action OnMeleAttack1;

	// Called when a breath starts
	public void StartBreathAttack () {
		//Verifiy that breathing is not started and there is breath left
		if (currentBreathingState != BreathingState.Blowing && breathLeft > 0) {
			//Set the breathing state to breathing
			currentBreathingState = BreathingState.Blowing;
			
			//Alert listeners a breath has been started
			if (OnBreathAttack != null) {
				OnBreathAttack();
			}
		}
	}
	
	public delegate void BreathAttackAction();
	public event BreathAttackAction OnBreathAttack;

	// Called when a breath stops
	public void BreathAttackStop () {
		//Verifiy that breathing is started
		if (currentBreathingState != BreathingState.Empty) {
			//Set the breathing state to empty
			currentBreathingState = BreathingState.Empty;
			
			//Alert listeners a breath has been stopped
			if (OnBreathAttackStop != null) {
				OnBreathAttackStop();
			}
		}
	}
	
	public delegate void BreathAttackStopAction();
	public event BreathAttackStopAction OnBreathAttackStop;

	void FixedUpdate () {
		//Create fire only if the breathing is started and it has been over .05 seconds since the last fire was blown
		if (currentBreathingState == BreathingState.Blowing && Time.time - lastTimeCreatedBreath > .05) {
			//Only continue if breath isn't empty or stamina isn't empty
			if (breathLeft > 0 && CharacterManager.CurrentCharacter.Vital("Stamina").Current > 0) {
				//Deduct the stamina required to perform breath
				CharacterManager.CurrentCharacter.Vital("Stamina").DecreaseVital(1f);

				//Create the fire and set velocity
				Transform newBreath = Instantiate(fireBreath, breathOrigin.position, breathOrigin.rotation) as Transform;
				breathWeaponRules breathRules = newBreath.GetComponent<breathWeaponRules>();

				// The dragon's movement since its last recorded position is added so the fire
				// keeps pace with it.
				Vector3 relativeVelocity = transform.position - new Vector3(currentDragonState.lastX, currentDragonState.lastY, currentDragonState.lastZ);

				// Fire leaves at 60 units per second along the breath's forward axis. In
				// FixedUpdate, Time.deltaTime equals the fixed step.
				breathRules.SetVelocity(newBreath.TransformDirection(new Vector3(0, 0, 60)) + relativeVelocity / Time.deltaTime);
				// Each puff destroys itself after 2 seconds.
				breathRules.SetKillSelf(Time.time + 2);
				// This moves the new puff once immediately instead of waiting for its own
				// FixedUpdate.
				breathRules.MoveNow();

				//Remember when the last fire was created
				lastTimeCreatedBreath = Time.time;

				//Deduct breath
				breathLeft -= Time.fixedDeltaTime;
			} else {
				//Set the breath state as empty
				currentBreathingState = BreathingState.Empty;
				
				//Alert listeners a breath has been stopped
				if (OnBreathAttackStop != null) {
					OnBreathAttackStop();
				}
			}
		}

		//Regen breath
		if (currentBreathingState == BreathingState.Empty && breathLeft < maxBreath) {
			// A quarter of real time: 0.25 breath per second, so 7 breath refills from empty in 28
			// seconds.
			breathLeft += (Time.fixedDeltaTime/4);

			if (breathLeft > maxBreath) {
				breathLeft = maxBreath;
			}
		}
	}
}
