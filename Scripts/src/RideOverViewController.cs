/*
 * Runs the ride-selection menu. Start gathers every RideInfo in the scene sorted by
 * yearAndMonthAdded, picks the ride to show first, then subscribes to the buttons and
 * FRSShopBackend events. Only one ride is on screen at a time: showRide slides its model in,
 * scales its logo and the buy, ride, locked and loading widgets in or out, and slides the other
 * models away. Shop readiness supplies prices and enables the buy and locked buttons, and purchase
 * events re-show the current ride. CurrentRideIndex is the state every handler reads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class RideOverViewController : MonoBehaviour {

	public Button nextRideButton;
	public Button previousRideButton;
	public Button restoreButton;
	public Button buyButton;
	public Text loadingText;
	public Text buyPrice;
	public Button rideButton;
	public Button rideLockedButton;

	//logo
	public Image currentRideLogo;
	public RectTransform newBadge;

	/// <summary>
	/// Local x offsets for ride models: 0 when shown, 50 or -50 when sliding in or out.
	/// </summary>
	static readonly float xPositionCenter = 0;
	static readonly float xPositionRight = 50;
	static readonly float xPositionleft = -50;
	
	/// <summary>
	/// Index into rideInfos; it is -1 from Start until showInitialRide, and CurrentRideMeta would
	/// throw in that window.
	/// </summary>
	int CurrentRideIndex {get; set;}
	public RideMetaInfo CurrentRideMeta {
		get {
			return rideInfos[CurrentRideIndex].metaInfo;
		}
	}

	/// <summary>
	/// Start appends the found rides, so any entries assigned in the inspector stay in front of
	/// them.
	/// </summary>
	public List<RideInfo> rideInfos;

	PackageSystemController packSysController;

	/// <summary>
	/// Cleared on quit so that OnDestroy leaves the shop events alone.
	/// </summary>
	bool unregisterShop = true;

	/// <summary>
	/// Set once products arrive; until then showRide keeps the buy and locked buttons and the new
	/// badge hidden.
	/// </summary>
	bool shopReady = false;

	
	static readonly string lastActiveRideKey = "lastActiveRide";

	void Start () {
		// Ascending order puts the most recently added rides last.
		IOrderedEnumerable<RideInfo> orderedRiderInfos = FindObjectsOfType<RideInfo>().OrderBy((r) => r.yearAndMonthAdded);
		rideInfos.AddRange(orderedRiderInfos);
		CurrentRideIndex = -1;
		
		Resources.UnloadUnusedAssets();
		doRestoreButtonStuff();
		showInitialRide();
		
		// Registered last, so a shop that is already ready is handled with a valid
		// CurrentRideIndex.
		registerEvents();
	}

	bool usePackageSystem() {
		// Cached on first use; if the scene has no PackageSystemController, the call below throws.
		if (packSysController == null) {
			packSysController = FindObjectOfType<PackageSystemController>();
		}
		return packSysController.usePackageSystem();
	}

	void doRestoreButtonStuff() {
		bool newPackage = false;
		// The flag is always true here, so the restore button is always destroyed.
		newPackage = true;

		if (newPackage) {
			Destroy(restoreButton.gameObject);
		}	
	}

	void registerEvents() {
		rideButton.onClick.AddListener(HandleRideButton);
		buyButton.onClick.AddListener(HandleBuyButton);
		nextRideButton.onClick.AddListener(HandleNextRideButton);
		previousRideButton.onClick.AddListener(HandlePreviousRideButton);
		FRSShopBackend.Instance.shopNotAvailable += HandleFRSShopBackendInstanceShopNotAvailable;
		FRSShopBackend.Instance.rideUnlocked += HandleFRSShopBackendInstanceShopInstanceproductPurchased;
		FRSShopBackend.Instance.purchaseFailed += HandleFRSShopBackendInstancePurchaseFailed;

		// If the shop finished loading before this component started, its products are applied
		// right away instead of waiting for shopReady.
		if (!FRSShopBackend.Instance.isShopAlreadyReady()) {
			FRSShopBackend.Instance.shopReady += HandleFRSShopBackendInstanceshopReady;
		} else {
			HandleFRSShopBackendInstanceshopReady(FRSShopBackend.Instance.loadedProducts());
		}

		// Checked after the ready handling, so the failure text is what loadingText ends up with.
		if (!FRSShopBackend.Instance.ShopAvailability) {
			HandleFRSShopBackendInstanceShopNotAvailable();
		}
	}

    void OnApplicationQuit() {
        unregisterShop = false;
    }

	void OnDestroy() {
        if (unregisterShop) {
            FRSShopBackend fsb = FRSShopBackend.Instance;
            // Skipped when the backend instance is already null.
            if (fsb != null) {
                fsb.shopNotAvailable -= HandleFRSShopBackendInstanceShopNotAvailable;
                fsb.rideUnlocked -= HandleFRSShopBackendInstanceShopInstanceproductPurchased;
                fsb.shopReady -= HandleFRSShopBackendInstanceshopReady;
                fsb.purchaseFailed -= HandleFRSShopBackendInstancePurchaseFailed;
            }
        }
	}	

	/// <summary>
	/// Picks the first ride in this order: a sku handed over by FRS_InAppAdvertGUI (cleared on
	/// read); else the newest new and unseen ride added after the saved ride; else the saved ride;
	/// else index 0.
	/// </summary>
	void showInitialRide() {
		foreach (RideInfo ri in rideInfos) {
			ri.gameObject.SetActive(false);
		}
		CurrentRideIndex = rideIndex(getRideOfLastSession());
		
		string rideToOpen = FRS_InAppAdvertGUI.getSkuOfRideToOpenAndClear();

		string overriddedSku = null;
		if (rideToOpen != null) {
			overriddedSku = rideToOpen;
		} else if (hasLastSessionRide()) {
			overriddedSku = rideInfos[CurrentRideIndex].sku;
			// Example: a saved ride added at 3 and unseen new rides at 4 and 5 selects the one at
			// 5, because each match raises currentMaxYear.
			float currentMaxYear = rideInfos[CurrentRideIndex].yearAndMonthAdded;
			foreach (RideInfo ri in rideInfos) {
				if (ri.shouledBeMarkedAsNew() && ri.yearAndMonthAdded > currentMaxYear && !ri.hasSeenInMenu()) {
					overriddedSku = ri.sku;
					currentMaxYear = ri.yearAndMonthAdded;
				}
			}
		}
		if (overriddedSku != null) {
			CurrentRideIndex = rideIndex(overriddedSku);
		}

		showRide (CurrentRideIndex, true);
	}

	/// <summary>
	/// Re-shows the current ride without animation, bringing back the widgets that HandleBuyButton
	/// hid.
	/// </summary>
	void HandleFRSShopBackendInstancePurchaseFailed () {
		showRide(CurrentRideIndex, false, false);
	}

	void HandleFRSShopBackendInstanceShopNotAvailable () {
		loadingText.text = Localization.Instance.s("product_infos_couldnt_be_loaded", "Product infos could not be loaded");
	}

	void HandleFRSShopBackendInstanceshopReady (Product[] obj) {
		// A null or empty product list is ignored, and shopReady stays false. Prices are copied by
		// sku, and products with no matching ride are only logged. Two rides with the same sku
		// make ToDictionary throw.
		if (obj != null && obj.Length > 0) {
			Dictionary<string, RideInfo> dict = rideInfos.AsEnumerable().ToDictionary(ri => ri.sku, ri => ri);
			foreach (Product prod in obj) {
				
				if (dict.ContainsKey(prod.ProductIdentifier)) {
					dict[prod.ProductIdentifier].Price = prod.Price;	
				} else {
					Debug.LogWarning("Eigentlich sollte hier das Produkt erkannt werden (es ist vom Shop erkannt aber nicht als Ride dargestellt). " + prod.ProductIdentifier);
				}

			}
			shopReady = true;
			showRide(CurrentRideIndex, true, false);
		}
	}

	void HandleFRSShopBackendInstanceShopInstanceproductPurchased (string sku) {
		// The model only slides in when the unlocked ride is not the one already on screen.
		bool animate = !(CurrentRideIndex == rideIndex(sku));
		showRide(sku, true, animate);
	}

	void HandleRestoreButton() {
		FRSShopBackend.Instance.restoreBuys();
	}

	/// <summary>
	/// Starts at 0, so buy clicks in the first 2 seconds of play time are ignored, as is any click
	/// within 2 seconds of the last accepted one.
	/// </summary>
	float timeOnLastBuyClick;

	void HandleBuyButton() {
		if (Time.time - timeOnLastBuyClick > 2f) {
			// Hides the offer and shows loading until rideUnlocked or purchaseFailed calls
			// showRide again.
			rideInfos[CurrentRideIndex].buy();
			setVisiblityOfNewBadge(false);
			setVisibilityOfBuy(false);
			setVisiblityOfRideLocked(false);
			setVisibilityOfLoading(true, -1);
			timeOnLastBuyClick = Time.time;
		}
	}

	void HandleRideButton() {
		// Saves and reports the ride before open(), so the next menu visit starts on it.
		if (rideInfos[CurrentRideIndex].userOwns()) {
			rideButton.gameObject.SetActive(false);
			loadingText.text = "Loading ...";
			// A duration of 0 makes scaleItem snap the text to full size.
			setVisibilityOfLoading(true, 0);
			setLastSessionRide(rideInfos[CurrentRideIndex]);
			rideInfos[CurrentRideIndex].open();
		}
	}

	void HandleNextRideButton() {
		calcNextRideIndex(true);
		showRide(CurrentRideIndex, true);
	}

	void HandlePreviousRideButton() {
		calcNextRideIndex(false);
		showRide(CurrentRideIndex, false);
	}

	string getRideOfLastSession() {
		// Needs at least one ride; the first ride's sku is the default when nothing was saved.
		return PlayerPrefs.GetString(lastActiveRideKey, rideInfos[0].sku);
	}
	
	void setLastSessionRide(RideInfo i) {
		string eventName = "loadRide";
		Dictionary<string, object> args = new Dictionary<string, object>();
		args.Add("name", i.name);
		args.Add("sku", i.sku);
		Analytics.noteEvent(eventName, args);

		PlayerPrefs.SetString (lastActiveRideKey, i.sku);
		PlayerPrefs.Save();
	}

	bool hasLastSessionRide() {
		return PlayerPrefs.HasKey(lastActiveRideKey);
	}
	public int rideIndex(string sku) {
		// FindIndex returns -1 for an unknown sku, which is clamped to 0, so an unknown sku shows
		// the first ride.
		return Mathf.Max(0, rideInfos.FindIndex(obj => obj.sku.Equals(sku)));
	}

	void calcNextRideIndex(bool next) {
		// Wraps around: with 5 rides, next from 4 gives 0 and previous from 0 gives 4.
		int newIndex = 0;
		if (next) {
			newIndex = (CurrentRideIndex == rideInfos.Count - 1) ? 0 : CurrentRideIndex + 1;
		} else {
			newIndex = (CurrentRideIndex == 0) ? rideInfos.Count - 1 : CurrentRideIndex - 1;
		}
		CurrentRideIndex = newIndex;
	}

	public void showRide(string sku, bool next, bool animate = true) {
		showRide(rideIndex(sku), next, animate);
	}

	/// <summary>
	/// Sets up the ride at index and sends every other model toward the side opposite to where it
	/// enters. With next true, the new model comes in from x 50 and the others leave to x -50.
	/// </summary>
	void showRide(int index, bool next, bool animate = true) {
		rideInfos[index].setSeenInMenu();
		for (int i = 0; i < rideInfos.Count; i++) {
			if (i == index) {

				setVisiblityOfNewBadge(shopReady && rideInfos[i].shouledBeMarkedAsNew());

				if (animate) {
					fadeInLogo(i);
					moveInModel(i, next);
				}					

				bool owns = rideInfos[i].userOwns();
				if (!owns) {
					// Owned rides keep the previous price text; a new price lands after a 0.5
					// second delay.
					setPriceTag(rideInfos[i].Price);
				}
				setVisibilityOfLoading(false, -1);
				setVisiblityOfRide(owns);
				// With the shop ready, an unowned ride gets the buy button, or the locked button
				// when the package system is used. Otherwise loadingText shows for unowned rides.
				if (shopReady) {
					setVisibilityOfBuy(!owns && !usePackageSystem());
					setVisiblityOfRideLocked(!owns && usePackageSystem());
					setVisibilityOfNotLoaded(false);
				} else {
					setVisibilityOfNotLoaded(!owns);
					setVisibilityOfBuy(false);
					setVisiblityOfRideLocked(false);
				}
			} else {
				moveOutModel(i, !next);
			}
		}
		// Keeps CurrentRideIndex in step when the sku overload or a shop handler shows a different
		// ride.
		if (index != CurrentRideIndex) {
			CurrentRideIndex = index;
		}
	}

	void setPriceTag(string price) {
		StartCoroutine(setPriceTag(price, 0.5f));
	}

	IEnumerator setPriceTag(string price, float wait) {
		yield return new WaitForSeconds(wait);
		buyPrice.text = price;	
	}

	void setVisibilityOfLoading(bool visible, float duration = -1) {
		Vector3 scale = (visible) ? Vector3.one : Vector3.zero;
		// A duration of -1 picks the default of 1 second to show and 0.5 to hide; a duration of 0
		// sets the scale at once.
		duration = (duration == -1) ? ((visible) ? 1 : 0.5f) : duration;
		if (loadingText != null) {
			scaleItem(loadingText.transform, scale, duration, GoEaseType.EaseInQuad);
		}
	}
	
	void setVisibilityOfBuy(bool visible) {
		Vector3 scale = (visible) ? Vector3.one : Vector3.zero;
		float duration = (visible) ? 1f : 0.5f;
		scaleItem(buyButton.transform, scale, duration, GoEaseType.EaseInQuad);
	}
	
	void setVisiblityOfRide(bool visible) {
		Vector3 scale = (visible) ? Vector3.one : Vector3.zero;
		float duration = (visible) ? 1f : 0.5f;
		scaleItem(rideButton.transform, scale, duration, GoEaseType.EaseInQuad);
	}

	void setVisiblityOfRideLocked(bool visible) {
		Vector3 scale = (visible) ? Vector3.one : Vector3.zero;
		float duration = (visible) ? 1f : 0.5f;
		scaleItem(rideLockedButton.transform, scale, duration, GoEaseType.EaseInQuad);
	}
	
	void setVisibilityOfNotLoaded(bool visible) {
		Vector3 scale = (visible) ? Vector3.one : Vector3.zero;
		float duration = (visible) ? 1f : 0.5f;
		// Shares loadingText with setVisibilityOfLoading. In showRide this call comes later, kills
		// the earlier tween and decides the text's final scale.
		scaleItem(loadingText.transform, scale, duration, GoEaseType.EaseInQuad);
	}

	void setVisiblityOfNewBadge(bool visible) {
		Vector3 scale = (visible) ? Vector3.one : Vector3.zero;
		float duration = (visible) ? 1f : 0.1f;
		scaleItem(newBadge, scale, duration, GoEaseType.EaseOutElastic);
	}

	void scaleItem(Transform item, Vector3 targetScale, float duration, GoEaseType easeType = GoEaseType.EaseInQuad) {
		// Killing running tweens first stops show and hide tweens from fighting; nothing starts
		// when the item is already at the target scale.
		Go.killAllTweensWithTarget(item);
		if (item.localScale != targetScale) {
			if (duration != 0) {
				Go.to (item, duration, new GoTweenConfig().setEaseType(easeType).scale(targetScale, false));
			} else {
				item.localScale = targetScale;
			}
		}
	}

	void fadeInLogo(int index) {
		// The logo is scaled rather than faded: it shrinks to zero in 0.2 seconds, swaps to the
		// ride's sprite, then grows back in 0.8 seconds.
		fadeLogo(index, 0, 0.2f, (agt) => {
			currentRideLogo.sprite = rideInfos[index].logo;
			fadeLogo(index, 1, 0.8f, null);
		});
	}

	void fadeLogo(int index, float targetAlpha, float duration, System.Action<AbstractGoTween> onComplete = null) {
		Vector3 newScale = Vector3.zero;
		// Only a targetAlpha of exactly 1 gives full scale; any other value shrinks the logo to
		// zero.
		if (targetAlpha == 1) {
			newScale = Vector3.one;
		}
		Go.killAllTweensWithTarget(currentRideLogo.transform);
		Go.to(currentRideLogo.transform, duration, new GoTweenConfig().onComplete(onComplete).setEaseType(GoEaseType.EaseOutBack).scale(newScale, false));
	}

	void moveOutModel(int index, bool rightDirection, float duration = 1) {		
		//short circuit if there is no model
		if (rideInfos[index].model != null) {

			Vector3 pos = rideInfos[index].model.localPosition;
			pos.x = (rightDirection) ? xPositionRight : xPositionleft;
			// Once the model reaches the side, the ride's GameObject is deactivated; rides without
			// a model keep their active state.
			moveToModel(index, pos, (obj) => {
				rideInfos[index].gameObject.SetActive(false);
			}, duration);
		}
	}

	void moveInModel(int index, bool fromRight) {
		Vector3 pos = rideInfos[index].model.localPosition;
		pos.x = (fromRight) ? xPositionRight : xPositionleft;
		// The model is placed at the side first, so the slide to x 0 starts from that side even if
		// the ride was already showing.
		placeModelTo(index, pos);
		pos.x = xPositionCenter;
		rideInfos[index].gameObject.SetActive(true);
		moveToModel (index, pos);
	}

	void moveToModel(int index, Vector3 pos, System.Action<AbstractGoTween> onComplete = null, float duration = 1) {
		Go.killAllTweensWithTarget(rideInfos[index].model);
		Go.to(rideInfos[index].model, duration, new GoTweenConfig().onComplete(onComplete).setEaseType(GoEaseType.EaseInQuad).localPosition(pos, false));
	}

	void placeModelTo(int index, Vector3 pos) {
		rideInfos[index].model.localPosition = pos;
	}

	void moveToModel(int index, float posX) {
		Vector3 pos = rideInfos[index].model.localPosition;
		pos.x = posX;
		moveToModel(index, pos);
	}

	void placeModelTo(int index, float posX) {
		Vector3 pos = rideInfos[index].model.localPosition;
		pos.x = posX;
		placeModelTo(index, pos);
	}

	void Update() {
		// Escape quits the application from this menu.
		if (Input.GetKeyUp(KeyCode.Escape)) {
			Application.Quit();
		}
	}

}
