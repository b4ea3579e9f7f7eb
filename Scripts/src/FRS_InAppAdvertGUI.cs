using UnityEngine;

/// <summary>
/// An advert can ask the main menu to open on one ride.
/// </summary>
public class FRS_InAppAdvertGUI : MonoBehaviour {

	public static string skuOfRideToOpen;

	public static string getSkuOfRideToOpenAndClear() {
		string sku = skuOfRideToOpen;
		skuOfRideToOpen = null;
		return sku;
	}
}
