/*
 * Reports a constraint whenever a rotating element's local rotation is 2 degrees or more from the
 * rotation captured at Start.
 */
using UnityEngine;

public class InitialPositionConstraint : RideConstraint {

	public string description;

	public Transform rotatingElement;
	private Quaternion initialRotation;

	protected void Start() {
		base.Start ();
		initialRotation = rotatingElement.localRotation;
	}

	public override bool Applies() {
		// With no element assigned, this never applies.
		if(rotatingElement==null) return false;
		return !(Quaternion.Angle(rotatingElement.localRotation,initialRotation) < 2.0f);
	}
	
	public override string Description() {
		return description;
	}
}
