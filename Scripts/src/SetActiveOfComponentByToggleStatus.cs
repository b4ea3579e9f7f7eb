/*
 * Keeps targetComponent enabled exactly while myToggle is on, applying the current state at Start
 * and on every later change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SetActiveOfComponentByToggleStatus : MonoBehaviour {

	public MonoBehaviour targetComponent;

	public Toggle myToggle;

	void Start () {
		myToggle.onValueChanged.AddListener(toggleChanged);
		toggleChanged(myToggle.isOn);
	}

	void toggleChanged(bool val) {
		targetComponent.enabled = val;
	}
}
