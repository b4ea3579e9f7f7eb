using UnityEngine;

/// <summary>
/// Sets the resolution as a factor of the native one, and tells the DPI.
/// </summary>
public class ScreenManager : MonoBehaviour {

	private static ScreenManager _instance;

	public static ScreenManager instance {
		get {
			if (!_instance) {
				_instance = FindObjectOfType<ScreenManager>();
				if (!_instance) {
					_instance = new GameObject("ScreenManager").AddComponent<ScreenManager>();
				}
			}
			return _instance;
		}
	}

	public event System.Action<Resolution> ResolutionChanged;

	private int nativeWidth;
	private int nativeHeight;

	void Awake() {
		nativeWidth = Screen.width;
		nativeHeight = Screen.height;
	}

	public void SetResolution(float widthFactor, float heightFactor) {
		int width = (int) (nativeWidth * widthFactor);
		int height = (int) (nativeHeight * heightFactor);
		if (width == Screen.width && height == Screen.height) {
			return;
		}
		Screen.SetResolution(width, height, true);
		if (ResolutionChanged != null) {
			ResolutionChanged(getResolution());
		}
	}

	public Resolution getResolution() {
		Resolution r = new Resolution();
		r.width = Screen.width;
		r.height = Screen.height;
		return r;
	}

	/// <summary>
	/// The helper's DPI, or the screen's where the helper does not know it (0); scaled by the share
	/// of the native width in use when asked.
	/// </summary>
	public float getDPI(bool scaled) {
		float dpi = SYMETRO.DPIHelper.DPI.getDPI();
		if (dpi == 0) {
			dpi = Screen.dpi;
		}
		return scaled ? dpi * Screen.width / nativeWidth : dpi;
	}
}
