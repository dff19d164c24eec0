/*
 * Store with no backend. PurchaseProduct reports success synchronously for the requested quantity,
 * adding only a "pack" entry holding the product's enum name. Its own product list starts empty;
 * RequestAllProductData clears it before deferring to the base class, and Dispose clears it again.
 * Both the id and the store name come from IAPPlatformID.Dummy.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class DummyIAPPlatform : IIAPPlatform
{
	/// <summary>
	/// The Products property returns this list.
	/// </summary>
	List<IAPProduct> products = new List<IAPProduct>();


	public override event Action<IAPProductID, int, IAPPlatformID, Hashtable> PurchaseSuccedded;
	public override event Action<IAPProductID, IAPPlatformID, string> PurchaseFailed;
	public override event Action<IAPProductID, IAPPlatformID, string> PurchaseCancelled;
	
	
	public override bool CanMakePayments 
	{
		get { return true; }
	}
	
	public override List<IAPProduct> Products 
	{
		get { return products; }
	}
	
	public override IAPPlatformID ID 
	{
		get { return IAPPlatformID.Dummy; }
	}
	
	public override string StoreName 
	{
		get { return IAPPlatformID.Dummy.ToString(); }
	}

	public override void RequestAllProductData()
	{
		products.Clear();
		// The list is emptied first, so the base implementation starts from no products.
		base.RequestAllProductData();
	}
	
	/// <summary>
	/// Success is raised immediately inside the call, before PurchaseProduct returns, and nothing
	/// happens when no one listens.
	/// </summary>
	public override void PurchaseProduct(IAPProductID id, int quantity)
	{
		if(PurchaseSuccedded != null)
		{
			Hashtable table = new Hashtable();
	        table.Add("pack", id.ToString());
	
			PurchaseSuccedded(id, quantity, ID, table);
		}
	}
	
	public override void Dispose()
	{
		products.Clear();
	}
	public override Hashtable GetLastTransactionData()
	{
		return new Hashtable();
	}

	public override bool HasPaymentsServerToServer 
	{
		get { return false; }
	}
	
	/// <summary>
	/// Reports one unit of the in-progress product and then resets it to ProductCount.
	/// </summary>
	protected override void OnPurchaseSuccedded()
	{
		if(PurchaseSuccedded != null)
		{
			Hashtable table = new Hashtable();
	        table.Add("pack", currentProductInProcessToPurchase.ToString());
			
			PurchaseSuccedded(currentProductInProcessToPurchase, 1, ID, table);
			currentProductInProcessToPurchase = IAPProductID.ProductCount;
		}
	}
	
	/// <summary>
	/// Forwards the ids but always uses ERROR_NO_ENOUGH_GOLDCOIN as the message.
	/// </summary>
	protected override void OnPurchaseFailt(IAPProductID productId, IAPPlatformID id, string error)
	{
		if(PurchaseFailed != null)
		{
			PurchaseFailed(productId, id, ERROR_NO_ENOUGH_GOLDCOIN);
		}
	}
}
