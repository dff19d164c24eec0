using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
//========================================================================
/// <summary>
/// Wandoujia store platform.
/// </summary>
public class WandoujiaStorePlatform : IIAPPlatform
{
	//========================================================================
	// Fields
	
	private IAPProduct currentProduct;
	
	//========================================================================
	// Events
	
	/// <summary>
	/// Delegate for the PurchaseCancelled event.
	/// </summary>
	public override event Action<IAPProductID, IAPPlatformID, string> PurchaseCancelled;

	/// <summary>
	/// Delegate for the PurchaseFailed event.
	/// </summary>
	public override event Action<IAPProductID, IAPPlatformID, string> PurchaseFailed;

	/// <summary>
	/// Delegate for the PurchaseSuccededEvent
	/// </summary>
	public override event Action<IAPProductID, int, IAPPlatformID, Hashtable> PurchaseSuccedded;

	//========================================================================
	// Properties

	/// <summary>
	/// Gets a value indicating whether this instance can make payments.
	/// </summary>
	/// <value><c>true</c> if this instance can make payments; otherwise, <c>false</c>.</value>
	public override bool CanMakePayments {get {return true;}}

	/// <summary>
	/// Gets the identifier.
	/// </summary>
	/// <value>The identifier.</value>
	public override IAPPlatformID ID {get {return IAPPlatformID.WDJ;}}

	/// <summary>
	/// Gets the products.
	/// </summary>
	/// <value>The products.</value>
	public override List<IAPProduct> Products {get {return hw;}}

	/// <summary>
	/// Gets the name of the store.
	/// </summary>
	/// <value>The name of the store.</value>
	public override string StoreName {get {return "豌豆荚";}}

	//========================================================================
	//Constructor/destructor

	/// <summary>
	/// Initializes a new instance of the WandoujiaStorePlatform class.
	/// </summary>
	public WandoujiaStorePlatform()
	{
		// When WandoujiaPlatform.Instance is null at construction, no handlers are attached and
		// registration is not retried.
		RegisterCallbacks();
	}

    /// <summary>
    /// Gets the last transaction data.
    /// </summary>
    /// <returns>The last transaction data.</returns>
    public override Hashtable GetLastTransactionData()
    {
        // No transaction record is kept, so each call returns a new empty table.
        return new Hashtable();
    }

	/// <summary>
	/// Registers the callbacks.
	/// </summary>
	private void RegisterCallbacks()
	{ 
		// Guard so a missing Wandoujia singleton does not throw during construction.
		if (WandoujiaPlatform.Instance == null)
				{
					return;
				}

		WandoujiaPlatform.Instance.purchaseFailed += ShowsErrorToPurchased;
		WandoujiaPlatform.Instance.purchaseSucceded += ReloadCurrencyInformation;
		WandoujiaPlatform.Instance.purchaseCancelled += purchaseCancelled;
	}

	/// <summary>
	/// Unregisters the callbacks.
	/// </summary>
	private void UnregisterCallbacks()
	{
        // Removing handlers that were never added is a no-op for C# events, so this is harmless if
        // registration was skipped.
        if (WandoujiaPlatform.Instance == null)
        {
            return;
        }

		WandoujiaPlatform.Instance.purchaseFailed -= ShowsErrorToPurchased;
		WandoujiaPlatform.Instance.purchaseSucceded -= ReloadCurrencyInformation;
		WandoujiaPlatform.Instance.purchaseCancelled -= purchaseCancelled;
	}

	//========================================================================
	// Implemented abstract methods
	
	/// <summary>
	/// Purchases the product.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="quantity">Quantity.</param>
	public override void PurchaseProduct(IAPProductID id, int quantity)
	{
		// The callbacks below read currentProduct, so they expect this call to have run first.
		currentProduct = GetIAppProductById(id);

		// The order string is "productIdentifier_serverId". Unlike the UC adapter, price is passed
		// as text without parsing and the description is used instead of the title.
		WandoujiaPlatform.Pay( currentProduct.productIdentifier.ToString() + "_" + SelectServerPrecinct.currentServerID,
						       currentProduct.description,
		                       currentProduct.price);
	}
	

	/// <summary>
	/// Dispose this instance.
	/// </summary>
	public override void Dispose()
	{
		UnregisterCallbacks();
	}

