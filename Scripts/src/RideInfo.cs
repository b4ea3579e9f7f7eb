using UnityEngine;

/// <summary>
/// A ride in the main menu: its shop product, its model and logo, and its level.
/// </summary>
public class RideInfo : MonoBehaviour {

	public string sku;
	public float yearAndMonthAdded;
	public Transform model;
	public Sprite logo;
	public RideMetaInfo metaInfo;
	public bool markAsNew;

	public string Price { get; set; }

	public bool userOwns() {
		return FRSShopBackend.Instance.isRideUnlocked(sku);
	}

	public void buy() {
		FRSShopBackend.Instance.buyRide(sku);
	}

	public void open() {
		LevelLoader.Instance.loadLevel(metaInfo.levelName);
	}

	public bool hasSeenInMenu() {
		return PlayerPrefs.GetInt(seenKey(), 0) == 1;
	}

	public void setSeenInMenu() {
		PlayerPrefs.SetInt(seenKey(), 1);
	}

	public bool shouledBeMarkedAsNew() {
		return markAsNew;
	}

	private string seenKey() {
		return "seen_in_menu_" + sku;
	}
}
