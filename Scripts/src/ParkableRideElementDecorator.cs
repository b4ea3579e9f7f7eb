using UnityEngine;

/// <summary>
/// Parked when its ride element rests at the park value.
/// </summary>
public class ParkableRideElementDecorator : AbstractParkableDecorator {

	public AbstractControlableRideElement rideElement;

	public override bool IsParked {
		get {
			return Mathf.Approximately(rideElement.currentRelativeValue, parkValue);
		}
	}
}
