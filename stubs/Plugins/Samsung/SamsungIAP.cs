// Stand-in for the Samsung In-App Purchase Unity plugin (SamsungIAP, SamsungIAPAgent, SamsungIAPItem, SamsungIAPReceipt).
// The store has no item data and every purchase is cancelled ("unpaid"), unless a test has called
// SamsungIAP.SetNextPurchasePaid for that sku.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SamsungIAPItem
{
	public string title;
	public string description;
	public double price;
	public string currency;
}

public class SamsungIAPReceipt
{
	public string sku;
	public long purchaseTime;
	public string orderId;
	public string purchaseToken;
	public int purchaseState;
	public string packageName;
	public string originalJson;
	public string developerPayload;
}

/// <summary>The scene object that receives the store's answers and raises them as events.</summary>
public class SamsungIAPAgent : MonoBehaviour
{
	public bool testMode;

	public static event Action<bool, string> OnBillingSupported;
	public static event Action<bool, string> OnSubscriptionSupported;
	public static event Action OnItemDataReady;
	public static event Action<string> OnItemDataFailed;
	public static event Action<string> OnOwnedItemReported;
	public static event Action<SamsungIAPReceipt> OnPurchaseCompleted;
	public static event Action<string, string> OnPurchaseFailed;
	public static event Action<string> OnPurchaseCancelled;
	public static event Action<string> OnItemAlreadyOwned;
	public static event Action<string> OnPurchaseCancelledByStore;
	public static event Action<string> OnReceiptPosted;
	public static event Action<string> OnFailedToPostReceipt;

	internal static void Started()
	{
		OnBillingSupported?.Invoke(true, "OK");
		OnSubscriptionSupported?.Invoke(false, "Subscriptions not supported");
		OnItemDataReady?.Invoke();
	}

	internal static void Completed(SamsungIAPReceipt r) { OnPurchaseCompleted?.Invoke(r); }
	internal static void Cancelled(string sku) { OnPurchaseCancelled?.Invoke(sku); }
}

public class SamsungIAP
{
	static SamsungIAP instance;
	static readonly HashSet<string> paidOnce = new HashSet<string>();

	/// <summary>For tests only: the next purchase of this sku completes.</summary>
	public static void SetNextPurchasePaid(string sku)
	{
		paidOnce.Add(sku);
	}

	/// <summary>The plugin, started on first use.</summary>
	public static SamsungIAP Instance()
	{
		if (instance == null)
		{
			instance = new SamsungIAP();
			NativeCallbacks.Post(SamsungIAPAgent.Started);
		}
		return instance;
	}

	public SamsungIAPItem GetItemInfo(string sku)
	{
		return null;
	}

	public void Purchase(string sku)
	{
		if (!paidOnce.Remove(sku))
		{
			NativeCallbacks.Post(() => SamsungIAPAgent.Cancelled(sku));
			return;
		}
		string id = Guid.NewGuid().ToString("N");
		var r = new SamsungIAPReceipt
		{
			sku = sku,
			purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
			orderId = id,
			purchaseToken = id,
			originalJson = MiniJSON.jsonEncode(new System.Collections.Hashtable
			{
				{ "mItemId", sku }, { "mItemName", sku }, { "mReserved1", sku },
				{ "mPaymentId", id }, { "mPurchaseId", id }, { "mVerifyUrl", "" }
			})
		};
		NativeCallbacks.Post(() => SamsungIAPAgent.Completed(r));
	}
}
