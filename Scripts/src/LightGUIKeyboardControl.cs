/*
 * Lets input buttons drive the light toggles. Each mapped button flips its toggle when released.
 * Holding Strobe turns strobe on, and releasing it restores the toggle that was active before.
 * LightOnOff switches the active toggle off and, on the next press, back on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LightGUIKeyboardControl : MonoBehaviour {

	[SerializeField] private Toggle softLightFading;
	[SerializeField] private Toggle hardLightFading;
	[SerializeField] private Toggle strobe;
	[SerializeField] private Toggle red;
	[SerializeField] private Toggle yellow;
	[SerializeField] private Toggle green;
	[SerializeField] private Toggle blue;
	[SerializeField] private Toggle white;
	private Toggle lastActiveToggle;
	/// <summary>
	/// The strobe toggle is not in this mapping, so findLastActiveToggle never returns it.
	/// </summary>
	private  Dictionary<string, Toggle> buttonMapping;

	private void Start () {
		setupButtonMapping();
	}

	private void setupButtonMapping() {
		buttonMapping = new Dictionary<string, Toggle>();
		buttonMapping.Add("SoftLight", softLightFading);
		buttonMapping.Add("HardLight", hardLightFading);
		buttonMapping.Add("RedLight", red);
		buttonMapping.Add("YellowLight", yellow);
		buttonMapping.Add("GreenLight", green);
		buttonMapping.Add("BlueLight", blue);
		buttonMapping.Add("WhiteLight", white);
	}
	
	void Update () {
		if(Input.GetButtonDown("Strobe")) {
			// Takes the first active toggle in the dictionary's enumeration order, or null if none
			// is on.
			lastActiveToggle = findLastActiveToggle();
			strobe.isOn = true;
		} else if (Input.GetButtonUp("Strobe")) {
			strobe.isOn = false;
			if(lastActiveToggle != null) {
				lastActiveToggle.isOn = true;
			}
		} else if (Input.GetButtonUp("LightOnOff")) {
			Toggle currentActive = findLastActiveToggle();
			if(currentActive != null) {
				currentActive.isOn = false;
				// Remembered so that the next LightOnOff turns the same toggle back on.
				lastActiveToggle = currentActive; //off if on
			} else if(lastActiveToggle != null) {
				lastActiveToggle.isOn = true; //on if off
			}
		} else {
			// Checked only in frames where no Strobe or LightOnOff event fired.
			foreach(KeyValuePair<string, Toggle> pair in buttonMapping) {
				if(Input.GetButtonUp(pair.Key)) {
					pair.Value.isOn = !pair.Value.isOn;
				}
			}
		}
	}

	private Toggle findLastActiveToggle() {
		foreach(Toggle t in buttonMapping.Values) {
			if(t.isOn) {
				return t;
			}
		}
		return null;
	}
}
