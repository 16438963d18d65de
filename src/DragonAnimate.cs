/*
 * Plays the dragon's animation clips in response to events raised by the DragonStates and
 * AttackStates components on the same object. On enable it adds an Animation component, subscribes
 * handlers to those events, registers every clip under its own name and starts in idle. Most
 * movement events share one handler, GroundAnimate, which reads the current dragon, forward and
 * strafe states to choose a clip. Some one-shot clips start a timed callback that moves
 * DragonStates on once the clip has run. Turn input also rolls the transform on Z, and that roll
 * is undone when the dragon becomes idle or starts falling.
 */
using UnityEngine;

public class DragonAnimate : MonoBehaviour {
	//Public Variables-------------
	public AnimationClip sleepingAnimation;
	public AnimationClip wakeUpAnimation;
	public AnimationClip idleAnimation;
	public AnimationClip stalkAnimation;
	public AnimationClip walkAnimation;
	public AnimationClip runAnimation;
	public AnimationClip groundTurnLeftAnimation;
	public AnimationClip groundTurnRightAnimation;
	public AnimationClip groundStrafeLeftAnimation;
	public AnimationClip groundStrafeRightAnimation;
	public AnimationClip flyForwardAnimation;
	public AnimationClip flyBackAnimation;
	public AnimationClip flyLandAnimation;
	public AnimationClip flyTakeOffAnimation;
	public AnimationClip flyGlideAnimation;
	public AnimationClip flyHoverAnimation;
	public AnimationClip flyCrashLandAnimation;
	public AnimationClip flyTurnLeftAnimation;
	public AnimationClip flyTurnRightAnimation;
	public AnimationClip flyStrafeLeftAnimation;
	public AnimationClip flyStrafeRightAnimation;
	public AnimationClip clawAttack;
	
	//Private Variables---------
	DragonStates States;
	/// <summary>
	/// Cached in OnEnable from sibling components, so DragonStates and AttackStates must be on the
	/// same GameObject before this is enabled.
	/// </summary>
	AttackStates thisAttackState;
	/// <summary>
	/// Running sum of every turn amount passed to PlayTurning, kept so zeroRotation can undo the
	/// whole accumulated roll in one rotation.
	/// </summary>
	float rotateBlipZ = 0f; //Amount the dragon will rotate Z
	Animation animate;
	
