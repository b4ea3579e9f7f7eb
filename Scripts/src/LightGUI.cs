/*
 * Maps UI toggle callbacks to the LightController, which is looked up on first use and cached. The
 * white, red, green, blue and yellow toggles choose colour indices 0 to 4. Turning a colour or a
 * fading mode off disables the lights, and turning strobe off does the same.
 */
using UnityEngine;
using UnityEngine.UI;

public class LightGUI : MonoBehaviour {
	private LightController _lightController;
	
	public void toggleWhite(bool val) {
		chooseColor (val, 0);
	}
	
	public void toggleRed(bool val) {
		chooseColor (val, 1);
	}
	
	public void toggleGreen(bool val) {
		chooseColor (val, 2);
	}
	
	public void toggleBlue(bool val) {
		chooseColor (val, 3);
	}
	
	public void toggleYellow(bool val) {
		chooseColor (val, 4);
	}
	
	private void chooseColor(bool val, int i) {
		if(val) {
			LightController.pause = true; //set fading to false for manual choosing of color
			LightController.chooseColor(i);
		} else {
			LightController.disableLights();				
		}
	}
	
	public void setStrobeMode(bool val) {
		LightController.strobeMode = val;
		// Switching strobe off also switches the lights off, while switching it on leaves the
		// current light state as it is.
		if(!val) {
			LightController.disableLights();
		}
	}

	public void setHardFading(bool val) {
		setFading(true, val);
	}

	public void setSoftFading(bool val) {
		setFading (false, val);
	}

	private void setFading(bool hard, bool val) {
		if(val) {
			LightController.activateFading(hard);
		} else {
			LightController.pause = true;
			LightController.disableLights();
		}
	}

	private LightController LightController {
		get {
			if(_lightController == null) {
				_lightController = FindObjectOfType<LightController>();
			}
			return _lightController;
		}
	}
}
