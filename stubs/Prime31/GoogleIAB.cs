// Plain stand-in for the Prime31 Google Play billing plug-in (a billing service, not rebuilt): billing
// is supported, the inventory holds no purchases and every purchase fails. Answers come a frame
// later, as the device's do. Nothing here can make a purchase succeed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public enum GooglePurchaseState { Purchased, Canceled, Refunded }
	public string productId;
	public GooglePurchaseState purchaseState;
}

public class GoogleSkuInfo
{
	public string productId;
}

public static class GoogleIAB
{
	public static void init(string publicKey)
	{
		Engine.Print("Billing started");
		GoogleIABManager.Later(() => GoogleIABManager.RaiseBillingSupported());
	}
	public static void queryInventory(string[] skus)
	{
		var skuInfo = new List<GoogleSkuInfo>();
		foreach (string sku in skus) skuInfo.Add(new GoogleSkuInfo { productId = sku });
		GoogleIABManager.Later(() => GoogleIABManager.RaiseInventory(new List<GooglePurchase>(), skuInfo));
	}
	public static void purchaseProduct(string sku)
	{
		Engine.Print("Purchase asked for: " + sku);
		GoogleIABManager.Later(() =>
		{
			Engine.Print("Purchase answer: not paid");
			GoogleIABManager.RaisePurchaseFailed("The purchase of " + sku + " was not paid");
		});
	}
	public static void unbindService() { }
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;

	internal static void Later(Action answer) { Engine.Invoke(null, answer, 0); }
	internal static void RaiseBillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
	internal static void RaiseInventory(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
	}
	internal static void RaisePurchaseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
}
