using UnityEngine;

public static class Distance {
	/// <summary>
	/// How far the transform stands above the active terrain's ground below it.
	/// </summary>
	public static float DistanceDown(Transform t) {
		return t.position.y - Terrain.activeTerrain.SampleHeight(t.position);
	}
}
