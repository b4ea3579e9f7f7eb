using UnityEngine;

public static class MathfX {

	/// <summary>
	/// The signed shortest difference from b to a in degrees, between -180 and 180.
	/// </summary>
	public static float angleDistance(float a, float b) {
		return Mathf.Repeat(a - b + 180f, 360f) - 180f;
	}
}
