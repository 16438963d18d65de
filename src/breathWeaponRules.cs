using UnityEngine;

/// <summary>
/// Moves a fire puff at a fixed velocity until its kill time.
/// </summary>
public class breathWeaponRules : MonoBehaviour {
	private Vector3 currentVelocity;
	private float killSelfTimer;

	void Start() {

	}

	public void SetVelocity(Vector3 newVelocity) {
		currentVelocity = newVelocity;
	}

	public void MoveNow() {
		//if the timer runs out, self destruct
		if (Time.time >= killSelfTimer) {
			// Destroy takes effect at the end of the frame, so the move below still runs this
			// call.
			Destroy(gameObject);
		}	

		//proceed to move
		transform.position += currentVelocity * Time.deltaTime;
	}

	public void SetKillSelf(float newKillSelfTimer) {
		killSelfTimer = newKillSelfTimer;
	}

	void FixedUpdate() {
		//Have the fire move every frame
		MoveNow();
	}
}
