/*
 * Connects the shared IIAPPlatform purchase flow to the HuaweiPlatform SDK singleton. The
 * constructor subscribes to the SDK's failed, succeeded and cancelled callbacks, and Dispose
 * removes them. PurchaseProduct stores the chosen product in currentProduct and starts an SDK
 * payment. Each SDK callback raises this class's own event for that product and then clears
 * currentProduct. Silver packs bought with gold never reach the SDK; the base class finishes them
 * through OnPurchaseSuccedded and OnPurchaseFailt.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using GameData;

public class HuaWeiStorePlatform : IIAPPlatform
{
	/// <summary>
	/// Product of the payment in flight. PurchaseProduct sets it, and every SDK callback reads it
	/// before setting it to null.
	/// </summary>
	private IAPProduct currentProduct;
	
	public HuaWeiStorePlatform()
	{
		// This is the only place callbacks are attached, so HuaweiPlatform.Instance must exist
		// before IAPManager creates this object.
		RegisterCallbacks();
	}
	
	/// <summary>
	/// An event can be raised only by the class that declares it, which is why the base class goes
	/// through the abstract OnPurchase methods.
	/// </summary>
	public override event System.Action<IAPProductID, IAPPlatformID, string> PurchaseCancelled;
	
	public override event System.Action<IAPProductID, IAPPlatformID, string> PurchaseFailed;
	
	public override event System.Action<IAPProductID, int, IAPPlatformID, System.Collections.Hashtable> PurchaseSuccedded;
	
	public override bool CanMakePayments {
		get {
			return true;			
		}
	}
	
	public override IAPPlatformID ID {
		get {
			return IAPPlatformID.HUAWEI;
		}
	}
	
	public override List<IAPProduct> Products {
		get {			
			return hw;
		}
	}
	
	public override string StoreName {
		get {
			return "华为";
		}
	}

	
	
	public override Hashtable GetLastTransactionData()
	{
		return new Hashtable();
	}
	
	private void RegisterCallbacks()
	{
		if (HuaweiPlatform.Instance == null) {
			return;
		}
		HuaweiPlatform.Instance.purchaseFailed += ShowsErrorToPurchased;
		HuaweiPlatform.Instance.purchaseSucceded += ReloadCurrencyInformation;
		HuaweiPlatform.Instance.purchaseCancelled += purchaseCancelled;		
	}
	
	private void UnregisterCallbacks()
	{
		if (HuaweiPlatform.Instance == null) {
			return;
		}
		HuaweiPlatform.Instance.purchaseFailed -= ShowsErrorToPurchased;
		HuaweiPlatform.Instance.purchaseSucceded -= ReloadCurrencyInformation;
		HuaweiPlatform.Instance.purchaseCancelled -= purchaseCancelled;
	}
	
	public override void PurchaseProduct(IAPProductID id, int quantity)
	{	
		// Searches Products first, then GoldCoinProducts. A null result makes the next line throw
		// when it reads currentProduct.
		currentProduct = GetIAppProductById(id);
		// The SDK gets the product id joined to the server id, so product P on server 3 becomes
		// "P_3", and the price parsed as a float.
		HuaweiPlatform.Pay(currentProduct.productIdentifier.ToString()+"_" + SelectServerPrecinct.currentServerID,currentProduct.title,currentProduct.description,(float.Parse(currentProduct.price)));
	}
	
	
	public override void Dispose()
	{
		UnregisterCallbacks();
	}
	
	private void purchaseCancelled(string strIdentifier)
	{
		if (PurchaseCancelled != null) {
			PurchaseCancelled(currentProduct.productIdentifier,this.ID, Language.Get(AlertMessage.Instance.serviceError.label));
		}
		currentProduct = null;
	}
	
	private void ReloadCurrencyInformation(string strPruductIdentifier)
	{
		if (PurchaseCancelled != null) {
			Hashtable data = new Hashtable();
			data.Add("pack",strPruductIdentifier);			
			PurchaseCancelled(currentProduct.productIdentifier,this.ID, Language.Get(AlertMessage.Instance.serviceError.label));
		}
		currentProduct = null;
	}
	
	private Hashtable GetInformationPurchaseByProductId()
	{
		var data = new Hashtable();
		data.Add("purchaseId",string.Empty);
		data.Add("pack",currentProduct.productIdentifier.ToString());
		data.Add("itemName",currentProduct.title);
		data.Add("price",currentProduct.price);
		return data;
	}
	
	private void ShowsErrorToPurchased(string productIdentifier)
	{
		if (PurchaseFailed != null) {
			PurchaseFailed(currentProduct.productIdentifier, this.ID, Language.Get(AlertMessage.Instance.serviceError.label));
		}
		currentProduct = null;
	}

	public override bool HasPaymentsServerToServer 
	{
		get
		{
			return false;
		}
	}
	
	protected override void OnPurchaseSuccedded()
	{
		if(PurchaseSuccedded != null)
		{
			Hashtable data = new Hashtable();
			data.Add("pack", currentProductInProcessToPurchase.ToString());
			PurchaseSuccedded(currentProductInProcessToPurchase, 1, this.ID, data);
			// Going back to ProductCount lets CallPurchaseProduct start the next silver exchange.
			currentProductInProcessToPurchase = IAPProductID.ProductCount;
		}
	}
	
	protected override void OnPurchaseFailt(IAPProductID productId, IAPPlatformID id, string error)
	{
		if(PurchaseFailed != null)
		{
			// Every failure sent here is reported as ERROR_NO_ENOUGH_GOLDCOIN, whatever error text
			// was passed in.
			PurchaseFailed(productId, id, ERROR_NO_ENOUGH_GOLDCOIN);
		}
	}
}
