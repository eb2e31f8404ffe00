// Stand-in for Prime31's Google Play billing plug-in: GoogleIAB, the GoogleIABManager events,
// GooglePurchase, GoogleSkuInfo and Prime31.Utils. It answers as a store that is never paid:
// init raises billingSupportedEvent, queryInventory finds no purchase, purchaseProduct fails
// (purchaseFailedEvent), consumeProduct succeeds only for an owned item. The answers come at once,
// inside the call.
//
// Test hook: GoogleIAB.setTestPurchase(sku) - ONLY TESTS CALL THIS. It makes the player own sku: the
// next purchaseProduct(sku) succeeds and queryInventory holds it until it is consumed. Nothing in
// the game, the host or a setting calls it, so outside tests no purchase can succeed.
// Engine.OnReset clears the test purchases and the event handlers.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GoogleIAB
{
	static List<string> testPurchases = new List<string>();
	static List<string> owned = new List<string>();

	static GoogleIAB()
	{
		Engine.OnReset += () => { testPurchases.Clear(); owned.Clear(); };
	}

	/// <summary>ONLY TESTS CALL THIS: the next purchaseProduct(sku) succeeds and the inventory holds sku.</summary>
	public static void setTestPurchase(string sku)
	{
		Debug.Log("GoogleIAB: test purchase set for " + sku);
		if (!testPurchases.Contains(sku))
			testPurchases.Add(sku);
	}

	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB: init");
		GoogleIABManager.billingSupported();
	}

	public static void queryInventory(string[] skus)
	{
		Debug.Log("GoogleIAB: query inventory " + string.Join(", ", skus));
		List<GooglePurchase> purchases = new List<GooglePurchase>();
		foreach (string sku in testPurchases)
			purchases.Add(new GooglePurchase(sku));
		foreach (string sku in owned)
			if (!testPurchases.Contains(sku))
				purchases.Add(new GooglePurchase(sku));
		List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
			skuInfos.Add(new GoogleSkuInfo(sku));
		GoogleIABManager.queryInventorySucceeded(purchases, skuInfos);
	}

	public static void purchaseProduct(string sku)
	{
		Debug.Log("GoogleIAB: purchase " + sku);
		if (testPurchases.Remove(sku))
		{
			if (!owned.Contains(sku))
				owned.Add(sku);
			GoogleIABManager.purchaseSucceeded(new GooglePurchase(sku));
		}
		else
			GoogleIABManager.purchaseFailed("Purchase of " + sku + " was not paid");
	}

	public static void consumeProduct(string sku)
	{
		Debug.Log("GoogleIAB: consume " + sku);
		if (owned.Remove(sku) | testPurchases.Remove(sku))
			GoogleIABManager.consumePurchaseSucceeded(new GooglePurchase(sku));
		else
			GoogleIABManager.consumePurchaseFailed("Item " + sku + " is not owned");
	}
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	static GoogleIABManager()
	{
		Engine.OnReset += clear;
	}

	static void clear()
	{
		billingSupportedEvent = null;
		billingNotSupportedEvent = null;
		queryInventorySucceededEvent = null;
		queryInventoryFailedEvent = null;
		purchaseCompleteAwaitingVerificationEvent = null;
		purchaseSucceededEvent = null;
		purchaseFailedEvent = null;
		consumePurchaseSucceededEvent = null;
		consumePurchaseFailedEvent = null;
	}

	internal static void billingSupported() { raise(billingSupportedEvent); }
	internal static void queryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { raise(queryInventorySucceededEvent, purchases, skus); }
	internal static void purchaseSucceeded(GooglePurchase purchase) { raise(purchaseSucceededEvent, purchase); }
	internal static void purchaseFailed(string error) { raise(purchaseFailedEvent, error); }
	internal static void consumePurchaseSucceeded(GooglePurchase purchase) { raise(consumePurchaseSucceededEvent, purchase); }
	internal static void consumePurchaseFailed(string error) { raise(consumePurchaseFailedEvent, error); }

	// A handler's exception is printed and the game goes on, as with the plug-in's messages in Unity.
	static void raise(Delegate handlers, params object[] args)
	{
		if (handlers == null)
			return;
		try
		{
			handlers.DynamicInvoke(args);
		}
		catch (System.Reflection.TargetInvocationException e)
		{
			Debug.LogException(e.InnerException);
		}
	}
}

public class GooglePurchase
{
	public string orderId;
	public string productId;
	public string type = "inapp";

	public GooglePurchase(string productId)
	{
		this.productId = productId;
		orderId = "test-order." + productId;
	}

	public override string ToString()
	{
		return string.Format("<GooglePurchase> productId: {0}, orderId: {1}, type: {2}", productId, orderId, type);
	}
}

public class GoogleSkuInfo
{
	public string title;
	public string price;
	public string productId;

	public GoogleSkuInfo(string productId)
	{
		this.productId = productId;
		title = productId;
		price = "";
	}

	public override string ToString()
	{
		return string.Format("<GoogleSkuInfo> productId: {0}, title: {1}, price: {2}", productId, title, price);
	}
}

namespace Prime31
{
	public static class Utils
	{
		/// <summary>Prints an object, or a list as [item, item].</summary>
		public static void logObject(object obj)
		{
			System.Collections.IEnumerable list = obj as System.Collections.IEnumerable;
			if (list == null || obj is string)
			{
				Debug.Log(obj == null ? "null" : obj.ToString());
				return;
			}
			List<string> items = new List<string>();
			foreach (object item in list)
				items.Add(item == null ? "null" : item.ToString());
			Debug.Log("[" + string.Join(", ", items) + "]");
		}
	}
}
