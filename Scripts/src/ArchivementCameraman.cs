/*
 * Unlocks an achievement once every camera index of the scene's CameraChange has been current at
 * least once. Seen indices are kept in a set, so repeats don't count, and the component destroys
 * itself after unlocking.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArchivementCameraman : MonoBehaviour {

	private CameraChange camChange;
	
	private HashSet<int> activatedCamIndizes = new HashSet<int>();
	
	// Use this for initialization
	void Start () {
		camChange = FindObjectOfType<CameraChange>();
		
		if (camChange != null) {
			camChange.OnCameraChange += HandleOnCameraChange;
			// Counts the camera that is already current at start; the handler ignores its
			// argument.
			HandleOnCameraChange(null);
		}
	}

	void OnDisable() {
		if (camChange != null) {
			camChange.OnCameraChange -= HandleOnCameraChange;
		}
	}

	void HandleOnCameraChange (Camera obj)
	{
		activatedCamIndizes.Add(camChange.currentCam);
		
		if (activatedCamIndizes.Count == camChange.cameras.Length) {
			FRS3_Social.Instance.unlockArchivement("com.syrolin.frs3.arch.cameraman");
			Destroy(this);
		}
	}
}
