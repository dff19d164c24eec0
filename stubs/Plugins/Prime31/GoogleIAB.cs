// Stand-in for Prime31's Google Play In-App Billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo).
// Billing is reported supported and the inventory holds only paid, unconsumed purchases; every purchase fails ("unpaid") unless a test has
// called GoogleIAB.SetNextPurchasePaid for that sku.
using System;
using System.Collections.Generic;

public class GooglePurchase
{
	public string packageName;
	public string orderId;
	public string productId;
	public string developerPayload;
	public long purchaseTime;
	public int purchaseState;
	public string purchaseToken;
	public string signature;

	public override string ToString()
	{
		return "<GooglePurchase> productId: " + productId + ", orderId: " + orderId + ", purchaseState: " + purchaseState;
	}
}

public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string description;
	public string price;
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

	internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
	/// <summary>
	/// The sku details list is always empty here, while the real plugin reports details for the
	/// skus that were queried.
	/// </summary>
	internal static void InventoryQueried(List<GooglePurchase> owned) { queryInventorySucceededEvent?.Invoke(owned, new List<GoogleSkuInfo>()); }
	internal static void PurchaseSucceeded(GooglePurchase p) { purchaseSucceededEvent?.Invoke(p); }
	internal static void PurchaseFailed(string error) { purchaseFailedEvent?.Invoke(error); }
	internal static void Consumed(GooglePurchase p) { consumePurchaseSucceededEvent?.Invoke(p); }
	internal static void ConsumeFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
}

public static class GoogleIAB
{
	static readonly HashSet<string> paidOnce = new HashSet<string>();
	static readonly Dictionary<string, GooglePurchase> owned = new Dictionary<string, GooglePurchase>();

	/// <summary>For tests only: the next purchase of this sku succeeds.</summary>
	public static void SetNextPurchasePaid(string sku)
	{
		paidOnce.Add(sku);
	}

	public static void init(string publicKey)
	{
		NativeCallbacks.Post(GoogleIABManager.BillingSupported);
	}

	/// <summary>
	/// The skus argument is ignored: every owned purchase is reported, whatever was asked for.
	/// </summary>
	public static void queryInventory(string[] skus)
	{
		var list = new List<GooglePurchase>(owned.Values);
		NativeCallbacks.Post(() => GoogleIABManager.InventoryQueried(list));
	}

	public static void purchaseProduct(string sku)
	{
		if (paidOnce.Remove(sku))
		{
			// No signature is filled in, unlike a real Play purchase, which comes with a signature
			// of its purchase data.
			var p = new GooglePurchase { productId = sku, orderId = Guid.NewGuid().ToString(), purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), purchaseToken = Guid.NewGuid().ToString("N") };
			owned[sku] = p;
			NativeCallbacks.Post(() => GoogleIABManager.PurchaseSucceeded(p));
			return;
		}
		NativeCallbacks.Post(() => GoogleIABManager.PurchaseFailed("Unable to buy item (response: 3:Billing Unavailable)"));
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase p;
		if (owned.Remove(sku, out p))
		{
			NativeCallbacks.Post(() => GoogleIABManager.Consumed(p));
			return;
		}
		NativeCallbacks.Post(() => GoogleIABManager.ConsumeFailed("Item not owned: " + sku));
	}

	public static void consumeProducts(string[] skus)
	{
		foreach (string sku in skus)
		{
			consumeProduct(sku);
		}
	}
}
