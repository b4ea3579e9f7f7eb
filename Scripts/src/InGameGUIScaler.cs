/*
 * Sets the CanvasScaler's scaleFactor from ScreenManager's resolution and DPI, once at Start and
 * again on every ResolutionChanged event. The handler is attached in OnEnable and detached in
 * OnDisable, except after OnApplicationQuit clears unregisterScreen.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameGUIScaler : MonoBehaviour {

	public CanvasScaler scaler;

	public Vector2 referenceResolution = new Vector2(4096, 3072);

	public float referenceDPI = 528;

	private bool unregisterScreen = true;

	void Start () {
		scaleGUI();
	}

	void OnEnable() {
		ScreenManager.instance.ResolutionChanged += HandleResolutionChanged;
	}

	void OnApplicationQuit() {
		unregisterScreen = false;
	}

	void OnDisable() {
		if (unregisterScreen) {
			ScreenManager.instance.ResolutionChanged -= HandleResolutionChanged;
		}
	}

	private void scaleGUI() {
		scaler.scaleFactor = calcScale();
	}

	void HandleResolutionChanged (Resolution obj) {
		scaler.scaleFactor = calcScale();
	}

	private float calcScale() {
		Resolution r = ScreenManager.instance.getResolution();
		Vector2 refRes = referenceResolution;
		// Portrait screens are compared against the swapped reference, here 3072x4096.
		if (r.height > r.width) {
			refRes.x = referenceResolution.y;
			refRes.y = referenceResolution.x;
		}
		float factorCount = 1;
		float dpiRatio = ScreenManager.instance.getDPI(true) / referenceDPI;
		float product = dpiRatio;

		float widthRatio = 1;
		float heightRatio = 1;

		// Each axis ratio enters the product twice and DPI once, so with both axes nonzero
		// factorCount is 5 and the result is a weighted geometric mean. Example: 2048x1536 at 264
		// DPI gives ratios of 0.5 each and a scale of 0.5.
		if (refRes.x != 0) {
			widthRatio = r.width / refRes.x;
			product *= widthRatio;
			factorCount += 1;
			product *= widthRatio;
			factorCount += 1;
		}
		if (refRes.y != 0) {
			heightRatio = r.height / refRes.y;
			product *= heightRatio;
			factorCount += 1;
			product *= heightRatio;
			factorCount += 1;
		}

		return Mathf.Pow (product, 1f / factorCount);
	}



}
