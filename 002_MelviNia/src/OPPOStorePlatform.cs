using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Connects the OPPOPlatform callbacks to the game's purchase events. Only one purchase is tracked
/// at a time, in currentProduct.
/// </summary>
public class OPPOStorePlatform : IIAPPlatform
{
	private IAPProduct currentProduct;
	public OPPOStorePlatform()
		   : base()
	{
		// Subscribes to the platform singleton here. Dispose must run to unsubscribe; until it
		// does, the singleton keeps this instance reachable and its handlers keep firing.
		RegisterCallbacks();
	}

	/// <summary>
	///  Se dispara al cancelar una compra.
	/// </summary>
	public override event System.Action<IAPProductID, IAPPlatformID, string> PurchaseCancelled;
	
	/// <summary>
	///  Se dispara si se produce un error al comprar. 
	/// </summary>
	public override event System.Action<IAPProductID, IAPPlatformID, string> PurchaseFailed;
	
	/// <summary>
	///  Se dispara si la compra del producto es exitosa. 
	/// </summary>
	public override event System.Action<IAPProductID, int, IAPPlatformID, System.Collections.Hashtable> PurchaseSuccedded;

	/// <summary>
	/// Indica si el dispositivo permite hacer compras.
	/// </summary>
	public override bool CanMakePayments
	{
		get { return true; }
	}
								
	/// <summary>
	///  Identificador de la plataforma de compra.
	/// </summary>
	public override IAPPlatformID ID
	{
		get { return IAPPlatformID.OPPO; }
	}

	/// <summary>
	///  Devuelve la lista de objetos de producto recibidos desde la AppStore.
	/// </summary>
	public override List<IAPProduct> Products
	{
		get { return hw; }
	}
		
	/// <summary>
	///  El nombre de la app store.
	/// </summary>
	public override string StoreName
	{
		get { return "可可"; }
	}
	
	/// <summary>
	///  Este método devuelve un Hashtable con los datos de la última transacción o null en caso de no haber datos disponibles.
	/// </summary>
	public override Hashtable GetLastTransactionData()
	{
		// Always returns an empty table, never null, so callers get no transaction fields from
		// this store.
		return new Hashtable ();
	}
	
	private void RegisterCallbacks()
	{
		// With no platform instance nothing is subscribed, and none of the purchase events below
		// is ever raised.
		if (OPPOPlatform.Instance == null)
			return;
		
		OPPOPlatform.Instance.purchaseFailed += ShowsErrorToPurchased;
		OPPOPlatform.Instance.purchaseSucceded += ReloadCurrencyInformation;
		OPPOPlatform.Instance.purchaseCancelled += purchaseCancelled;
	}
	
	private void UnregisterCallbacks()
	{
		if (OPPOPlatform.Instance == null)
			return;
		
		OPPOPlatform.Instance.purchaseFailed -= ShowsErrorToPurchased;
		OPPOPlatform.Instance.purchaseSucceded -= ReloadCurrencyInformation;
		OPPOPlatform.Instance.purchaseCancelled -= purchaseCancelled;
	}
	
	/// <summary>
	/// Inicia la compra del producto especificado.
	/// </summary>
	/// <param name="id">Identificador<.param>
	/// <param name="quantity">Cantidad</param>
	public override void PurchaseProduct(IAPProductID id, int quantity)
	{
		// The handlers below read currentProduct, which is set here and cleared after each
		// callback. A callback that arrives with no purchase started finds it null.
		currentProduct = GetIAppProductById(id);
		// The store product code is the enum name, an underscore and the server id: product P on
		// server 3 gives "P_3". The order id is the MD5 of the UTC file time joined by "|" to the
		// user id, so each attempt gets a new one. int.Parse throws if price is empty or has
		// decimals, as in "6.00".
		OPPOPlatform.Pay(id.ToString() + "_" + SelectServerPrecinct.currentServerID, currentProduct.title, MD5Wrapper.Md5Sum(System.DateTime.Now.ToFileTimeUtc().ToString () + "|" + OPPOPlatform.GetUserID()), 10, int.Parse(currentProduct.price));
	}

	public override void Dispose ()
	{
		UnregisterCallbacks ();
	}

	/// <summary>
	/// The store's identifier is only logged. The event reports the product from currentProduct
	/// with the localized service-error text.
	/// </summary>
	void purchaseCancelled(string strIdentifier)
	{
		Debug.Log ("purchaseCancelled" + strIdentifier);
		if(PurchaseCancelled != null)
			PurchaseCancelled (currentProduct.productIdentifier, ID, Language.Get (AlertMessage.Instance.serviceError.label));
		currentProduct = null;
	}

	void ReloadCurrencyInformation(string strPruductIdentifier)
	{
		Debug.Log ("ReloadCurrencyInformation");
		if(PurchaseCancelled != null)
		{
			Hashtable ht = new Hashtable();
			ht.Add ("pack", strPruductIdentifier);
			PurchaseCancelled (currentProduct.productIdentifier, ID, Language.Get (AlertMessage.Instance.serviceError.label));
		}
		currentProduct = null;
	}
	
	private Hashtable GetInformationPurchaseByProductId ()
	{
		Hashtable ret = new Hashtable();
		ret.Add("purchaseId", string.Empty);
		ret.Add("pack", currentProduct.productIdentifier.ToString());
		ret.Add("itemName", currentProduct.title);
		ret.Add("price", currentProduct.price);
		
		return ret;
	}

	/// <summary>
	/// The failure text is always the localized service-error label, and the store's argument is
	/// ignored.
	/// </summary>
	private void ShowsErrorToPurchased (string productIdentifier)
	{
		if(PurchaseFailed != null)
			PurchaseFailed(currentProduct.productIdentifier, ID, Language.Get (AlertMessage.Instance.serviceError.label));
		currentProduct = null;
	}

	/// <summary>
	/// Si esta a true, luego de realizar la compra el servidor se conecta directamente a
	/// la tienda para corroborar la información de transacción.
	/// Si esta a false, el servidor espera recibir la información de la transacción desde el
	/// dispositivo con los datos obtenidos luego de llegar al evento PurchaseSucceded.
	/// 
	/// Por ejemplo, iOS posee esta funcionalidad siendo este valor true, Android y Galaxy Apps
	/// por el contrario no lo poseen y lo necesario es enviar los datos desde el dispositivo.
	/// </summary>
	public override bool HasPaymentsServerToServer 
	{
		get { return false; }
	}

	/// <summary>
	/// Reports the product in currentProductInProcessToPurchase with quantity 1 and only the "pack"
	/// key.
	/// </summary>
	protected override void OnPurchaseSuccedded ()
	{
		if (PurchaseSuccedded != null)
		{
			Hashtable ht = new Hashtable();
			ht.Add ("pack", currentProductInProcessToPurchase.ToString());
			PurchaseSuccedded (currentProductInProcessToPurchase, 1, ID, ht);
			// ProductCount marks that no purchase is in progress. The reset happens only when a
			// handler is attached.
			currentProductInProcessToPurchase = IAPProductID.ProductCount;
		}
	}
	
	/// <summary>
	/// The error argument is replaced by ERROR_NO_ENOUGH_GOLDCOIN, so listeners always get that
	/// code here.
	/// </summary>
	protected override void OnPurchaseFailt (IAPProductID productId, IAPPlatformID id, string error)
	{
		if (PurchaseFailed != null)
		{
			PurchaseFailed(productId, id, IIAPPlatform.ERROR_NO_ENOUGH_GOLDCOIN);
		}
	}
}
