/*
 * Static helpers that classify the device as tablet-sized from its model name or screen width, and
 * report orientation from the screen's proportions.
 */
using UnityEngine;

public class DeviceDistinctor : MonoBehaviour {

	public static bool isIpad(){

		bool result;
		if(SystemInfo.deviceModel.StartsWith("iPad")) result = true;
		else if(SystemInfo.deviceModel.StartsWith("iPhone")) result = false;
		else{
			// A model that is neither iPad nor iPhone counts as a tablet only when the screen is
			// wider than 640 pixels.
			if(Screen.width <= 640)
				result = false;
			else
				result = true;
		} 

		return result;
	}

	public static ScreenOrientation currentOrientation(){
		// A square screen reports Portrait.
		if(Screen.width > Screen.height)
			return ScreenOrientation.Landscape;
		return ScreenOrientation.Portrait;
	}
	

}
