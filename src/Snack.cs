using UnityEngine;

//Food that an NPC drops when it dies
public class Snack : MonoBehaviour {
	public int Pounds;
}
