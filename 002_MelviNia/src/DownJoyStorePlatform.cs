/*
 * Connects the DownJoy payment SDK to the IIAPPlatform interface in the same way as the other
 * Chinese-store platforms. PurchaseProduct keeps the selected product in currentProduct and calls
 * DownJoyPlatform.Pay with a server-tagged product string. The constructor subscribes to the SDK's
 * result events and Dispose removes them. Each private handler raises this class's events for the
 * stored product and then clears it. Transaction data and server-to-server payment get fixed
 * answers.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
public class DownJoyStorePlatform : IIAPPlatform
{
#region EVENTS

public override event System.Action<IAPProductID, IAPPlatformID, string> PurchaseCancelled;
public override event Action<IAPProductID, IAPPlatformID, string> PurchaseFailed;
public override event System.Action<IAPProductID, int, IAPPlatformID, Hashtable> PurchaseSuccedded;

	#endregion

		#region PROPERTIES

		/// <summary>
		/// Holds the pending purchase between PurchaseProduct and the SDK callback that follows.
		/// Every handler resets it to null after reporting.
		/// </summary>
		private IAPProduct currentProduct = null;


/// <summary>
/// Reported as always available, with no query to the SDK.
/// </summary>
public override bool CanMakePayments {
	get {
		return true;	
	}
}

public override IAPPlatformID ID {
	get {
		return IAPPlatformID.DOWNJOY;
	}
}

public override List<IAPProduct> Products {
	get {
		return this.hw;	
	}
}

public override string StoreName {
	get {
		return "当乐";	
	}
}


	#endregion

		#region METHODS




/// <summary>
/// Nothing is recorded per transaction, so callers get an empty table.
/// </summary>
public override Hashtable GetLastTransactionData()
{
	return new Hashtable();
}


		#region REGISTRATION

public DownJoyStorePlatform() 
{
     RegisterCallbacks();
}

/// <summary>
/// This method requires DownJoyPlatform.Instance to exist when the constructor runs, because it
/// dereferences the singleton directly.
/// </summary>
void RegisterCallbacks()
{
		
	DownJoyPlatform.Instance.purchaseFailed += ShowsErrorToPurchased;
    DownJoyPlatform.Instance.purchaseSucceded += ReloadCurrencyInformation;
    DownJoyPlatform.Instance.purchaseCancelled += purchaseCancelled;
}




/// <summary>
/// Removes exactly the three handlers added in RegisterCallbacks, so repeated Dispose calls are
/// harmless for the delegates.
/// </summary>
void UnregisterCallbacks()
{
	DownJoyPlatform.Instance.purchaseFailed -= ShowsErrorToPurchased;
    DownJoyPlatform.Instance.purchaseSucceded -= ReloadCurrencyInformation;
    DownJoyPlatform.Instance.purchaseCancelled -= purchaseCancelled;
}




#endregion



    #region PURCHASE AND CURRENCY INFORMATION

   public override void PurchaseProduct(IAPProductID id, int quantity)
   {
		currentProduct = GetIAppProductById(id);
		// The product's enum name and SelectServerPrecinct.currentServerID are joined with "_",
		// for example "Pack_3" for server 3. A price that float.Parse cannot read throws here.
		DownJoyPlatform.Pay(currentProduct.productIdentifier.ToString() + "_" + SelectServerPrecinct.currentServerID, currentProduct.title, currentProduct.description, float.Parse(currentProduct.price));
  }
	
   

   public override void Dispose()
	{
    	UnregisterCallbacks();
	}


	

	/// <summary>
	/// The orderId from the SDK is only logged. The event carries the stored product and the
	/// localized service-error label.
	/// </summary>
	void purchaseCancelled(String orderId)
	{
		Debug.Log("purchaseCancelled" + orderId);
		
		if(PurchaseCancelled != null)
		{
			PurchaseCancelled(currentProduct.productIdentifier, this.ID, Language.Get (AlertMessage.Instance.serviceError.label));
		}
		
		currentProduct = null;
	}

    void ReloadCurrencyInformation(string orderId)
	{
		Debug.Log("ReloadCurrencyInformation");
		
		if(PurchaseCancelled != null)
		{
			Hashtable table = new Hashtable();
			table.Add("pack", orderId);
			PurchaseCancelled(currentProduct.productIdentifier, this.ID, Language.Get (AlertMessage.Instance.serviceError.label));
		}
		
		currentProduct = null;
	}

	Hashtable GetInformationPurchaseByProductId()
	{
		Hashtable table = new Hashtable();
		table.Add("purchaseId", string.Empty);
		table.Add("pack", currentProduct.productIdentifier.ToString());
		table.Add("itemName", currentProduct.title);
		table.Add("price", currentProduct.price);

		return table;
	}

    /// <summary>
    /// The productIdentifier parameter is unused, and the event uses currentProduct instead.
    /// </summary>
    void ShowsErrorToPurchased(string productIdentifier)
	{
		if(PurchaseFailed != null)
		{
			PurchaseFailed(currentProduct.productIdentifier, this.ID, Language.Get (AlertMessage.Instance.serviceError.label));
		}
		
		currentProduct = null;
	}

    #endregion



	public override bool HasPaymentsServerToServer 
	{
		get { return false; }
	}

	
	/// <summary>
	/// Emits a single unit for currentProductInProcessToPurchase, then sets it to ProductCount to
	/// mark that nothing is in progress.
	/// </summary>
	protected override void OnPurchaseSuccedded()
	{
		if(PurchaseSuccedded != null)
		{
			Hashtable table = new Hashtable();
	        table.Add("pack", currentProductInProcessToPurchase.ToString());
			
			PurchaseSuccedded(currentProductInProcessToPurchase, 1, this.ID, table);
			currentProductInProcessToPurchase = IAPProductID.ProductCount;
		}
	}
	
	/// <summary>
	/// The incoming error text is dropped in favour of ERROR_NO_ENOUGH_GOLDCOIN.
	/// </summary>
	protected override void OnPurchaseFailt(IAPProductID productId, IAPPlatformID id, string error)
	{
		if(PurchaseFailed != null)
		{
			PurchaseFailed(productId, id, ERROR_NO_ENOUGH_GOLDCOIN);
		}
	}

	#endregion
}
