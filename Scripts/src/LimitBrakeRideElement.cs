/*
 * Adds a hard lock to the damping brake: when the value passes the activate threshold, each hinge
 * gets equal min and max limits at its lock angle, and when it drops below the deactivate
 * threshold the limits are switched off.
 */
using UnityEngine;

public class LimitBrakeRideElement : BrakeRideElement {

	/// <summary>
	/// The two thresholds give hysteresis: the lock engages above 0.8 and releases below 0.5.
	/// Values between them keep the current state.
	/// </summary>
	public float thresholdToActviate = 0.8f;
	public float thresholdToDeactivate = 0.5f;

	protected bool addedLimit;

	protected override void doUpdate(){
		base.doUpdate();
		checkLimit();
	}

	private void checkLimit() {
		if (shouldActivateLimits() && !addedLimit) {
			foreach (HingeJoint h in targetHingeJoints) {
				applyBreak(h);
			}
			// Set only after the loop, so applyBreak overrides still see false during the first
			// engagement.
			addedLimit = true;
		} else if (addedLimit && currentRelativeValue < thresholdToDeactivate){
			foreach (HingeJoint h in targetHingeJoints) {
				unApplyBreak(h);
			}
			addedLimit = false;
		}
		// The hook also runs on the tick the lock engages.
		if (addedLimit){
			continuousUpdateAfterAddedLimits();
		}
	}

	protected virtual void applyBreak(HingeJoint h) {
		h.useLimits = true;
		JointLimits limits = h.limits;
		limits.min = getLockAngle(h);
		limits.max = limits.min;
		h.limits = limits;
	}

	protected virtual void unApplyBreak(HingeJoint h) {
		h.useLimits = false;
	}

	protected virtual bool shouldActivateLimits() {
		return currentRelativeValue > thresholdToActviate;
	}

	protected virtual float getLockAngle(HingeJoint h) {
		return h.angle;
	}

	protected virtual void continuousUpdateAfterAddedLimits() {

	}
}
