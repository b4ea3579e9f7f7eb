using UnityEngine;

public class ZeroPositionLimitBrakeRideElement : LimitBrakeRideElement {

	public float lockAngle;

	private float startedLock;
	private float startAngle;

	public float lockSpeed = 100f;

	protected override float getLockAngle(HingeJoint h) {
		if (h.useLimits){
			// A start time of 0 means no lock has been timed yet, and it is cleared again when the
			// limits are off.
			if (startedLock == 0){
				startedLock = Time.time;
				startAngle = h.angle;
			}
			// lockSpeed is a duration in seconds here, not a rate. For example, 100 means the
			// limit takes 100 s to reach lockAngle.
			return Mathf.Lerp(startAngle, lockAngle, (Time.time - startedLock)/lockSpeed);
		}else{
			startedLock = startAngle = 0;
			return 0;
		}
	}

	protected override void continuousUpdateAfterAddedLimits() {
		foreach (HingeJoint h in targetHingeJoints){
			if (Mathf.Abs(h.angle - lockAngle) > 1){
				applyBreak(h);
			}
		}
	}
}
