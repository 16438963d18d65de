using UnityEngine;

/// <summary>
/// Holds a body's movement states and moves the body by them each frame: on the ground at its
/// state's speed, in the air flying, gliding or falling. Each change raises its event, which
/// DragonAnimate and VillagerAnimate play their clips on.
/// </summary>
public class DragonStates : MonoBehaviour {
	public enum ForwardState { None, Forward, Back, StopForward = None }
	public enum StrafeState { None, StrafeLeft, StrafeRight }

	//Degrees turned per unit of turn or pitch
	public float turnSpeed = 1f;
	//Units per second
	public float stalkingSpeed = 2f;
	public float walkingSpeed = 4f;
	public float runningSpeed = 16f;
	public float strafeSpeed = 3f;

	//Where the body stood before its last move
	public float lastX;
	public float lastY;
	public float lastZ;

	//A glide sinks at this many units per second, a fall speeds up by gravity
	private float glideSinkSpeed = 4f;
	private float gravity = 9.81f;
	private float fallSpeed;

	public DragonState CurrentDragonState { get; private set; }
	public ForwardState CurrentForwardState { get; private set; }
	public StrafeState CurrentStrafeState { get; private set; }

	public delegate void StateAction();
	public delegate void TurnAction(float amount);
	public event StateAction OnMoveFoward, OnMoveBack, OnStopForward;
	public event StateAction OnStrafeLeft, OnStrafeRight, OnStrafeStop;
	public event StateAction OnIdle, OnWalk, OnRun, OnStalk, OnSleeping;
	public event StateAction OnTakeOff, OnGlide, OnFalling, OnLand, OnCrashLand;
	public event TurnAction OnTurn;
	// Declared for DragonAnimate, and raised by no state change here.
	public event StateAction OnWakeUp, OnFallAsleep, OnFly, OnFlyBack, OnHover;

	void Raise(StateAction stateEvent) {
		if (stateEvent != null) {
			stateEvent();
		}
	}

	/// <summary>
	/// A ground state changes nothing while the body is in the air, as when a landing's timer ends
	/// after the dragon has taken off again.
	/// </summary>
	void SetGroundState(DragonState state, StateAction stateEvent) {
		if (IsOnGround()) {
			CurrentDragonState = state;
			Raise(stateEvent);
		}
	}

	public void MoveFoward() { CurrentForwardState = ForwardState.Forward; Raise(OnMoveFoward); }
	public void MoveBack() { CurrentForwardState = ForwardState.Back; Raise(OnMoveBack); }
	public void StopForward() { CurrentForwardState = ForwardState.None; Raise(OnStopForward); }
	public void StrafeLeft() { CurrentStrafeState = StrafeState.StrafeLeft; Raise(OnStrafeLeft); }
	public void StrafeRight() { CurrentStrafeState = StrafeState.StrafeRight; Raise(OnStrafeRight); }
	public void StrafeStop() { CurrentStrafeState = StrafeState.None; Raise(OnStrafeStop); }
	public void SetIdle() { SetGroundState(DragonState.Idle, OnIdle); }
	public void Walk() { SetGroundState(DragonState.Walking, OnWalk); }
	public void Run() { SetGroundState(DragonState.Running, OnRun); }
	public void SetStalk() { SetGroundState(DragonState.Stalking, OnStalk); }
	public void SetSleepSleeping() { SetGroundState(DragonState.Sleeping, OnSleeping); }
	public void Takeoff() { CurrentDragonState = DragonState.Flying; Raise(OnTakeOff); }
	public void Glide() { CurrentDragonState = DragonState.Glide; Raise(OnGlide); }
	public void Drop() { CurrentDragonState = DragonState.Falling; fallSpeed = 0f; Raise(OnFalling); }

	/// <summary>
	/// Turns the body amount × turnSpeed degrees about the world's up axis at once; a positive amount
	/// turns right.
	/// </summary>
	public void SetTurn(float amount) {
		transform.rotation = Quaternion.Euler(0f, amount * turnSpeed, 0f) * transform.rotation;
		if (OnTurn != null) {
			OnTurn(amount);
		}
	}

	/// <summary>
	/// In the air, pitches the nose up by amount × turnSpeed degrees (down for a negative amount); on
	/// the ground it does nothing.
	/// </summary>
	public void SetPitch(float amount) {
		if (IsInAir()) {
			transform.Rotate(-amount * turnSpeed, 0f, 0f);
		}
	}

	public bool IsInAir() {
		return CurrentDragonState == DragonState.Flying || CurrentDragonState == DragonState.Glide || CurrentDragonState == DragonState.Falling;
	}

	public bool IsOnGround() {
		return !IsInAir();
	}

	void FixedUpdate() {
		Vector3 position = transform.position;
		lastX = position.x;
		lastY = position.y;
		lastZ = position.z;
		float ground = position.y - Distance.DistanceDown(transform);
		float forward = CurrentForwardState == ForwardState.Forward ? 1f : CurrentForwardState == ForwardState.Back ? -1f : 0f;

		switch (CurrentDragonState) {
			case DragonState.Flying:
				// Along the pitched forward, holding its height with no forward input.
				position += transform.forward * (runningSpeed * forward * Time.deltaTime);
				break;
			case DragonState.Glide:
				Vector3 heading = transform.forward;
				position += new Vector3(heading.x, 0f, heading.z) * (runningSpeed * Time.deltaTime);
				position.y -= glideSinkSpeed * Time.deltaTime;
				break;
			case DragonState.Falling:
				fallSpeed += gravity * Time.deltaTime;
				position.y -= fallSpeed * Time.deltaTime;
				break;
			default:
				float strafe = CurrentStrafeState == StrafeState.StrafeRight ? 1f : CurrentStrafeState == StrafeState.StrafeLeft ? -1f : 0f;
				position += transform.forward * (GroundSpeed() * forward * Time.deltaTime);
				position += transform.right * (strafeSpeed * strafe * Time.deltaTime);
				position.y = ground;
				break;
		}

		if (position.y <= ground && IsInAir()) {
			position.y = ground;
			if (CurrentDragonState != DragonState.Flying) {
				Land(CurrentDragonState == DragonState.Falling);
			}
		}
		transform.position = position;
	}

	float GroundSpeed() {
		switch (CurrentDragonState) {
			case DragonState.Running:
				return runningSpeed;
			case DragonState.Stalking:
				return stalkingSpeed;
			case DragonState.Sleeping:
				return 0f;
			default:
				return walkingSpeed;
		}
	}

	/// <summary>
	/// A glide or a fall that reaches the ground ends idle with the pitch levelled; the roll is left
	/// for DragonAnimate, which banks and levels it.
	/// </summary>
	void Land(bool crashed) {
		CurrentDragonState = DragonState.Idle;
		Vector3 angles = transform.rotation.eulerAngles;
		transform.rotation = Quaternion.Euler(0f, angles.y, angles.z);
		Raise(crashed ? OnCrashLand : OnLand);
	}
}
