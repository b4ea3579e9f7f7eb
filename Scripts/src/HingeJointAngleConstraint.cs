/*
 * Applies unless the hinge's body has almost stopped rotating and the absolute hinge angle lies
 * strictly within angleToCheck plus or minus allowedDeviation; with 90 and 2 that means between 88
 * and 92 degrees.
 */
using UnityEngine;

public class HingeJointAngleConstraint : RideConstraint {

	public string description;
	public HingeJoint hingeToCheck;
	public float angleToCheck;
	public float allowedDeviation = 2;

	private Rigidbody hingeRigid;

	protected void Start() {
		base.Start();
		hingeRigid = hingeToCheck.GetComponent<Rigidbody>();
	}

	public override bool Applies() {
		return !((hingeRigid.angularVelocity.magnitude < 0.01f) && (Mathf.Abs(hingeToCheck.angle) < angleToCheck + allowedDeviation) &&(Mathf.Abs(hingeToCheck.angle) > angleToCheck - allowedDeviation));
	}

	public override string Description() {
		return description;
	}
}
