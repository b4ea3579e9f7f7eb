/*
 * Brakes hinge joints by lerping each joint spring's damper from its starting value to
 * dampingWhenBrakeOn as currentRelativeValue goes from 0 to 1, and enables standbyDamper only at
 * exactly 0.
 */
using UnityEngine;

public class BrakeRideElement : AbstractControlableRideElement {

	public HingeJoint[] targetHingeJoints;

	public float dampingWhenBrakeOn = float.MaxValue;

	public DampenHingesWhenMotorStandby standbyDamper;

	private float initialDamping;

	protected void Start() {
		// Only the first joint is read, so the array must not be empty, and every joint is lerped
		// from this one base.
		initialDamping = targetHingeJoints[0].spring.damper;
	}

	protected override void doUpdate() {
		if (standbyDamper != null){
			standbyDamper.enabled = currentRelativeValue == 0;
		}
		foreach (HingeJoint h in targetHingeJoints) {
			JointSpring s = h.spring;
			s.damper = Mathf.Lerp(initialDamping, dampingWhenBrakeOn, currentRelativeValue);
			h.spring = adjustSpring(s);
		}
	}

	protected virtual JointSpring adjustSpring(JointSpring spring){
		return spring;
	}
}
