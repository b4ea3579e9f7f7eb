using UnityEngine;

/// <summary>
/// While lockZRotation is set, looking at the target keeps the z angle.
/// </summary>
public class LockableTransformLookAtTransform : TransformLookAtTransform {

	public bool lockZRotation;

	public override void force() {
		Vector3 before = transform.localEulerAngles;
		base.force();
		if (lockZRotation) {
			Vector3 angles = transform.localEulerAngles;
			angles.z = before.z;
			transform.localEulerAngles = angles;
		}
	}
}
