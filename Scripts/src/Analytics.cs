/*
 * Static pass-throughs that forward a purchase record, or a named custom event with its data,
 * straight to Unity Analytics without any logic of their own.
 */
using System.Collections.Generic;
public class Analytics {
	
	public static void noteTransaction(string productId, decimal price, string currency, string receipt, string signature) {
		UnityEngine.Analytics.Analytics.Transaction(productId, price, currency, receipt, signature);
	}
	
	public static void noteEvent(string customEventName, IDictionary<string, object> eventData) {
		UnityEngine.Analytics.Analytics.CustomEvent(customEventName, eventData);
	}
}
