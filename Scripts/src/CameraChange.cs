using UnityEngine;

/// <summary>
/// Only the current camera is enabled; the input button goes on to the next one.
/// </summary>
public class CameraChange : MonoBehaviour {

	public Camera[] cameras;
	public int currentCam;
	[SerializeField] private string buttonName = "CameraChange";

	public event System.Action<Camera> OnCameraChange;

	void Start() {
		enableCurrent();
	}

	void Update() {
		if (Input.GetButtonUp(buttonName)) {
			nextCamera();
		}
	}

	public void nextCamera() {
		currentCam = (currentCam + 1) % cameras.Length;
		enableCurrent();
		if (OnCameraChange != null) {
			OnCameraChange(getCamera());
		}
	}

	private void enableCurrent() {
		for (int i = 0; i < cameras.Length; i++) {
			cameras[i].enabled = i == currentCam;
		}
	}

	public Camera getCamera() {
		return cameras[currentCam];
	}

	public void foreachCamera(System.Action<Camera> action) {
		foreach (Camera c in cameras) {
			action(c);
		}
	}
}
