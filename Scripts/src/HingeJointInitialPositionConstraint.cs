/*
 * Reports a constraint while a hinged body is still turning or sits away from the local rotation
 * captured at Start.
 */
using UnityEngine;

public class HingeJointInitialPositionConstraint : RideConstraint {
	public HingeJoint hingeToCheck;
	public float allowedDeviation = 2;
	public string description;

	private Quaternion initialRotation;
	private Transform hingeTransform;
	private Rigidbody hingeRigid;

	protected void Start() {
		base.Start ();
		hingeTransform = hingeToCheck.transform;
		hingeRigid = hingeToCheck.GetComponent<Rigidbody> ();
		initialRotation = hingeTransform.localRotation;
	}

	public override bool Applies() {
		// Without a rigidbody on the hinge, this never applies.
		if(hingeRigid == null) return false;
		// It is false only when angular speed is below 0.01 and the angle is within
		// allowedDeviation, e.g. 1 degree off at rest with the default 2.
		return !(hingeRigid.angularVelocity.magnitude < 0.01f && Quaternion.Angle(hingeTransform.localRotation,initialRotation) < allowedDeviation);
	}
	
	public override string Description() {
		return description;
	}
}
