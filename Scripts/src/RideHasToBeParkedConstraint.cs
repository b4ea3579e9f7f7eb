/*
 * Reports a constraint while the parking coordinator says the ride is not parked.
 */
using UnityEngine;

public class RideHasToBeParkedConstraint : RideConstraint {

	public ParkingCoordinator parkingCoordinator;
	
	protected void Start() {
		base.Start ();
		// Without a reference assigned, this uses whatever coordinator the scene search finds.
		if (parkingCoordinator == null) {
			parkingCoordinator = FindObjectOfType<ParkingCoordinator>();
		}
	}
	
	public override bool Applies() {
		return !parkingCoordinator.isParked();
	}
	
	public override string Description() {
		return "ride_has_to_be_parked";
	}
}
