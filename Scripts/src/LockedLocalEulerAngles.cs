/*
 * Holds the selected local Euler axes at their Start values by overwriting them every LateUpdate.
 * Rotation applied by other scripts this frame is undone on those axes.
 */
using UnityEngine;

public class LockedLocalEulerAngles : MonoBehaviour {

	#region fields

	public bool lockX;
	public bool lockY;
	public bool lockZ;

	private Transform myTransform;
	private Vector3 localEulersAtBeginning;

	#endregion

	#region functions

	void Start(){
		myTransform = transform;
		localEulersAtBeginning = myTransform.localEulerAngles;
	}

	/// <summary>
	/// LateUpdate runs after all Update calls, so the restore comes after rotations made in Update.
	/// </summary>
	void LateUpdate(){
		applyConstraints();
	}

	private void applyConstraints(){

		Vector3 angles = myTransform.localEulerAngles;

		if(lockX)
			angles.x = localEulersAtBeginning.x;
		if(lockY)
			angles.y = localEulersAtBeginning.y;
		if(lockZ)
			angles.z = localEulersAtBeginning.z;

		myTransform.localEulerAngles = angles;
	}
	#endregion


}
