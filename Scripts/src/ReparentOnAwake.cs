/*
 * At Start, moves this object under targetTransform, then removes the script.
 */
using UnityEngine;

public class ReparentOnAwake : MonoBehaviour {

	public Transform targetTransform;

	void Start () {
		this.transform.parent = targetTransform;
		Destroy(this);
	}
}
