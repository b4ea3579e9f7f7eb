/*
 * Inverts another constraint's result; with no constraint assigned it never applies rather than
 * always applying.
 */
using UnityEngine;

public class NegateConstraint : RideConstraint {

	public RideConstraint constraintToNegate;
	public string description;

	public override bool Applies() {
		if (constraintToNegate != null) {
			return !constraintToNegate.Applies ();
		}
		return false;
	}

	public override string Description() {
		return description;
	}
}
