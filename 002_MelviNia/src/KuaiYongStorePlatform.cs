/*
 * Connects the shared IIAPPlatform purchase flow to the KuaiYongPlatform SDK singleton. The
 * constructor subscribes to the SDK's failed, succeeded and cancelled callbacks, and Dispose
 * unsubscribes them. PurchaseProduct looks up the product, stores it in currentProduct and asks
 * the SDK to pay. Each SDK callback raises this class's own event for currentProduct and then
 * clears it. Silver packs bought with gold never reach the SDK; the base class finishes them
 * through OnPurchaseSuccedded and OnPurchaseFailt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameData;

public class KuaiYongStorePlatform : IIAPPlatform
{
	/// <summary>
	/// Set by PurchaseProduct and read, then set to null, by whichever SDK callback answers.
	/// </summary>
	private IAPProduct currentProduct;
	
	public KuaiYongStorePlatform()
	{
		// Callbacks are attached only here, so KuaiYongPlatform.Instance must exist before
		// IAPManager builds this platform.
		RegisterCallbacks();
	}
	
	public override event System.Action<IAPProductID, IAPPlatformID, string> PurchaseCancelled;
	
	public override event System.Action<IAPProductID, IAPPlatformID, string> PurchaseFailed;
	
	/// <summary>
	/// An overridden event can be invoked only from this class, which is why the base class calls
	/// OnPurchaseSuccedded and OnPurchaseFailt instead.
	/// </summary>
	public override event System.Action<IAPProductID, int, IAPPlatformID, System.Collections.Hashtable> PurchaseSuccedded;
	
	public override bool CanMakePayments {
		get {
			return true;			
		}
	}
	
	public override IAPPlatformID ID {
		get {
			return IAPPlatformID.KUAIYONG;
		}
	}
	
	public override List<IAPProduct> Products {
		get {			
			return hw;
		}
	}
	
	public override string StoreName {
		get {
			return "快用";
		}
	}
	
	public override Hashtable GetLastTransactionData()
	{
		return new Hashtable();
	}
	
	private void RegisterCallbacks()
	{
		if (KuaiYongPlatform.Instance == null) {
			return;
		}
		KuaiYongPlatform.Instance.purchaseFailed += ShowsErrorToPurchased;
		KuaiYongPlatform.Instance.purchaseSucceded += ReloadCurrencyInformation;
		KuaiYongPlatform.Instance.purchaseCancelled += purchaseCancelled;		
	}
	
	private void UnregisterCallbacks()
	{
		if (KuaiYongPlatform.Instance == null) {
			return;
		}
		KuaiYongPlatform.Instance.purchaseFailed -= ShowsErrorToPurchased;
		KuaiYongPlatform.Instance.purchaseSucceded -= ReloadCurrencyInformation;
		KuaiYongPlatform.Instance.purchaseCancelled -= purchaseCancelled;
	}
	
	public override void PurchaseProduct(IAPProductID id, int quantity)
	{	
		currentProduct = GetIAppProductById(id);
		// The first argument is an MD5 of the current UTC file time and the user id joined by "|",
		// so each call sends a different value. The second is the id name plus "_" and the server
		// id. The title is sent twice, the price must be an integer string, and the count sent is
		// always 1.
		KuaiYongPlatform.Pay(MD5Wrapper.Md5Sum(System.DateTime.Now.ToFileTimeUtc().ToString() + "|" + KuaiYongPlatform.Instance.GetUserID()),id.ToString() + "_" + SelectServerPrecinct.currentServerID,currentProduct.title,currentProduct.title,int.Parse(currentProduct.price),1);
	}
	
	
	public override void Dispose()
	{
		UnregisterCallbacks();
	}
	
	private void purchaseCancelled(string strIdentifier)
	{
		Debug.Log("purchaseCancelled"+strIdentifier);
		if (PurchaseCancelled != null) {
			// Uses the product stored by PurchaseProduct. A callback that arrives with no purchase
			// started finds currentProduct null.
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
			// Every failure is reported as ERROR_NO_ENOUGH_GOLDCOIN, whatever error text the
			// caller passed.
			PurchaseFailed(productId, id, ERROR_NO_ENOUGH_GOLDCOIN);
		}
	}
}
