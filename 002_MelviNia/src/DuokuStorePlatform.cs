using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
/// <summary>
/// Store backend that forwards purchases to DuoKuPlatform. Its callbacks are bound in the
/// constructor and released in Dispose.
/// </summary>
public class DuokuStorePlatform : IIAPPlatform
{
#region EVENTS

public override event System.Action<IAPProductID, IAPPlatformID, string> PurchaseCancelled;
public override event Action<IAPProductID, IAPPlatformID, string> PurchaseFailed;
public override event System.Action<IAPProductID, int, IAPPlatformID, Hashtable> PurchaseSuccedded;

	#endregion

		#region PROPERTIES

		private IAPProduct currentProduct = null;


public override bool CanMakePayments {
	get {
		return true;	
	}
}

public override IAPPlatformID ID {
	get {
		return IAPPlatformID.DUOKU;
	}
}

public override List<IAPProduct> Products {
	get {
		return this.hw;	
	}
}

public override string StoreName {
	get {
		return "多酷";	
	}
}


	#endregion

		#region METHODS




public override Hashtable GetLastTransactionData()
{
	return new Hashtable();
}


		#region REGISTRATION

public DuokuStorePlatform() 
{
     RegisterCallbacks();
}

void RegisterCallbacks()
{
	// With no DuoKuPlatform.Instance, nothing is bound, and this object receives no callbacks
	// since registration runs only here.
	if(DuoKuPlatform.Instance == null)
	{
		return;
	}
		
	DuoKuPlatform.Instance.purchaseFailed += ShowsErrorToPurchased;
    DuoKuPlatform.Instance.purchaseSucceded += ReloadCurrencyInformation;
    DuoKuPlatform.Instance.purchaseCancelled += purchaseCancelled;
}




void UnregisterCallbacks()
{
	if(DuoKuPlatform.Instance == null)
	{
		return;
	}
	
	DuoKuPlatform.Instance.purchaseFailed -= ShowsErrorToPurchased;
    DuoKuPlatform.Instance.purchaseSucceded -= ReloadCurrencyInformation;
    DuoKuPlatform.Instance.purchaseCancelled -= purchaseCancelled;
}




#endregion



    #region PURCHASE AND CURRENCY INFORMATION

   public override void PurchaseProduct(IAPProductID id, int quantity)
   {
		// The handlers dereference currentProduct, so it must be set before any callback arrives.
		currentProduct = GetIAppProductById(id);
		// The first argument is the MD5 of the current UTC file time and the user ID joined by
		// "|", so it differs on every call. The third carries product, server and user, e.g.
		// "X_3|42". int.Parse throws FormatException on a price with a decimal part such as
		// "6.00".
		DuoKuPlatform.Pay(MD5Wrapper.Md5Sum(DateTime.Now.ToFileTimeUtc().ToString()+"|"+DuoKuPlatform.GetUserID()), currentProduct.title, currentProduct.productIdentifier.ToString() + "_" + SelectServerPrecinct.currentServerID + "|"+DuoKuPlatform.GetUserID(), 10, int.Parse(currentProduct.price));

  }
	
   

   public override void Dispose()
	{
    	UnregisterCallbacks();
	}


	

	void purchaseCancelled(String strIdentifier)
	{
		Debug.Log("purchaseCancelled" + strIdentifier);
		
		if(PurchaseCancelled != null)
		{
			PurchaseCancelled(currentProduct.productIdentifier, this.ID, Language.Get (AlertMessage.Instance.serviceError.label));
		}
		
		// Clearing ends the purchase in flight.
		currentProduct = null;
	}

    void ReloadCurrencyInformation(string strPruductIdentifier)
	{
		Debug.Log("ReloadCurrencyInformation");
		
		if(PurchaseCancelled != null)
		{
			Hashtable table = new Hashtable();
			table.Add("pack", strPruductIdentifier);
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

	
	protected override void OnPurchaseSuccedded()
	{
		if(PurchaseSuccedded != null)
		{
			Hashtable table = new Hashtable();
	        table.Add("pack", currentProductInProcessToPurchase.ToString());
			
			PurchaseSuccedded(currentProductInProcessToPurchase, 1, this.ID, table);
			// ProductCount marks that no purchase is in progress.
			currentProductInProcessToPurchase = IAPProductID.ProductCount;
		}
	}
	
	protected override void OnPurchaseFailt(IAPProductID productId, IAPPlatformID id, string error)
	{
		if(PurchaseFailed != null)
		{
			// ERROR_NO_ENOUGH_GOLDCOIN always replaces the incoming error text.
			PurchaseFailed(productId, id, ERROR_NO_ENOUGH_GOLDCOIN);
		}
	}

	#endregion
}
