/*
 * Keeps the distance between two fix points at the value measured at Start by rotating this object
 * around axisToRotateAround. It runs in Update or FixedUpdate, depending on inFixedUpdate. The
 * iterative routine nudges the rotation until the error is within distanceFreedom. A one-shot
 * routine instead estimates the needed angle from a trial rotation.
 */
using UnityEngine;

public class KeepDistanceByRotatingObject : MonoBehaviour {

	#region fields

	public Transform fixPoint1;
	public Transform fixPoint2;

	private Transform myTransform;
	private float initalDistance;

	public bool debug;
	public bool inFixedUpdate;

	public Vector3 axisToRotateAround = Vector3.right;

	public float tryRots = 1f;

	public int iterations = 3;

	public float distanceFreedom = 0.01f;

	#endregion

	#region functions

	void Start(){
		myTransform = transform;
		initalDistance = Vector3.Distance(fixPoint1.position, fixPoint2.position);
	}

	void FixedUpdate(){
		if(inFixedUpdate)
			keepDistanceIterative();
	}

	void Update(){
		if(!inFixedUpdate)
			keepDistanceIterative();
	}

	private void keepDistanceIterative(){
		float currentDistance = 0;
		float diff = 0;
		int counter = 0;
		do{
			currentDistance = Vector3.Distance(fixPoint1.position, fixPoint2.position);
			diff = Mathf.Abs(currentDistance - initalDistance);
			if(diff > distanceFreedom){
				bool angleIncrease = currentDistance > initalDistance;
				// Step size grows with the error measured in units of distanceFreedom and with the
				// pass count, and the direction depends on whether the points are too far apart.
				// On the first pass counter is 0, so nothing rotates. For example, a diff of 0.03
				// with freedom 0.01 on pass 2 rotates 6 × deltaTime degrees.
				myTransform.Rotate( axisToRotateAround * (angleIncrease ? 1 : -1) * (diff / distanceFreedom) * Time.deltaTime * counter);
			}
			counter++;
		}while(diff > distanceFreedom && counter < 100);
	}

	/// <summary>
	/// Estimates the distance change per degree with findRotationValue, then rotates by the error
	/// divided by that rate.
	/// </summary>
	private void keepDistance(){
		float currentDistance = Vector3.Distance(fixPoint1.position, fixPoint2.position);
		Debug.Log ("Distance: " + currentDistance);

		float diff = Mathf.Abs(currentDistance - initalDistance);

		if(diff != 0){
			float rotationValue = findRotationValue(currentDistance);
			
			bool angleIncrease = currentDistance > initalDistance;

			float factor = diff / rotationValue;


			Vector3 rotation = (factor * axisToRotateAround) * (angleIncrease ? 1 : -1);

			myTransform.Rotate(rotation);
		}
	}

	private float findRotationValue(float distance){
		// Rotates by tryRots, measures, then rotates back, leaving the transform as it was. It
		// returns the distance change per degree; for example, a change of 0.02 over 1 degree
		// gives 0.02.
		myTransform.Rotate(axisToRotateAround * tryRots);
		float currentDistance = Vector3.Distance(fixPoint1.position, fixPoint2.position);
		myTransform.Rotate(- axisToRotateAround * tryRots);

		return Mathf.Abs(currentDistance-distance) / tryRots;
	}
	#endregion
}