	/// <summary>
	/// Purchases the cancelled.
	/// </summary>
	/// <param name="strIdentifier">Order identifier.</param>
	private void purchaseCancelled(string strIdentifier)
	{
		Debug.Log("purchaseCancelled" + strIdentifier);

		// Listeners are optional. currentProduct is cleared below either way.
		if (PurchaseCancelled != null)
		{
			// here we need to return the product Identifier but the httpservice only returns an orderId, it works because products Identifier are the same as the orderId.
			PurchaseCancelled(currentProduct.productIdentifier, ID, Language.Get(AlertMessage.Instance.serviceError.label));
		}

		// Cleared after notification, ending the tracked purchase.
		currentProduct = null;
	}

	/// <summary>
	/// Reloads the currency information.
	/// </summary>
	/// <param name="strPruductIdentifier">Product identifier.</param>
	private void ReloadCurrencyInformation(string strPruductIdentifier)
	{
		Debug.Log("ReloadCurrencyInformation");

		if (PurchaseCancelled != null)
		{
            Hashtable h = new Hashtable();
			h.Add("pack", strPruductIdentifier);

			// here we need to return the product Identifier but the httpservice only returns an orderId, it works because products Identifier are the same as the orderId.
			PurchaseCancelled(currentProduct.productIdentifier, ID, Language.Get(AlertMessage.Instance.serviceError.label));
		}

		// Every store outcome clears currentProduct, so a new purchase must start through
		// PurchaseProduct.
		currentProduct = null;
	}

	/// <summary>
	/// Gets the information purchase by product identifier.
	/// </summary>
	/// <returns>The information purchase by product identifier.</returns>
	private Hashtable GetInformationPurchaseByProductId()
	{
		// Valid only while currentProduct is set. purchaseId is always empty.
		Hashtable h = new Hashtable();
		h.Add("purchaseId", string.Empty);
		h.Add("pack", currentProduct.productIdentifier.ToString());
		h.Add("itemName", currentProduct.title);
		h.Add("price", currentProduct.price);
		return h;
	}

	/// <summary>
	/// Shows the errors.
	/// </summary>
	/// <param name="productIdentifier">Product identifier.</param>
	private void ShowsErrorToPurchased(string productIdentifier)
	{
		// The store passes an identifier, but the event uses currentProduct's id.
		if (PurchaseFailed != null)
		{
			// here we need to return the product Identifier but the httpservice only returns an orderId, it works because products Identifier are the same as the orderId.
			PurchaseFailed(currentProduct.productIdentifier, ID, Language.Get(AlertMessage.Instance.serviceError.label));
		}

		currentProduct = null;
	}

	/// <summary>
	/// Gets a value indicating whether this instance has payments server to server.
	/// </summary>
	/// <value><c>true</c> if this instance has payments server to server; otherwise, <c>false</c>.</value>
	public override bool HasPaymentsServerToServer
	{
		get
		{
			return false;
		}
	}

	//si el producto se compro se llama a este metodo
	/// <summary>
	/// Raises the purchase succedded event.
	/// </summary>
	protected override void OnPurchaseSuccedded()
	{
		if (PurchaseSuccedded != null)
		{
	        Hashtable h = new Hashtable();
			// ProductCount marks "no purchase in progress". The reset happens only when a listener
			// exists.
			h.Add("pack", currentProductInProcessToPurchase.ToString());
	        PurchaseSuccedded(currentProductInProcessToPurchase, 1, ID, h);
	        currentProductInProcessToPurchase = IAPProductID.ProductCount;
		}
	}

	/// <summary>
	/// Raises the purchase faild event.
	/// </summary>
	/// <param name="productId">Product identifier.</param>
	/// <param name="id">Identifier.</param>
	/// <param name="error">Error.</param>
	protected override void OnPurchaseFailt(IAPProductID productId, IAPPlatformID id, string error)
    {
		// Always reports ERROR_NO_ENOUGH_GOLDCOIN, whatever error was supplied.
		if (PurchaseFailed != null)
		{
			//uso esto porque de bronce es 0 y esta por default para el error de fondos insuficientes
			PurchaseFailed(productId, id, ERROR_NO_ENOUGH_GOLDCOIN);
		}
    }
	//========================================================================
}
