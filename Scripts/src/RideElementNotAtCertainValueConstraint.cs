/*
 * Applies while the element's relative value differs from value beyond float rounding; with the
 * default 1, e.g. 0.9 applies.
 */
using UnityEngine;

public class RideElementNotAtCertainValueConstraint : RideConstraint {

	public AbstractControlableRideElement rideElement;
	public float value = 1;
	public string description = "ride_element_not_at_fullspeed";

	public override bool Applies() {
		return !Mathf.Approximately (rideElement.currentRelativeValue, value);
	}
	
	public override string Description() {
		return description;
	}
}