	void OnEnable () {
		
		States = GetComponent<DragonStates>();
		thisAttackState = GetComponent<AttackStates>();
		
		// The component is added on each enable and then looked up again to get a typed reference
		// to it.
		gameObject.AddComponent("Animation");
		animate = gameObject.GetComponent<Animation>();
		
		//Events----------------
		States.OnSleeping += PlaySleepingAnimation;
		States.OnWakeUp += PlayWakeUpAnimation;
		States.OnFallAsleep += PlayFallAsleepAnimation;
		// These events all share one handler, which ignores which event fired and decides from the
		// state values DragonStates holds at that moment.
		States.OnStalk += GroundAnimate;
		States.OnWalk += GroundAnimate;
		States.OnRun += GroundAnimate;
		States.OnFly += GroundAnimate;
		States.OnFlyBack += PlayFlyBackAnimation;
		States.OnCrashLand += PlayFlyCrashLandAnimation;
		States.OnLand += PlayFlyLandAnimation;
		States.OnHover += PlayFlyHoverAnimation;
		States.OnGlide += GroundAnimate;
		States.OnTakeOff += PlayflyTakeOffAnimation;
		States.OnStrafeLeft += GroundAnimate;
		States.OnStrafeRight += GroundAnimate;
		States.OnMoveFoward += GroundAnimate;
		States.OnMoveBack += GroundAnimate;
		States.OnStopForward += GroundAnimate;
		States.OnStrafeStop += GroundAnimate;
		States.OnFalling += PlayFallingAnimation;
		States.OnTurn += PlayTurning;
		States.OnIdle += PlayIdleAnimation;
		
		//Player Events------------
		
		thisAttackState.OnMeleAttack1 += PlayClawAttack;
		
		// Each clip is registered under its own asset name, and every later lookup uses that name,
		// so every clip field must be assigned in the inspector or reading .name fails here.
		animate.AddClip(sleepingAnimation, sleepingAnimation.name);
		animate.AddClip(wakeUpAnimation, wakeUpAnimation.name);
		animate.AddClip(idleAnimation, idleAnimation.name);
		animate.AddClip(stalkAnimation, stalkAnimation.name);
		animate.AddClip(walkAnimation, walkAnimation.name);
		animate.AddClip(runAnimation, runAnimation.name);
		animate.AddClip(groundTurnLeftAnimation, groundTurnLeftAnimation.name);
		animate.AddClip(groundTurnRightAnimation, groundTurnRightAnimation.name);
		animate.AddClip(groundStrafeLeftAnimation, groundStrafeLeftAnimation.name);
		animate.AddClip(groundStrafeRightAnimation, groundStrafeRightAnimation.name);
		animate.AddClip(flyForwardAnimation, flyForwardAnimation.name);
		animate.AddClip(flyBackAnimation, flyBackAnimation.name);
		animate.AddClip(flyLandAnimation, flyLandAnimation.name);
		animate.AddClip(flyTakeOffAnimation, flyTakeOffAnimation.name);
		animate.AddClip(flyGlideAnimation, flyGlideAnimation.name);
		animate.AddClip(flyHoverAnimation, flyHoverAnimation.name);
		animate.AddClip(flyCrashLandAnimation, flyCrashLandAnimation.name);
		animate.AddClip(flyTurnLeftAnimation, flyTurnLeftAnimation.name);
		animate.AddClip(flyTurnRightAnimation,flyTurnRightAnimation.name);
		animate.AddClip(flyStrafeLeftAnimation, flyStrafeLeftAnimation.name);
		animate.AddClip(flyStrafeRightAnimation, flyStrafeRightAnimation.name);
		animate.AddClip(clawAttack, clawAttack.name);
		// Only these movement and rest clips loop; wake up, land, take off, crash land, the turns
		// and the claw attack keep the default wrap mode and play through once.
		animate[sleepingAnimation.name].wrapMode=WrapMode.Loop;
		animate[idleAnimation.name].wrapMode=WrapMode.Loop;
		animate[stalkAnimation.name].wrapMode=WrapMode.Loop;
		animate[walkAnimation.name].wrapMode=WrapMode.Loop;
		animate[runAnimation.name].wrapMode=WrapMode.Loop;
		animate[groundStrafeLeftAnimation.name].wrapMode=WrapMode.Loop;
		animate[groundStrafeRightAnimation.name].wrapMode=WrapMode.Loop;
		animate[flyForwardAnimation.name].wrapMode=WrapMode.Loop;
		animate[flyHoverAnimation.name].wrapMode=WrapMode.Loop;
		animate[flyGlideAnimation.name].wrapMode=WrapMode.Loop;
		animate[flyBackAnimation.name].wrapMode=WrapMode.Loop;
		
		// Subscriptions and clips are in place by now, so the dragon starts in its looping idle
		// clip.
		PlayIdleAnimation();
	}
	public void PlayClawAttack(){
		//Make the play time faster
		animate[clawAttack.name].speed = 2f;
		animate.CrossFade(clawAttack.name);
		// After the clip's stored length in seconds, the coroutine calls SetIdle on DragonStates,
		// returning the dragon to idle after the attack.
		StartCoroutine(Timers.TimedEvent(clawAttack.length, States.SetIdle));
	}
	/// <summary>
	/// Rolls the transform on Z by the negated amount and adds it to rotateBlipZ; for example,
	/// turns of 3 and 2 leave the dragon at -5 and the sum at 5.
	/// </summary>
	public void PlayTurning(float localTurnAmount){
		gameObject.transform.Rotate(0f, 0f, localTurnAmount*-1f);
		rotateBlipZ+=localTurnAmount;
	}
	/// <summary>
	/// Rotates back by the accumulated sum and resets it, so after the example above it rotates +5
	/// and the roll is back at 0; it does nothing when the sum is already zero.
	/// </summary>
	void zeroRotation(){
		if(rotateBlipZ!=0f){
			gameObject.transform.Rotate(0f, 0f, rotateBlipZ);
			rotateBlipZ = 0f;
		}
		
	}
	public void PlayFallingAnimation(){
		zeroRotation();
		// Falling reuses the hover clip slowed to a tenth of normal speed, the same setup used for
		// take-off.
		animate[flyHoverAnimation.name].speed = .1f;
		animate.CrossFade(flyHoverAnimation.name);
	}
	public void PlayFallAsleepAnimation(){
		// Falling asleep plays the wake-up clip in reverse: speed -1 with the time set to the
		// clip's end runs it from last frame to first.
		animate[wakeUpAnimation.name].speed = -1f;
		animate[wakeUpAnimation.name].time = animate[wakeUpAnimation.name].length;
		animate.CrossFade(wakeUpAnimation.name);
		
		// After one clip length, SetSleepSleeping is called on DragonStates to enter the sleeping
		// state and its looping clip.
		StartCoroutine(Timers.TimedEvent(wakeUpAnimation.length, States.SetSleepSleeping));
	}
	public void PlayWakeUpAnimation(){
		// Speed is set back to 1 because PlayFallAsleepAnimation leaves this clip at -1.
		animate[wakeUpAnimation.name].speed = 1f;
		animate.CrossFade(wakeUpAnimation.name);
	}
	public void PlaySleepingAnimation(){
		animate.CrossFade(sleepingAnimation.name);
	}
	public void PlayIdleAnimation(){
		animate.CrossFade(idleAnimation.name);
		zeroRotation();
	}
	//fly
	public void PlayFlyAnimation(){
		animate[flyForwardAnimation.name].speed = 1f;
		animate.CrossFade(flyForwardAnimation.name);
	}
	public void PlayFlyBackAnimation(){
		animate.CrossFade(flyBackAnimation.name);
	}
	public void PlayflyTakeOffAnimation(){
		animate[flyHoverAnimation.name].speed = .1f;
		animate.CrossFade(flyHoverAnimation.name);
	}
	public void PlayFlyGlideAnimation(){
		animate.CrossFade(flyGlideAnimation.name);
	}
	public void PlayFlyHoverAnimation(){
		animate[flyHoverAnimation.name].speed = 1f;
		animate.CrossFade(flyHoverAnimation.name);
	}
	public void PlayFlyLandAnimation(){
		animate.CrossFade(flyLandAnimation.name);
		// Once the landing clip's length has passed, the coroutine calls States.Walk to put the
		// dragon back on the ground.
		StartCoroutine(Timers.TimedEvent(flyLandAnimation.length, States.Walk));
	}
	public void PlayFlyCrashLandAnimation(){
		animate.CrossFade(flyCrashLandAnimation.name);
		// A crash landing hands control back through SetStalk instead of Walk once its clip has
		// finished.
		StartCoroutine(Timers.TimedEvent(flyCrashLandAnimation.length, States.SetStalk));
	}
	public void PlayTurnLeftAnimation(){
		// The turn and strafe players pick the flying or ground variant of their clip by asking
		// DragonStates whether the dragon is in the air.
		if(States.IsInAir())
			animate.CrossFade(flyTurnLeftAnimation.name);
		else
			animate.CrossFade(groundTurnLeftAnimation.name);
	}
	public void PlayTurnRightAnimation(){
		if(States.IsInAir())
			animate.CrossFade(flyTurnRightAnimation.name);
		else
			animate.CrossFade(groundTurnRightAnimation.name);
	}
	public void PlayStrafeLeftAnimation(){
		if(States.IsInAir())
			animate.CrossFade(flyStrafeLeftAnimation.name);
		else
			animate.CrossFade(groundStrafeLeftAnimation.name);
	}
	public void PlayStrafeRightAnimation(){
		if(States.IsInAir())
			animate.CrossFade(flyStrafeRightAnimation.name);
		else
			animate.CrossFade(groundStrafeRightAnimation.name);
	}
	public void PlayStalkingAnimation(){
		animate[stalkAnimation.name].speed = States.stalkingSpeed;
		animate.CrossFade(stalkAnimation.name);
	}
	public void PlayWalkingAnimation(){
		animate[walkAnimation.name].speed = States.walkingSpeed;
		animate.CrossFade(walkAnimation.name);
	}
	public void PlayRunningAnimation(){
		// Running speed is scaled by an eighth, so a runningSpeed of 16 plays the clip at 2x.
		animate[runAnimation.name].speed = States.runningSpeed*.125f;
		animate.CrossFade(runAnimation.name);
	}
	public void PlayStalkBack(){
		// Negative speeds play the stalk, walk and run clips backwards for reverse movement, at
		// the same rates as forward.
		animate[stalkAnimation.name].speed = States.stalkingSpeed*-1f;
		animate.CrossFade(stalkAnimation.name);
	}
	public void PlayWalkBack(){
		animate[walkAnimation.name].speed = States.walkingSpeed*-1f;
		animate.CrossFade(walkAnimation.name);
	}
	public void PlayRunBack(){
		animate[runAnimation.name].speed = -.125f*States.runningSpeed;
		animate.CrossFade(runAnimation.name);
	}
	//Ground Animation-------------
	void GroundAnimate(){
		//Animate the ground States
		if(States.CurrentDragonState == DragonState.Idle)
			zeroRotation();
		// In the air, Forward and Back choose the fly and fly-back clips; with no forward input,
		// Flying hovers and Glide glides.
		if(States.CurrentDragonState == DragonState.Flying || States.CurrentDragonState == DragonState.Glide){
			if(States.CurrentForwardState == DragonStates.ForwardState.Forward)
				PlayFlyAnimation();
			else if(States.CurrentForwardState == DragonStates.ForwardState.Back)
				PlayFlyBackAnimation();
			else if(States.CurrentDragonState == DragonState.Flying)
				PlayFlyHoverAnimation();
			else
				PlayFlyGlideAnimation();
		}
		else{
			// On the ground nothing is played for states not named in a case, so a clip already
			// playing keeps going.
			switch(States.CurrentForwardState){
				case DragonStates.ForwardState.Forward:
					if(States.CurrentDragonState == DragonState.Stalking){
						PlayStalkingAnimation();
					}
					else if(States.CurrentDragonState == DragonState.Idle){
						// The Idle state combined with forward input counts as walking pace, so it
						// plays the walk clip.
						PlayWalkingAnimation();
					}
					else if(States.CurrentDragonState == DragonState.Running){
						PlayRunningAnimation();
					}
					break;
				case DragonStates.ForwardState.Back:
					if(States.CurrentDragonState == DragonState.Stalking){
						PlayStalkBack();
					}
					else if(States.CurrentDragonState == DragonState.Idle){
						PlayWalkBack();
					}
					else if(States.CurrentDragonState == DragonState.Running){
						PlayRunBack();
					}
					break;
				// With no forward input, strafing takes priority; only when strafe is also None
				// does a moving or idle dragon fall back to the idle clip.
				case DragonStates.ForwardState.None:
					if(States.CurrentStrafeState == DragonStates.StrafeState.StrafeLeft){
						animate[groundStrafeLeftAnimation.name].speed = States.strafeSpeed;
						animate.CrossFade(groundStrafeLeftAnimation.name);
					}
					else if(States.CurrentStrafeState == DragonStates.StrafeState.StrafeRight){
						animate[groundStrafeRightAnimation.name].speed = States.strafeSpeed;
						animate.CrossFade(groundStrafeRightAnimation.name);
					}
					else if(States.CurrentDragonState == DragonState.Running || States.CurrentDragonState == DragonState.Idle || States.CurrentDragonState == DragonState.Stalking){
						PlayIdleAnimation();
					}
					break;
			}
		}
	}
}
