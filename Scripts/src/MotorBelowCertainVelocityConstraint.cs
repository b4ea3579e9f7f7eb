/*
 * Applies while the motor turns slower than the limit in either direction; e.g. -2 degrees per
 * second with the default 3 applies.
 */
using UnityEngine;

public class MotorBelowCertainVelocityConstraint : RideConstraint {
	public MotorRideElement motorToCheck;
	public float maxDegreesPerSecondToApply = 3;
	
	public override bool Applies() {
		return Mathf.Abs(motorToCheck.currentDegreesPerSecond ()) < maxDegreesPerSecondToApply;
	}
	
	public override string Description() {
		return "motor_below_certain_velocity";
	}
}
