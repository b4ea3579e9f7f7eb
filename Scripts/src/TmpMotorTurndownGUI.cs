/*
 * While the TmpZeroButton input is held, forces the value providers of MotorenGUIDataProvider's
 * zeroable ride elements to zero every frame, then restores their earlier values on release.
 * Pressing snapshots each value into valuesBefore and sets turnDownInUpdate, and LateUpdate then
 * writes the zero. Releasing clears the flag and writes the snapshot back. Without a provider or
 * any zeroable elements, Start destroys zeroButton and this GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class TmpMotorTurndownGUI : MonoBehaviour {
	SimpleFloatValueProvider[] motorRideElementInputs;
	public GameObject zeroButton;
	
	[System.NonSerialized] float[] valuesBefore;
	
	[System.NonSerialized] bool turnDownInUpdate;
	
	void Start() {
		motorRideElementInputs = findMotorInputs();
		if (motorRideElementInputs == null || (motorRideElementInputs.Length == 0)) {
			Destroy(zeroButton);
			Destroy(this.gameObject);
		} else {
			valuesBefore = new float[motorRideElementInputs.Length];
		}
	}

	SimpleFloatValueProvider[] findMotorInputs() {
		MotorenGUIDataProvider provider = FindObjectOfType<MotorenGUIDataProvider>();
		if (provider != null) {
			List<SimpleFloatValueProvider> simpleFloatProviders = new List<SimpleFloatValueProvider>(); 
			foreach (MotorRideElement mre in provider.zeroableRideElements) {
				// An element without a SimpleFloatValueProvider adds a null entry.
				SimpleFloatValueProvider sfvProvider = mre.GetComponent<SimpleFloatValueProvider>();
				simpleFloatProviders.Add(sfvProvider);
			}
			return simpleFloatProviders.ToArray();
		} else {
			return null;
		}
	}

	public void startTmpTurndown() {
		for (int i = 0; i < motorRideElementInputs.Length; i++) {
			SimpleFloatValueProvider sfvProvider = motorRideElementInputs[i];
			valuesBefore[i] = sfvProvider.value;
			turnDownInUpdate = true;
		}
	}

	public void stopTmpTurndown() {
		for (int i = 0; i < motorRideElementInputs.Length; i++) {
			turnDownInUpdate = false;
			SimpleFloatValueProvider sfvProvider = motorRideElementInputs[i];
			setValue(sfvProvider, valuesBefore[i], false);
		}
	}

	void Update() {
		if (Input.GetButtonDown("TmpZeroButton")) {
			startTmpTurndown();
		} else if (Input.GetButtonUp("TmpZeroButton")) {
			stopTmpTurndown();
		}
	}

	/// <summary>
	/// LateUpdate runs after every Update, so the zero overrides values that other scripts set this
	/// frame.
	/// </summary>
	void LateUpdate() {
		if (turnDownInUpdate) {
			foreach (SimpleFloatValueProvider sfvProvider in motorRideElementInputs) {
				setValue(sfvProvider, 0, true);
			}
		}
	} 

	void setValue(SimpleFloatValueProvider valueProvider, float value, bool processPlusMinus = true) {
		float val = value;
		// Providers that also have a PlusMinusValueProvider get 0.5 added, so a zero becomes 0.5.
		// The restore passes false, so saved values are written unchanged.
		if (processPlusMinus) {
			PlusMinusValueProvider pmValueProvider = valueProvider.GetComponent<PlusMinusValueProvider>();
			if (pmValueProvider) {
				val += 0.5f;
			}
		}
		valueProvider.value = val;
	}

	
}
