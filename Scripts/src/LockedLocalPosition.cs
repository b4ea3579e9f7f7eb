/*
 * Pins the selected local position axes to their Start values, reapplied every LateUpdate so that
 * movement on those axes from Update is undone each frame.
 */
using UnityEngine;

public class LockedLocalPosition: MonoBehaviour {

	#region fields

	public bool lockX;
	public bool lockY;
	public bool lockZ;
	
	private Transform myTransform;
	private Vector3 localPosAtBeginning;

	#endregion

	#region functions

	void Start(){
		myTransform = transform;
		localPosAtBeginning = myTransform.localPosition;
	}

	void LateUpdate(){
		applyConstraints();
	}

	private void applyConstraints(){
		
		// Unlocked axes keep whatever value other code set this frame.
		Vector3 pos = myTransform.localPosition;
		
		if(lockX)
			pos.x = localPosAtBeginning.x;
		if(lockY)
			pos.y = localPosAtBeginning.y;
		if(lockZ)
			pos.z = localPosAtBeginning.z;
		
		myTransform.localPosition = pos;
	}
	#endregion
}
