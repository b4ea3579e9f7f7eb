/*
 * Locks hinges at the angle each had when the brake engaged, moving the limit toward that angle by
 * at most lockSpeed degrees per second.
 */
using UnityEngine;
using System.Collections.Generic;

public class CurrentPositionLimitBrakeRideElement : LimitBrakeRideElement {

	public float lockSpeed = 100f;

	public CurrentPositionLimitBrakeRideElement() : base(){
	}

	Dictionary<HingeJoint, float> lockAngles = new Dictionary<HingeJoint, float>();

	protected void Start() {
		base.Start();
		foreach (HingeJoint h in targetHingeJoints) {
			lockAngles.Add(h, 0);
		}
	}

	protected override float getLockAngle(HingeJoint h) {
		return Mathf.MoveTowards(h.angle, lockAngle(h), lockSpeed * Time.deltaTime);
	}
	
	protected override void continuousUpdateAfterAddedLimits() {
		foreach (HingeJoint h in targetHingeJoints){
			// Re-pins a joint that has drifted more than one degree from its stored angle.
			if (Mathf.Abs(h.angle - lockAngle(h)) > 1){
				applyBreak(h);
			}
		}
	}

	private float lockAngle(HingeJoint h) {
		float lockAngle = 0;
		lockAngles.TryGetValue(h, out lockAngle);
		return lockAngle;
	}

	protected override void applyBreak(HingeJoint h) {
		// addedLimit is still false during the base class's first engagement loop, so the angle is
		// recorded once per engagement and reused on later re-pins.
		if (!addedLimit){
			lockAngles[h] = h.angle;
		}
		base.applyBreak(h);
	}

	protected override void unApplyBreak(HingeJoint h) {
		base.unApplyBreak(h);
	}
}
