using UnityEngine;

/// <summary>
/// Names the motors that TmpMotorTurndownGUI may hold at zero.
/// </summary>
public class MotorenGUIDataProvider : MonoBehaviour {
	public MotorRideElement[] zeroableRideElements;
}
