using UnityEngine;
using System.Collections;

public static class Timers {
	/// <summary>
	/// Waits the given seconds, then calls the action. Run it with StartCoroutine.
	/// </summary>
	public static IEnumerator TimedEvent(float seconds, System.Action action) {
		yield return new WaitForSeconds(seconds);
		action();
	}
}
