using UnityEngine;

public class ContinuousRotation : MonoBehaviour {
	private Transform myTransform;
	public float speed = 1f;
	public Vector3 axis = Vector3.back;

	// Use this for initialization
	void Awake () {
	myTransform = GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () {
		// Axis is not normalized, so axis (0,0,-2) doubles the turn rate.
		myTransform.Rotate(axis*speed*Time.deltaTime);
	}
}
