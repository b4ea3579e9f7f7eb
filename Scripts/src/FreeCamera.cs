using UnityEngine;

/// <summary>
/// While enabled, the swipe axes turn the camera.
/// </summary>
public class FreeCamera : MonoBehaviour {

	public float degreesPerSecond = 90f;
	public string horizontalAxis = "Mouse X";
	public string verticalAxis = "Mouse Y";

	void Update() {
		transform.Rotate(new Vector3(-Input.GetAxis(verticalAxis), Input.GetAxis(horizontalAxis), 0) * degreesPerSecond * Time.deltaTime);
	}
}
