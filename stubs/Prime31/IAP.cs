// Stand-in for the store (billing) plug-in that ELTANIXInApp calls. It takes no money: every purchase answers
// unpaid and raises the failed event, and nothing is restored. Only a test's own call (PayNextPurchase) makes
// the next purchase succeed. Answers come on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class IAP
{
	static bool paysNext;

	/// <summary>For tests only: the next purchase succeeds.</summary>
	public static void PayNextPurchase() { paysNext = true; }

	public static void init(string androidPublicKey) { }

	public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<string>> completionHandler)
	{
		List<string> products = (androidSkus ?? iosProductIdentifiers ?? new string[0]).ToList();
		Player.Later(() => completionHandler(products));
	}

	public static void purchaseConsumableProduct(string productId, Action<bool> completionHandler) { Purchase(productId, completionHandler); }

	public static void purchaseNonconsumableProduct(string productId, Action<bool> completionHandler) { Purchase(productId, completionHandler); }

	public static void restoreCompletedTransactions(Action<string> completionHandler) { }

	static void Purchase(string productId, Action<bool> completionHandler)
	{
		bool paid = paysNext;
		paysNext = false;
		Player.Later(() =>
		{
			if (!paid) GoogleIABManager.RaisePurchaseFailed("unpaid: " + productId);
			completionHandler(paid);
		});
	}
}

public static class GoogleIABManager
{
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string> consumePurchaseFailedEvent;
	internal static void RaisePurchaseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
}
