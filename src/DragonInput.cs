/*
 * Reads player input each frame while the game is running and turns it into calls on the
 * DragonStates, AttackStates and AudioController components on the same object. Most held buttons
 * check the current state first, so each state change is requested only once and not again on
 * every frame the button is held.
 */
using UnityEngine;

public class DragonInput : MonoBehaviour {
	
	DragonStates States;
	AttackStates currentAttackStates;
	float mouseTurn;
	AudioController audioCon;
	bool invertMouse = false;
	
	void Start(){
		States = gameObject.GetComponent<DragonStates>();
		currentAttackStates = gameObject.GetComponent<AttackStates>();
		audioCon = gameObject.GetComponent<AudioController>();
	}
	void Update(){
		// No input is read at all unless GameManager reports the Running state.
		if(GameManager.CurrentState == GameManager.GameState.Running){
			//invert Y controls
			if(Input.GetButtonDown("Invert Mouse"))
				invertMouse = !invertMouse;
			
			//Burn Attack-----
			if(Input.GetButtonDown("Fire2")){
				// The breath attack and its fire sound start on press and stop on release of the
				// same button.
				currentAttackStates.StartBreathAttack();
				audioCon.FireOn();
			}
			if(Input.GetButtonUp("Fire2")){
				currentAttackStates.BreathAttackStop();
				audioCon.FireOff();
			}
			//Claw Attack-------
			if(Input.GetButtonUp("Fire1"))
				currentAttackStates.MeleAttack1();
			//TURN
			if(Input.GetAxis("Mouse X") != 0f){
				// Horizontal mouse movement is forwarded unchanged as the turn amount.
				States.SetTurn(Input.GetAxis("Mouse X"));
			}
			//PITCH
			if(Input.GetAxis("Mouse Y") != 0f){
				// The vertical axis is negated unless invertMouse is on; the Invert Mouse button
				// toggles invertMouse on each press.
				if(invertMouse)
					States.SetPitch(Input.GetAxis("Mouse Y"));
				else
					States.SetPitch(Input.GetAxis("Mouse Y")*-1f);
			}	
			//Fly
			if(Input.GetButtonDown("Fly")){
				// Pressing Fly requests take-off and turns wing flapping audio on; releasing it
				// switches to a glide only while still Flying.
				States.Takeoff();
				audioCon.flapping = true;
			}
			if(Input.GetButtonUp("Fly")){
				if(States.CurrentDragonState == DragonState.Flying)
					States.Glide();
				audioCon.flapping = false;
			}
			//Forward----
			if(Input.GetButton("Forward") && States.CurrentForwardState != DragonStates.ForwardState.Forward){
				// Held every frame, but MoveFoward is only called while the forward state is not
				// already Forward.
				States.MoveFoward();
			}
			//Forward Release
			if(Input.GetButtonUp("Forward")){
				// Releasing either Forward or Back clears the forward state and stops the flapping
				// sound.
				if(States.CurrentForwardState != DragonStates.ForwardState.None)
					States.StopForward();
				audioCon.flapping = false;
			}
			//Back----
			if(Input.GetButton("Back") && States.CurrentForwardState != DragonStates.ForwardState.Back){
				States.MoveBack();
			}
			//Back Release
			if(Input.GetButtonUp("Back")){
				if(States.CurrentForwardState != DragonStates.ForwardState.None)
					States.StopForward();
				audioCon.flapping = false;
			}
			//Strafe Left----
			if(Input.GetButton("Left") && States.CurrentStrafeState != DragonStates.StrafeState.StrafeLeft && States.IsOnGround()){
				// Strafing is only requested on the ground; in the air these buttons do nothing.
				States.StrafeLeft();
			}
			//Strafe Right----
			if(Input.GetButton("Right") && States.CurrentStrafeState != DragonStates.StrafeState.StrafeRight && States.IsOnGround()){
				States.StrafeRight();
			}
			//Strafe Release
			if(Input.GetButtonUp("Left") || Input.GetButtonUp("Right")){
				// Releasing either strafe button stops all strafing, even if the other is still
				// held.
				if(States.CurrentStrafeState != DragonStates.StrafeState.None)
					States.StrafeStop();
			}
			//Run-----------
			if(Input.GetButtonDown("Run")){
				// A Run press in the air means glide; on the ground it is handled by the held-Run
				// check below.
				if(States.CurrentDragonState == DragonState.Flying || States.CurrentDragonState == DragonState.Falling){
					States.Glide();
					audioCon.flapping = false;
				}
			}
			//Stalk---------
			if(Input.GetButton("Stalk")){
				// On the ground Stalk enters stalking; in the air, while Flying or Gliding, the
				// same button drops the dragon instead.
				if(States.CurrentDragonState != DragonState.Stalking && States.IsOnGround()){
					States.SetStalk();
				}
				//Drop
				else if(States.CurrentDragonState == DragonState.Flying || States.CurrentDragonState == DragonState.Glide){
					States.Drop();
					audioCon.flapping = false;
				}
			}
			if(Input.GetButtonUp("Stalk") && States.CurrentDragonState == DragonState.Stalking){
					// Releasing Stalk or Run returns to walking only if the dragon is still in
					// that state.
					States.Walk();
			}
			if(Input.GetButton("Run") && States.CurrentDragonState != DragonState.Running && States.IsOnGround()){
				// Run is requested only on the ground and only when not already Running, and the
				// flapping sound is cleared.
				States.Run();
				audioCon.flapping = false;
			}
			if(Input.GetButtonUp("Run") && States.CurrentDragonState == DragonState.Running){
				States.Walk();
			}
			//Roar--------
			if(Input.GetButtonDown("Roar")){
				audioCon.Roar();
			}
		}
		
	}
	
}
