using UnityEngine;
using System.Collections;

/// <summary>
/// Drives villager animations from movement, damage and melee events.
/// </summary>
public class VillagerAnimate : MonoBehaviour {
	public Transform burningEffect;
	public Transform burntCorpse;

	private Transform temporaryFire;

	private DragonStates States;
	private itemState thisDamageState;
	private AttackStates thisAttackState;

	private Animation animate;
	
	// Use this for initialization
	void OnEnable () {
		States = GetComponent<DragonStates>();
		animate = GetComponent<Animation>();
		thisDamageState = GetComponent<itemState>();
		thisAttackState = GetComponent<AttackStates>();

	
		// OnEnable runs again each time the object is reactivated.
		States.OnWalk += this.GroundAnimate;
		States.OnRun += this.GroundAnimate;
		States.OnStrafeLeft += this.GroundAnimate;
		States.OnStrafeRight += this.GroundAnimate;
		States.OnMoveFoward += this.GroundAnimate;
		States.OnMoveBack += this.GroundAnimate;
		States.OnStopForward += this.GroundAnimate;
		States.OnStrafeStop += this.GroundAnimate;

		// Idle loops so a standing villager keeps playing it.
		animate["idle"].wrapMode = WrapMode.Loop;
		animate.CrossFade("idle");
	}
	
	void Start () {
		//Subscribe to Damage state events
		thisDamageState.OnBurning += this.PlayBurning;
		thisDamageState.OnCrispy += this.PlayCrispy;
		thisDamageState.OnStopBurning += this.StopBurning;
		thisDamageState.OnDead += this.PlayDead;

		if (thisAttackState != null) {
			thisAttackState.OnMeleAttack1 += this.playMelee;
		}
	}

	private void playMelee() {
		animate.CrossFade("prepare spear");
		// The second CrossFade overrides the first as the fade target.
		animate.CrossFade("attack spear");

		StartCoroutine(Timers.TimedEvent(0.667f, playIdleMelee));
	}

	private void playIdleMelee() {
		animate.CrossFade("prepare spear");
	}

	private void PlayBurning () {
		//Play the burning fire, or keep the flame that still lingers from the last burning
		if (temporaryFire == null) {
			temporaryFire = Instantiate(burningEffect, gameObject.transform.position + new Vector3(0, 2, 0), gameObject.transform.rotation) as Transform;
			temporaryFire.parent = transform;
		}
	}

	private IEnumerator destroyFire () {
		// The flame lingers 5 seconds after burning stops before it is removed.
		yield return new WaitForSeconds(5);
		if (temporaryFire != null) {
			Destroy(temporaryFire.gameObject);
		}
	}

	private void StopBurning () {
		//Stop playing the burning fire
		if (temporaryFire != null) {
			StartCoroutine(destroyFire());
		}
	}

	/// <summary>
	/// A crispy death uses the same death animation.
	/// </summary>
	private void PlayCrispy () {
		//Play the crispy corpse
		PlayDead ();
	}

	private void PlayDead () {
		//Play the death animation, whether burning or not
		animate.CrossFade("die");
		// The object is deactivated next, which would stop destroyFire, so the flame goes now.
		if (temporaryFire != null) {
			Destroy(temporaryFire.gameObject);
		}
	}

	void GroundAnimate() {
		// Once dead, movement events change nothing, so "die" is not overridden.
		if (thisDamageState.isDead()) {
		
		} else {
			//stop walking when i'm standing
			if (States.CurrentForwardState == DragonStates.ForwardState.StopForward) {
				animate.CrossFade("idle");
			} else if (States.CurrentDragonState == DragonState.Walking) {
				//start with walking
				animate.CrossFade("walk1");
			} else if (States.CurrentDragonState == DragonState.Running) {
				animate.CrossFade("run");
			}
		}
	}
}
