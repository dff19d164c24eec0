/*
 * Connects the shared IIAPPlatform purchase flow to the MIPlatform SDK singleton. The constructor
 * attaches handlers to the SDK's failed, succeeded and cancelled callbacks, and Dispose detaches
 * them. PurchaseProduct records the product in currentProduct and starts the SDK payment. The
 * SDK's answer raises this class's matching event and clears currentProduct. Gold-for-silver
 * exchanges are run by the base class and reported back through OnPurchaseSuccedded and
 * OnPurchaseFailt.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using GameData;

public class MIStorePlatform : IIAPPlatform
{
	/// <summary>
	/// Product of the payment awaiting an SDK answer. It is null before the first purchase and
	/// after each answer.
	/// </summary>
	private IAPProduct currentProduct;
	
	public MIStorePlatform()
	{
		// Handlers are attached only here, so MIPlatform.Instance must already exist when this
		// platform is constructed.
		RegisterCallbacks();
	}
	
	public override event System.Action<IAPProductID, IAPPlatformID, string> PurchaseCancelled;
	
	public override event System.Action<IAPProductID, IAPPlatformID, string> PurchaseFailed;
	
	/// <summary>
	/// Raised only from this class; the base class reaches it through OnPurchaseSuccedded.
	/// </summary>
	public override event System.Action<IAPProductID, int, IAPPlatformID, System.Collections.Hashtable> PurchaseSuccedded;
	
	public override bool CanMakePayments {
		get {
			return true;			
		}
	}
	
	public override IAPPlatformID ID {
		get {
			return IAPPlatformID.MI;
		}
	}
	
	public override List<IAPProduct> Products {
		get {			
			return hw;
		}
	}
	
	public override string StoreName {
		get {
			return "Mi Store";
		}
	}
	
	public override Hashtable GetLastTransactionData()
	{
		return new Hashtable();
	}
	
	private void RegisterCallbacks()
	{
		if (MIPlatform.Instance == null) {
			return;
		}
		MIPlatform.Instance.purchaseFailed += ShowsErrorToPurchased;
		MIPlatform.Instance.purchaseSucceded += ReloadCurrencyInformation;
		MIPlatform.Instance.purchaseCancelled += purchaseCancelled;		
	}
	
	private void UnregisterCallbacks()
	{
		if (MIPlatform.Instance == null) {
			return;
		}
		MIPlatform.Instance.purchaseFailed -= ShowsErrorToPurchased;
		MIPlatform.Instance.purchaseSucceded -= ReloadCurrencyInformation;
		MIPlatform.Instance.purchaseCancelled -= purchaseCancelled;
	}
	
	public override void PurchaseProduct(IAPProductID id, int quantity)
	{	
		// Returns null when the id is in neither Products nor GoldCoinProducts, and the next line
		// then throws.
		currentProduct = GetIAppProductById(id);
		// The order value is an MD5 of the UTC file time and user id joined by "|", which changes
		// on every call. The id is sent as its name plus "_" and the server id. Convert.ToInt32
		// turns a null price into 0 but throws on non-integer text.
		MIPlatform.Pay (MD5Wrapper.Md5Sum(System.DateTime.Now.ToFileTimeUtc().ToString() + "|" + MIPlatform.Instance.GetUserID()),id.ToString() + "_" + SelectServerPrecinct.currentServerID,System.Convert.ToInt32(currentProduct.price));
		
	}
	
	
	public override void Dispose()
	{
		UnregisterCallbacks();
	}
	
	private void purchaseCancelled(string strIdentifier)
	{
		Debug.Log("purchaseCancelled"+strIdentifier);
		if (PurchaseCancelled != null) {
			// Reads currentProduct before it is cleared, so this needs a PurchaseProduct call
			// beforehand.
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
			// Going back to ProductCount lets the next silver exchange start.
			currentProductInProcessToPurchase = IAPProductID.ProductCount;
		}
	}
	
	protected override void OnPurchaseFailt(IAPProductID productId, IAPPlatformID id, string error)
	{
		if(PurchaseFailed != null)
		{
			// The error argument is not forwarded; listeners always get ERROR_NO_ENOUGH_GOLDCOIN.
			PurchaseFailed(productId, id, ERROR_NO_ENOUGH_GOLDCOIN);
		}
	}
}
