using UnityEngine;
using System.Collections.Generic;

public class ZeroPositionLimitBrakeRideElement : LimitBrakeRideElement {

	public float lockAngle;

	private float startedLock;
	private Dictionary<HingeJoint, float> startAngles = new Dictionary<HingeJoint, float>();

	public float lockSpeed = 100f;

	protected override float getLockAngle(HingeJoint h) {
		if (h.useLimits){
			// A start time of 0 means no lock has been timed yet, and it is cleared again when the
			// brake releases.
			if (startedLock == 0){
				startedLock = Time.time;
			}
			if (!startAngles.ContainsKey(h)){
				startAngles[h] = h.angle;
			}
			// lockSpeed is a duration in seconds here, not a rate. For example, 100 means the
			// limit takes 100 s to reach lockAngle.
			return Mathf.Lerp(startAngles[h], lockAngle, (Time.time - startedLock)/lockSpeed);
		}else{
			return 0;
		}
	}

	protected override void unApplyBreak(HingeJoint h) {
		base.unApplyBreak(h);
		startedLock = 0;
		startAngles.Remove(h);
	}

	protected override void continuousUpdateAfterAddedLimits() {
		foreach (HingeJoint h in targetHingeJoints){
			if (Mathf.Abs(h.angle - lockAngle) > 1){
				applyBreak(h);
			}
		}
	}
}
