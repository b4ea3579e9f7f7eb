/*
 * Rotates the element between the idle and fully engaged orientations by currentRelativeValue: 0
 * is idle, 1 is fully engaged, 0.5 is halfway.
 */
using UnityEngine;

public class HydraulicRideElement : AbstractControlableRideElement {
	
	public Transform fullEngagedRotation;
	public Transform idleRotation;

	protected override void doUpdate() {
		myTransform.rotation = Quaternion.Lerp (idleRotation.rotation, fullEngagedRotation.rotation, currentRelativeValue);
	}
}
