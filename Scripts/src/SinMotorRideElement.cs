using UnityEngine;

/// <summary>
/// Swings instead of turning: the angle is maxAngle * value * sin(phase), and the phase advances by
/// speed radians a second.
/// </summary>
public class SinMotorRideElement : MotorRideElement {

	public float maxAngle = 45f;
	public float speed = 1f;

	private float phase;
	private float lastRotation;

	protected override void doUpdate() {
		phase += speed * timeStep();
		float rotation = calculateRotation();
		myTransform.Rotate(axisToRotateAround * (rotation - lastRotation));
		lastRotation = rotation;
	}

	public float calculateRotation() {
		return maxAngle * currentRelativeValue * Mathf.Sin(phase);
	}

	/// <summary>
	/// Goes on swinging from angle, moving in the direction's sign.
	/// </summary>
	public void enforceAngle(float angle, float direction) {
		float amplitude = maxAngle * currentRelativeValue;
		phase = amplitude == 0 ? 0 : Mathf.Asin(Mathf.Clamp(angle / amplitude, -1, 1));
		if (direction * amplitude < 0) {
			phase = Mathf.PI - phase;
		}
		lastRotation = calculateRotation();
	}
}
