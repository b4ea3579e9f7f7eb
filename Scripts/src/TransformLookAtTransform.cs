using UnityEngine;

public class TransformLookAtTransform : MonoBehaviour {

	public Transform target;

	void LateUpdate() {
		force();
	}

	public virtual void force() {
		if (target != null) {
			transform.LookAt(target);
		}
	}
}
