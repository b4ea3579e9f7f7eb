using UnityEngine;

/// <summary>
/// Moves the hour toward moveToHourOfDay and turns the sun with it: up at 6, highest at 12.
/// </summary>
public class DayNight : MonoBehaviour {

	public float moveToHourOfDay = 12f;
	public float hourOfDay = 12f;
	public float hoursPerSecond = 6f;
	public Light sun;

	void Update() {
		hourOfDay = Mathf.MoveTowards(hourOfDay, moveToHourOfDay, hoursPerSecond * Time.deltaTime);
		if (sun != null) {
			sun.transform.localEulerAngles = new Vector3((hourOfDay - 6f) * 15f, 0, 0);
		}
	}
}
