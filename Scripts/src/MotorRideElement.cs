using UnityEngine;

public class MotorRideElement : AbstractControlableRideElement {

	public Vector3 axisToRotateAround = Vector3.up;
	public float maxDegreesPerSecond = 90f;

	protected override void doUpdate() {
		myTransform.Rotate(axisToRotateAround * currentDegreesPerSecond() * timeStep());
	}

	public float currentDegreesPerSecond() {
		return currentRelativeValue * maxDegreesPerSecond;
	}
}
