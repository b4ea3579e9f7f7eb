/*
 * Applies while the element's relative value is away from zero; e.g. 0.3 applies, 0 does not.
 */
using UnityEngine;

public class RideElementStandbyConstraint : RideConstraint {
	
	public AbstractControlableRideElement rideElement;
	public string description = "ride_element_standby";
	
	public override bool Applies() {
		// With no element assigned, this counts as not in standby.
		if (rideElement == null) {
			return true;
		}
		
		return !Mathf.Approximately (rideElement.currentRelativeValue, 0);
	}
	
	public override string Description() {
		return description;
	}
}
