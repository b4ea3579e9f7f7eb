/*
 * Links a UI Toggle to the subclass's valueChange, and flips the toggle each time the named input
 * button is released. setBackValWithoutEvent lets the subclass set the toggle without its own
 * callback running.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public abstract class AbstractToggleGUI : MonoBehaviour {
	public Toggle toggle;
	[SerializeField] private string buttonName;
	protected ShowTextHintGUI hintGUI;
	private bool ignoreNextValueChanged;

	protected void Start() {
		hintGUI = FindObjectOfType<ShowTextHintGUI>();
		registerEvents();
	}

	private void registerEvents() {
		toggle.onValueChanged.AddListener(onValueChanged);
	}
	
	protected abstract void valueChange(bool newVal);
	
	private void onValueChanged(bool val) {
		if (ignoreNextValueChanged) {
			ignoreNextValueChanged = false;
			return;
		}
		valueChange(val);
	}

	/// <summary>
	/// Sets the toggle back without valueChange running for it.
	/// </summary>
	protected void setBackValWithoutEvent(bool val) {
		// The flag is set only when the value really changes, because Unity raises no
		// onValueChanged for an unchanged value; a leftover flag would swallow the next real
		// change.
		ignoreNextValueChanged = toggle.isOn != val;
		toggle.isOn = val;
	}

	private void Update() {
		if(Input.GetButtonUp(buttonName)) {
			toggle.isOn = !toggle.isOn;
		}
	}
}
