using UnityEngine;

/// <summary>
/// The ride's spots: one colour at a time, fading through the colours (jumping or blending) until
/// paused, or flashing in strobe mode.
/// </summary>
public class LightController : MonoBehaviour {

	public Light[] spots;
	public Color[] colors;
	public float secondsPerColor = 1f;
	public float strobeInterval = 0.1f;

	public bool pause = true;
	public bool strobeMode;

	private bool hardFading;
	private float fadeTime;
	private float strobeTime;

	public void chooseColor(int i) {
		setColor(colors[i]);
		setLightsOn(true);
	}

	public void disableLights() {
		setLightsOn(false);
	}

	public void activateFading(bool hard) {
		hardFading = hard;
		fadeTime = 0;
		pause = false;
		setLightsOn(true);
	}

	void Update() {
		if (!pause && colors.Length > 0) {
			fadeTime += Time.deltaTime;
			int index = (int) (fadeTime / secondsPerColor) % colors.Length;
			if (hardFading) {
				setColor(colors[index]);
			} else {
				float blend = fadeTime / secondsPerColor - Mathf.Floor(fadeTime / secondsPerColor);
				setColor(Color.Lerp(colors[index], colors[(index + 1) % colors.Length], blend));
			}
		}
		if (strobeMode) {
			strobeTime += Time.deltaTime;
			setLightsOn((int) (strobeTime / strobeInterval) % 2 == 0);
		}
	}

	private void setColor(Color c) {
		foreach (Light l in spots) {
			l.color = c;
		}
	}

	private void setLightsOn(bool on) {
		foreach (Light l in spots) {
			l.enabled = on;
		}
	}
}
