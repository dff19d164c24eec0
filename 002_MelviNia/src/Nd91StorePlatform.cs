/*
 * Connects the shared IIAPPlatform purchase flow to Nd91PlatformManager. The constructor hooks the
 * manager's failed, succeeded and cancelled callbacks when its instance exists, and Dispose
 * unhooks them. PurchaseProduct looks up the product, keeps it in currentProduct and starts an
 * asynchronous purchase. Each callback reports against currentProduct through this class's events
 * and then clears it. Silver packs paid in gold are handled by the base class, which calls back
 * into OnPurchaseSuccedded or OnPurchaseFailt.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using GameData;

public class Nd91StorePlatform : IIAPPlatform
{
	/// <summary>
	/// Holds the product between PurchaseProduct and the manager's answer. Every callback sets it
	/// to null after using it.
	/// </summary>
	private IAPProduct currentProduct;
	
	public Nd91StorePlatform()
	{
		// Callbacks are hooked only during construction, so a manager created later never reports
		// to this object.
		RegisterCallbacks();
	}
	
	public override event System.Action<IAPProductID, IAPPlatformID, string> PurchaseCancelled;
	
	public override event System.Action<IAPProductID, IAPPlatformID, string> PurchaseFailed;
	
	/// <summary>
	/// Overriding gives this class its own event that only it can raise, so the base class signals
	/// success through OnPurchaseSuccedded.
	/// </summary>
	public override event System.Action<IAPProductID, int, IAPPlatformID, System.Collections.Hashtable> PurchaseSuccedded;
	
	public override bool CanMakePayments {
		get {
			return true;			
		}
	}
	
	public override IAPPlatformID ID {
		get {
			return IAPPlatformID.Nd91;
		}
	}
	
	public override List<IAPProduct> Products {
		get {			
			return hw;
		}
	}
	
	public override string StoreName {
		get {
			return "Nd91 Store";
		}
	}
	
	public override Hashtable GetLastTransactionData()
	{
		return new Hashtable();
	}
	
	private void RegisterCallbacks()
	{
		// If Nd91PlatformManager.Instance is null at this point, no handlers are attached.
		if (Nd91PlatformManager.Instance != null) {
			Nd91PlatformManager.Instance.purchaseFailed += ShowsErrorToPurchased;
			Nd91PlatformManager.Instance.purchaseSucceded += ReloadCurrencyInformation;
			Nd91PlatformManager.Instance.purchaseCancelled += purchaseCancelled;		
		}
	}
	
	private void UnregisterCallbacks()
	{
		if (Nd91PlatformManager.Instance != null) {
			Nd91PlatformManager.Instance.purchaseFailed -= ShowsErrorToPurchased;
			Nd91PlatformManager.Instance.purchaseSucceded -= ReloadCurrencyInformation;
			Nd91PlatformManager.Instance.purchaseCancelled -= purchaseCancelled;
		}
	}
	
	public override void PurchaseProduct(IAPProductID id, int quantity)
	{	
		// Checks Products, then GoldCoinProducts. An unknown id leaves currentProduct null and the
		// next line throws.
		currentProduct = GetIAppProductById(id);
		// Sends an MD5 of the UTC file time and user id joined by "|", a value new on each call.
		// It also sends the id name plus "_" and the server id, the title and description, the
		// price parsed as an integer, and a count of 1.
		Nd91PlatformManager.Instance.PurchaseProductAsyn(MD5Wrapper.Md5Sum(System.DateTime.Now.ToFileTimeUtc().ToString() + "|" + Nd91PlatformManager.Instance.GetUserID()),id.ToString() + "_" + SelectServerPrecinct.currentServerID,currentProduct.title,currentProduct.description,int.Parse(currentProduct.price),1);
	}
	
	
	public override void Dispose()
	{
		UnregisterCallbacks();
	}
	
	private void purchaseCancelled(string strIdentifier)
	{
		Debug.Log("purchaseCancelled"+strIdentifier);
		if (PurchaseCancelled != null) {
			// Needs currentProduct from an earlier PurchaseProduct. The line after this block
			// clears it.
			PurchaseCancelled(currentProduct.productIdentifier,this.ID, Language.Get(AlertMessage.Instance.serviceError.label));
		}
		currentProduct = null;
	}
	
	private void ReloadCurrencyInformation(string strPruductIdentifier)
	{
		Debug.Log("ReloadCurrencyInformation");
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
			// Frees the base class for the next silver exchange.
			currentProductInProcessToPurchase = IAPProductID.ProductCount;
		}
	}
	
	protected override void OnPurchaseFailt(IAPProductID productId, IAPPlatformID id, string error)
	{
		if(PurchaseFailed != null)
		{
			// Reports ERROR_NO_ENOUGH_GOLDCOIN for every failure, ignoring the error text passed
			// in.
			PurchaseFailed(productId, id, ERROR_NO_ENOUGH_GOLDCOIN);
		}
	}
}
