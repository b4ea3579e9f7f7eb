// Stand-in for the game's store backend, a billing service: not rebuilt. It answers unpaid: its
// products are what the host gives it, a purchase is refused a second after it was asked for (a store
// answers later, never inside the call) and restoring finds nothing. Only a test's own call
// (unlockForTest) marks a ride as bought.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Product {
	public string ProductIdentifier { get; private set; }
	public string Price { get; private set; }
	public Product(string productIdentifier, string price) { ProductIdentifier = productIdentifier; Price = price; }
}

public class FRSShopBackend {
	static FRSShopBackend instance;
	static FRSShopBackend() { Host.OnClear += () => instance = null; }
	public static FRSShopBackend Instance { get { return instance ?? (instance = new FRSShopBackend()); } }

	public event Action shopNotAvailable;
	public event Action<string> rideUnlocked;
	public event Action purchaseFailed;
	public event Action<Product[]> shopReady;

	Product[] products;
	bool unreachable;
	readonly HashSet<string> bought = new HashSet<string>();

	public bool ShopAvailability { get { return !unreachable; } }
	public bool isShopAlreadyReady() { return products != null; }
	public Product[] loadedProducts() { return products; }

	/// <summary>The host hands in the store's products; null means the store could not be reached.</summary>
	public void setProducts(Product[] storeProducts) {
		products = storeProducts;
		unreachable = products == null;
		if (products == null) shopNotAvailable?.Invoke(); else shopReady?.Invoke(products);
	}

	public bool isRideUnlocked(string sku) { return bought.Contains(sku); }

	public void buyRide(string sku) {
		Debug.Log("Shop: purchase of " + sku + " refused");
		new GameObject("Store answer").AddComponent<StoreAnswer>().answer = () => purchaseFailed?.Invoke();
	}

	public void restoreBuys() { Debug.Log("Shop: nothing to restore"); }

	public void unlockForTest(string sku) {
		bought.Add(sku);
		rideUnlocked?.Invoke(sku);
	}
}

/// <summary>Delivers the store's answer a second after the purchase was asked for.</summary>
class StoreAnswer : MonoBehaviour {
	public Action answer;

	IEnumerator Start() {
		yield return new WaitForSeconds(1f);
		answer();
		Destroy(gameObject);
	}
}
