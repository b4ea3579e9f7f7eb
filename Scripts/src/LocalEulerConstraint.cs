/*
 * Reports a constraint when one local Euler angle lies within threshold of any allowed angle.
 */
using UnityEngine;

public class LocalEulerConstraint : RideConstraint{

	public Transform transformToCheck;
	/// <summary>
	/// Index into localEulerAngles: 0 is x, 1 is y, 2 is z.
	/// </summary>
	public int axis;
	public float threshold;
	public float[] allowedAngles;
	public string description;

	public override bool Applies() {
		var current = currentAngle ();
		// The first allowed angle close enough returns true; an empty array never applies.
		foreach (var angle in allowedAngles) {
			if(Mathf.Abs(MathfX.angleDistance (current, angle)) < threshold) return true;
		}
		return false;
	}

	public override string Description() {
		return description;
	}

	float currentAngle() {
		return transformToCheck.localEulerAngles [axis];
	}
}
