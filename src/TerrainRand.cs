using UnityEngine;

/// <summary>
/// Runs in the editor as well as in play mode.
/// </summary>
[ExecuteInEditMode]
public class TerrainRand : MonoBehaviour {
	
	public GameObject prefab;
	public float randomRotationX;
	public float randomRotationY;
	public float randomRotationZ;
	
	// Change count to whatever you want
	public int count = 1000;
}
