/*
 * Compares a rigidbody's angular speed with threshold in the direction set by comparer; e.g.
 * GREATER with threshold 1 applies at speed 1.5.
 */
using UnityEngine;

public class RigidAngularConstraint : RideConstraint {

	public Rigidbody rigidToCheck;
	public COMPARISION comparer;
	public float threshold;
	public string description;

	public override bool Applies() {
		var current = rigidToCheck.angularVelocity.magnitude;
		if (comparer == COMPARISION.GREATER) {
			return current > threshold;
		} else if (comparer == COMPARISION.LESS) {
			return current < threshold;
		}

		// Reached only for comparer values outside the two enum members.
		return false;
	}

	public override string Description() {
		return description;
	}

	public enum COMPARISION {
		GREATER,
		LESS
	}
}
