/*
 * Adapts the Samsung in-app purchase agent to the game's product and purchase events. IAPItemID
 * entries set in the inspector map store SKUs to IAPProductID values. SamsungManager turns the
 * store's item data into IAPProduct lists and completed receipts into
 * SamsungPlasmaPurchaseInformation, and it relays failures and cancellations as strings through
 * its own events. Callbacks are attached only while the component is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class IAPItemID
{
	public string name;
	public string id;
	public IAPProductID productID;
}

public class SamsungPlasmaPurchaseInformation
{
	public string itemId;
	public string itemName;
	public string param1;
	public string param2;
	public string param3;
	public string purchaseId;
	public string verifyURL;
	public string paymentId;
	public string itemReserved1;
}

public class SamsungManager : MonoBehaviour
{
	[SerializeField]SamsungIAPListener iapListener;
	[SerializeField]SamsungIAPAgent iapAgent;
	/// <summary>
	/// Maps SKUs to products; lookups scan it in order, and the first match wins.
	/// </summary>
	[SerializeField]IAPItemID[] IAPIds;
	/// <summary>
	/// Starts true and only ever turns false, once the agent reports that billing is unsupported.
	/// </summary>
	[SerializeField]bool billingSupported = true;

	public event System.Action<List<IAPProduct>> OnPurchasedProductListReceivedEvent;
	public event System.Action<SamsungPlasmaPurchaseInformation> OnPurchasedProductSucceded;
	public event System.Action<string> OnPurchaseCancelled;
	public event System.Action<string> OnPurchaseFailed;
	public event System.Action<string> OnPurchasedProductListFailedEvent;
	/// <summary>
	/// Set by the first instance to awaken. Awake does not remove later instances, and OnDestroy on
	/// any instance clears it.
	/// </summary>
	public static SamsungManager Instance{get;private set;}
	public bool HasProductsLoaded{get;private set;}
	public bool IsBillingSupported{get{return billingSupported;}}
	/// <summary>
	/// True only in a debug build that is not pointed at the Live server; Awake uses it to set the
	/// agent's test mode.
	/// </summary>
	private bool IsDebug
	{ get { return Debug.isDebugBuild && !GlobalParams.Instance.CurrentServerType.Equals(ServerType.Live);} }
	#region Unity methods

	private void Awake()
	{
		if(Instance==null)
		{
			Instance=this;
		}

		HasProductsLoaded=false;
		// Needs iapAgent assigned in the inspector, or Awake throws here.
		iapAgent.testMode=IsDebug;


	}
	void OnEnable()
	{
		RegisterCallbacks();
	}

	void OnDisable()
	{
		UnregisterCallbacks();
	}

	#endregion

	#region private methods
	private void RegisterCallbacks()
	{
		SamsungIAPAgent.OnBillingSupported+=OnBillingSupported;
		SamsungIAPAgent.OnItemDataReady+=OnItemDataReady;
		SamsungIAPAgent.OnItemDataFailed+=OnItemDataFailedHandle;
		SamsungIAPAgent.OnPurchaseCompleted+=OnPurchaseCompleted;
		SamsungIAPAgent.OnPurchaseCancelled+=OnPurchaseCancelledHandled;
		SamsungIAPAgent.OnPurchaseFailed+=OnPurchaseFailedHandle;
	}

	private void UnregisterCallbacks()
	{
		SamsungIAPAgent.OnBillingSupported-=OnBillingSupported;
		SamsungIAPAgent.OnItemDataReady-=OnItemDataReady;
		SamsungIAPAgent.OnPurchaseCompleted-=OnPurchaseCompleted;
		SamsungIAPAgent.OnPurchaseCancelled-=OnPurchaseCancelledHandled;
		SamsungIAPAgent.OnPurchaseFailed-=OnPurchaseFailedHandle;
		SamsungIAPAgent.OnItemDataFailed-=OnItemDataFailedHandle;
	}
	private void OnItemDataFailedHandle(string err)
	{
		if(OnPurchasedProductListFailedEvent!=null)
		{
			OnPurchasedProductListFailedEvent(err);
		}
		UnityLogger.LogS("The store items can't be found from samsung store",MelviNia.Config.SupressedLogConfigKey.SamsungIAPProduct);
		
	}
	private void OnPurchaseFailedHandle(string sku, string err)
	{

		if(OnPurchaseFailed!=null)
		{
			// Only the error text is forwarded; the SKU goes to the log alone.
			OnPurchaseFailed(err);
		}
		UnityLogger.LogS("The purchase item "+ sku +" failed error = "+err,MelviNia.Config.SupressedLogConfigKey.SamsungIAPProduct);
	}

	private void OnPurchaseCancelledHandled(string sku)
	{
		if(OnPurchaseCancelled!=null)
		{
			// Subscribers get a fixed message rather than the SKU.
			OnPurchaseCancelled("The purchase has been cancelled");
		}
		UnityLogger.LogS("The purchase cancelled by item "+ sku,MelviNia.Config.SupressedLogConfigKey.SamsungIAPProduct);
	}



	private void OnDestroy()
	{
		Instance=null;
		// Removing a handler that is not attached does nothing, so repeating this removal after
		// OnDisable has no effect.
		SamsungIAPAgent.OnItemDataReady-=OnItemDataReady;

	}
	private void OnPurchaseCompleted(SamsungIAPReceipt receipt)
	{
		SamsungPlasmaPurchaseInformation purchaseInfo=SamsungIAPRecipentToPurchaseInfo(receipt);
		if(OnPurchasedProductSucceded!=null)
		{
			OnPurchasedProductSucceded(purchaseInfo);
		}
	}
	private string[] GetSkusConsumables()
	{
		// Returns the SKUs in IAPIds order.
		string[] skuConsumable=new string[IAPIds.Length];
		for(int i=0;i<IAPIds.Length;i++)
		{
			skuConsumable[i]=IAPIds[i].id;			
		}
		return skuConsumable;
	}

	#endregion

	#region public methods

	public void GetItemProducts()
	{
		// Builds the list from the item info SamsungIAP already holds and raises the list event at
		// once. No store request is made here, and HasProductsLoaded becomes true even for an
		// empty list.
		OnItemDataReady();
	}

	public void PurchaseProduct(IAPProductID productToPurchase)
	{
		// An unmapped product gives an empty SKU, which is still passed to Purchase.
		SamsungIAP.Instance().Purchase(
			GetSkuIDByIAPProductID(productToPurchase));
	}
	#endregion


	#region callbacks

	void OnBillingSupported(bool supported, string response)
	{
		if(!supported)
		{
			billingSupported=false;				
		}
		UnityLogger.LogS("The billing can be supported ? ==> "+supported+" -- "+response,MelviNia.Config.SupressedLogConfigKey.SamsungIAPProduct);
	}
	void OnItemDataReady()
	{
		List<IAPProduct> productList= CreateProductList();
		UnityLogger.LogS("Items are ready and the amount is "+productList.Count,MelviNia.Config.SupressedLogConfigKey.SamsungIAPProduct);
		HasProductsLoaded=true;
		if(OnPurchasedProductListReceivedEvent!=null)
		{
			OnPurchasedProductListReceivedEvent(productList);
		}

	}


	#endregion

	#region functions
	private List<IAPProduct> CreateProductList()
	{
		List<IAPProduct> listProducts=new List<IAPProduct>();
		foreach(IAPItemID  iapItemId		in IAPIds)
		{
			SamsungIAPItem  itemFounded=SamsungIAP.Instance().GetItemInfo(iapItemId.id);
			// Items the store returns no info for are skipped, so the list can be shorter than
			// IAPIds: three configured SKUs with two known to the store give Count 2.
			if(itemFounded!=null)
			{
				IAPProduct tempProduct= CastSamsungIAPItemToIAPProduct(itemFounded,iapItemId.id);
				listProducts.Add(tempProduct);
			}
		}
		return listProducts;
	}
	private SamsungPlasmaPurchaseInformation SamsungIAPRecipentToPurchaseInfo(SamsungIAPReceipt receipt)
	{
		SamsungPlasmaPurchaseInformation purchaseInfo=new SamsungPlasmaPurchaseInformation();
		// The receipt's originalJson must decode to an object holding every key read below; a
		// missing key gives null, and ToString then throws NullReferenceException. param1 to
		// param3 carry the purchase time, token and order id.
		System.Collections.Hashtable  originalJson=(System.Collections.Hashtable)MiniJSON.jsonDecode(receipt.originalJson);


		purchaseInfo.itemId=originalJson["mItemId"].ToString();
		purchaseInfo.itemName=originalJson["mItemName"].ToString();
		purchaseInfo.itemReserved1=originalJson["mReserved1"].ToString();
		purchaseInfo.paymentId=originalJson["mPaymentId"].ToString();
		purchaseInfo.purchaseId=originalJson["mPurchaseId"].ToString();
		purchaseInfo.verifyURL=originalJson["mVerifyUrl"].ToString();
		purchaseInfo.param1=receipt.purchaseTime.ToString();
		purchaseInfo.param2=receipt.purchaseToken;
		purchaseInfo.param3=receipt.orderId;
		return purchaseInfo;
	}
	private IAPProduct CastSamsungIAPItemToIAPProduct(SamsungIAPItem item, string id)
	{
		// priceString joins currency and price with a space; for example, currency "USD" and price
		// 1.99 give "USD 1.99".
		IAPProduct product =new IAPProduct{
			price=item.price.ToString(),
			currencySymbol=item.currency,
			description=item.description,
			priceString=item.currency+" "+item.price.ToString(),
			productIdentifier=GetProductIdentifierByID(id),
			title	= item.title
		};
		return product	;
	}

	private IAPProductID GetProductIdentifierByID(string id)
	{
		foreach(IAPItemID  iapItemId		in IAPIds)
		{
			if(iapItemId.id==id)
			{
				return iapItemId.productID;
			}
		}
		// No match gives ProductCount.
		return IAPProductID.ProductCount;
	}
	private string GetSkuIDByIAPProductID(IAPProductID productID)
	{
		foreach(IAPItemID  iapItemId		in IAPIds)
		{
			if(iapItemId.productID==productID)
			{
				return iapItemId.id;
			}
		}
		return string.Empty;

	}
	#endregion

}
