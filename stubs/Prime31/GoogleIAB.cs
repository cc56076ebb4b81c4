// Stand-in for Prime31's Google Play billing plugin. It answers unpaid: a purchase fails
// unless a test's own call has approved it (GoogleIAB.approvePurchasesForTest).
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase { public string productId; }
public class GoogleSkuInfo { public string productId; }

public static class GoogleIABManager
{
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;

	internal static void Inventory(List<GoogleSkuInfo> skus) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(new List<GooglePurchase>(), skus); }
	internal static void Bought(GooglePurchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
	internal static void Failed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
}

public static class GoogleIAB
{
	/// Only a test sets this; nothing in the game or the start does.
	public static bool approvePurchasesForTest;

	public static void init(string publicKey) { Debug.Log("GoogleIAB.init"); }

	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> list = new List<GoogleSkuInfo>();
		foreach (string sku in skus) list.Add(new GoogleSkuInfo { productId = sku });
		GoogleIABManager.Inventory(list);
	}

	public static void purchaseProduct(string sku)
	{
		if (approvePurchasesForTest) GoogleIABManager.Bought(new GooglePurchase { productId = sku });
		else GoogleIABManager.Failed("unpaid");
	}
}
