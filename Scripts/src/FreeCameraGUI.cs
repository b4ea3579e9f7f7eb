/*
 * Shows a toggle that enables or disables the FreeCamera of the current camera, and hides the
 * toggle when that camera has none. Half a second after Start it finds CameraChange, subscribes to
 * its camera changes and wires the toggle. Each camera change updates the toggle's visibility and
 * state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FreeCameraGUI : MonoBehaviour {
	public Toggle freeCamToggle;

	private CameraChange cameraChange;
	private FreeCamera freeCamera;
	/// <summary>
	/// Cleared while code sets isOn, so that syncing the toggle does not write back into the
	/// FreeCamera.
	/// </summary>
	private bool handleToggle = true;

	private void Start() {
		StartCoroutine(deferedCamChangeFind());
	}

	private IEnumerator deferedCamChangeFind() {
		yield return new WaitForSeconds(0.5f);
		cameraChange = FindObjectOfType<CameraChange>();
		// At the real OnEnable, cameraChange was still null and nothing was subscribed, so it is
		// called by hand here. Later disable and enable cycles subscribe again through Unity.
		OnEnable();

		freeCamToggle.onValueChanged.AddListener(
			(b) => { 
				if(handleToggle) {
					setSwipeActive(b); 
				}
			});
	}

	private void OnEnable() {
		if (cameraChange != null) {
			cameraChange.OnCameraChange += HandleOnCameraChange;
			// Syncs the GUI with the camera that is active when subscribing, not only with later
			// changes.
			HandleOnCameraChange(cameraChange.getCamera());
		}
	}
	
	private void OnDisable() {
		if (cameraChange != null) {
			cameraChange.OnCameraChange -= HandleOnCameraChange;
		}
	}

	private void HandleOnCameraChange (Camera obj) {
		freeCamera = obj.gameObject.GetComponent<FreeCamera>();
		if(freeCamera == null && obj.transform.parent != null) {
			// A camera without a FreeCamera of its own may still sit under a parent that has one.
			freeCamera = obj.transform.parent.GetComponent<FreeCamera>();
		}
		if(freeCamera != null) {
			showFreeCameraGUI();
		} else {
			hideFreeCameraGUI();
		}
	}

	private void showFreeCameraGUI() {
		freeCamToggle.gameObject.SetActive(true);
		handleToggle = false; //toggle on or off without consequences
		updateToggleStatus();
		handleToggle = true;
	}

	private void hideFreeCameraGUI() {
		freeCamToggle.gameObject.SetActive(false);
	}

	private void updateToggleStatus() {
		if(freeCamera != null) {
			freeCamToggle.isOn = freeCamera.enabled;
		}
	}

	private void setSwipeActive(bool active) {
		freeCamera.enabled = active;
	}
}
