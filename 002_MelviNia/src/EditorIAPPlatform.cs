/*
 * Simulates a store inside the editor. Product data comes from
 * EditorDebugParameters.Instance.coinPacks, and both the product list request and each purchase
 * complete successfully after a three-second wait. Those waits run as coroutines started on
 * IAPManager.Instance, so that object must exist and stay active until they finish. The
 * ProductListRequestFailed event is declared but never raised here.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class EditorIAPPlatform : IIAPPlatform
{
	
	public EditorIAPPlatform()
	{
	}


	#region EVENTS


	public override event Action<IAPPlatformID> ProductListReceived;
	public override event Action<IAPPlatformID, string> ProductListRequestFailed;
	public override event Action<IAPProductID, int, IAPPlatformID, Hashtable> PurchaseSuccedded;
	public override event Action<IAPProductID, IAPPlatformID, string> PurchaseFailed;
	public override event Action<IAPProductID, IAPPlatformID, string> PurchaseCancelled;
	
	
	#endregion
	

	#region PROPERTIES
	
	
	public override bool CanMakePayments 
	{
		get { return true; }
	}
	
	public override List<IAPProduct> Products 
	{
		// Returns the debug parameters' list directly, so changes made there show up here and the
		// reverse also holds.
		get { return EditorDebugParameters.Instance.coinPacks; }
	}
	
	public override IAPPlatformID ID 
	{
		// Shares the Dummy id with DummyIAPPlatform.
		get { return IAPPlatformID.Dummy; }
	}
	
	public override string StoreName 
	{
		get { return IAPPlatformID.Dummy.ToString(); }
	}


	#endregion


		#region METHODS
	
	public override void RequestAllProductData()
	{
		// IAPManager hosts the coroutine, so disabling or destroying it stops the pending
		// notification.
		IAPManager.Instance.StartCoroutine(ReceiveProductListAsync());
	}


	IEnumerator ReceiveProductListAsync()
	{
		// Fixed three-second delay before the list is announced as received.
		yield return new WaitForSeconds(3);
		
		if(ProductListReceived != null)
		{
			ProductListReceived(ID);
		}
	}


	public override void PurchaseProduct(IAPProductID id, int quantity)
	{
		// Returns at once, and the result arrives later through PurchaseSuccedded.
		IAPManager.Instance.StartCoroutine(PurchaseAsync(id, quantity));
	}


	IEnumerator PurchaseAsync(IAPProductID id, int quantity)
	{
		// After three seconds, reports success with the requested quantity and a "pack" entry
		// naming the product.
		yield return new WaitForSeconds(3);
		
		if(PurchaseSuccedded != null)
		{
			Hashtable table = new Hashtable();
	        table.Add("pack", id.ToString());
	
			PurchaseSuccedded(id, quantity, ID, table);
		}
	}
	
	
	/// <summary>
	/// Nothing to release, because no callbacks were subscribed.
	/// </summary>
	public override void Dispose()
	{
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
	/// Reports one unit and resets currentProductInProcessToPurchase to ProductCount.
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
	/// The supplied error is replaced by ERROR_NO_ENOUGH_GOLDCOIN.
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
