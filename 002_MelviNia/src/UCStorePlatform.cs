using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UC Store platform.
/// </summary>
public class UCStorePlatform : IIAPPlatform
{
	/// <summary>
	/// Gets a value indicating whether this instance can make payments.
	/// </summary>
	/// <value><c>true</c> if this instance can make payments; otherwise, <c>false</c>.</value>
	public override bool CanMakePayments
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// Gets the identifier.
	/// </summary>
	/// <value>The identifier.</value>
	public override IAPPlatformID ID
	{
		get
		{
			return IAPPlatformID.UC;
		}
	}

	/// <summary>
	/// Gets the products.
	/// </summary>
	/// <value>The products.</value>
	public override List<IAPProduct> Products
	{
		get
		{
			return hw;
		}
	}

	/// <summary>
	/// Gets the name of the store.
	/// </summary>
	/// <value>The name of the store.</value>
	public override string StoreName
	{
		get
		{
			return "UC";
		}
	}

	/// <summary>
	/// Event PurchaseCancelled is called when [purchase cancelled].
	/// </summary>
	public override event System.Action<IAPProductID, IAPPlatformID, string> PurchaseCancelled;

	/// <summary>
	/// Event PurchaseFailed is called when [purchase failed].
	/// </summary>
	public override event System.Action<IAPProductID, IAPPlatformID, string> PurchaseFailed;

	/// <summary>
	/// Event PurchaseSuccedded is called when [purchase succedded].
	/// </summary>
	public override event System.Action<IAPProductID, int, IAPPlatformID, Hashtable> PurchaseSuccedded;

	private IAPProduct currentProduct;

	/// <summary>
	/// Initializes a new instance of the UCStorePlatform class.
	/// </summary>
	public UCStorePlatform()
	{
		// Subscribing to the UCPlatform singleton here means Dispose must run to detach. Until
		// then the singleton keeps calling this instance.
		RegisterCallbacks();
	}

    /// <summary>
    /// Gets the last transaction data.
    /// </summary>
    /// <returns>The last transaction data.</returns>
    public override Hashtable GetLastTransactionData()
    {
        // This platform keeps no transaction record, so callers always get a new empty table.
        return new Hashtable();
    }

	/// <summary>
	/// Registers the callbacks.
	/// </summary>
	private void RegisterCallbacks()
	{
        // The handlers must stay in step with UnregisterCallbacks, because removal only works with
        // the same method groups.
        UCPlatform.Instance.purchaseFailed += ShowsErrorToPurchased;
        UCPlatform.Instance.purchaseSucceded += ReloadCurrencyInformation;
        UCPlatform.Instance.purchaseCancelled += purchaseCancelled;
	}

	/// <summary>
	/// Unregisters the callbacks.
	/// </summary>
	private void UnregisterCallbacks()
	{
        UCPlatform.Instance.purchaseFailed -= ShowsErrorToPurchased;
        UCPlatform.Instance.purchaseSucceded -= ReloadCurrencyInformation;
        UCPlatform.Instance.purchaseCancelled -= purchaseCancelled;
	}

	/// <summary>
	/// Purchases the product.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="quantity">Quantity.</param>
	public override void PurchaseProduct(IAPProductID id, int quantity)
	{
		// currentProduct is set here and read by every store callback below. Each callback clears
		// it to null afterwards, so the callbacks expect this method to have run first.
		currentProduct = GetIAppProductById(id);
       
        // The order id is an MD5 of the current UTC file time, so it changes on each call as long
        // as the clock has advanced. The second argument joins product and server: for example,
        // product Gold100 on server 3 gives "Gold100_3".
        UCPlatform.Pay(MD5Wrapper.Md5Sum(System.DateTime.Now.ToFileTimeUtc().ToString()),
                        id.ToString() + "_" + SelectServerPrecinct.currentServerID,
                        currentProduct.title,
                        currentProduct.description,
                        int.Parse(currentProduct.price),
                        1);/* 购买数量  */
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
	/// <param name="orderId">Order identifier.</param>
	private void purchaseCancelled(string orderId)
	{
		Debug.Log("purchaseCancelled" + orderId);

		// Without listeners nothing is raised, but currentProduct is still cleared below.
		if (PurchaseCancelled != null)
		{
			// here we need to return the product Identifier but the httpservice only returns an orderId, it works because products Identifier are the same as the orderId.
			PurchaseCancelled(currentProduct.productIdentifier, ID, Language.Get(AlertMessage.Instance.serviceError.label));
		}

		// Cleared after listeners have run. The product identifier has already been passed to them
		// as an argument.
		currentProduct = null;
	}

	/// <summary>
	/// Reloads the currency information.
	/// </summary>
	/// <param name="orderId">Order identifier.</param>
	private void ReloadCurrencyInformation(string orderId)
	{
		Debug.Log("ReloadCurrencyInformation");

		if (PurchaseCancelled != null)
		{
			Hashtable h = new Hashtable();
			h.Add("pack", orderId);

			// here we need to return the product Identifier but the httpservice only returns an orderId, it works because products Identifier are the same as the orderId.
			PurchaseCancelled(currentProduct.productIdentifier, ID, Language.Get(AlertMessage.Instance.serviceError.label));
		}

		// Cleared here too, so every store outcome ends the tracked purchase.
		currentProduct = null;
	}

	/// <summary>
	/// Gets the information purchase by product identifier.
	/// </summary>
	/// <returns>The information purchase by product identifier.</returns>
	private Hashtable GetInformationPurchaseByProductId()
	{
		// Reads currentProduct, so it is only valid while a purchase is in progress. purchaseId is
		// always left empty.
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
			// ProductCount is the "no purchase in progress" marker. It is reset only inside this
			// null check.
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
		// The incoming error text is ignored in favour of ERROR_NO_ENOUGH_GOLDCOIN.
		if (PurchaseFailed != null)
		{
			//uso esto porque de bronce es 0 y esta por default para el error de fondos insuficientes
			PurchaseFailed(productId, id, ERROR_NO_ENOUGH_GOLDCOIN);
		}
    }
}
