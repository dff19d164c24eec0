using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Connects SamsungManager to the game's purchase events. Unlike the other stores, it keeps its own
/// product list and the data of the last successful purchase.
/// </summary>
public class SamsungPlasmaPlatform : IIAPPlatform
{
	/// <summary>
	///  Se dispara al recibir la lista de productos desde la plataforma.
	/// </summary>
	public override event System.Action<IAPPlatformID> ProductListReceived;
	
	/// <summary>
	///  Se dispara al haber un error en la recepción de productos.
	/// </summary>
	public override event System.Action<IAPPlatformID, string> ProductListRequestFailed;
	
	/// <summary>
	///  Se dispara si la compra del producto es exitosa. 
	/// </summary>
	public override event System.Action<IAPProductID, int, IAPPlatformID, System.Collections.Hashtable> PurchaseSuccedded;
	
	/// <summary>
	///  Se dispara si se produce un error al comprar. 
	/// </summary>
	public override event System.Action<IAPProductID, IAPPlatformID, string> PurchaseFailed;
	
	/// <summary>
	///  Se dispara al cancelar una compra.
	/// </summary>
	public override event System.Action<IAPProductID, IAPPlatformID, string> PurchaseCancelled;

	private const string ERROR_LABEL_KEY = "POP_UP_SAMSUNG_ERROR";
	
	private List<IAPProduct> products = new List<IAPProduct>();
	/// <summary>
	/// Filled together with products. A product can be bought only when its id is a key here.
	/// </summary>
	private Dictionary<IAPProductID, string> itemIds = new Dictionary<IAPProductID, string>();
	/// <summary>
	/// Set only by a successful purchase whose item could be mapped to an IAPProductID.
	/// </summary>
	private SamsungPlasmaPurchaseInformation lastTransactionData;

	public SamsungPlasmaPlatform()
		   : base()
	{
		RegisterCallbacks();
	}

	/// <summary>
	/// Indica si el dispositivo permite hacer compras.
	/// </summary>
	public override bool CanMakePayments
	{
		get { return true; }
	}

	/// <summary>
	///  Devuelve la lista de objetos de producto recibidos desde la AppStore.
	/// </summary>
	public override List<IAPProduct> Products
	{
		get { return products; }
	}
	
	/// <summary>
	///  Identificador de la plataforma de compra.
	/// </summary>
	public override IAPPlatformID ID
	{
		get { return IAPPlatformID.SamsungApps; }
	}
	
	/// <summary>
	///  El nombre de la app store.
	/// </summary>
	public override string StoreName
	{
		get { return "Samsung Apps"; }
	}
	
	public override void RequestAllProductData()
	{
		// Both collections are emptied before the request, so Products stays empty until the list
		// arrives, and purchases are refused meanwhile.
		products.Clear();
		itemIds.Clear();
		if (SamsungManager.Instance.IsBillingSupported)
		{
			SamsungManager.Instance.GetItemProducts();
		}
		else
		{
			OnBillingNotSupported();
		}
	}
	
	public override void PurchaseProduct(IAPProductID id, int quantity)
	{
		// Unknown ids are only logged, and no failure event is raised.
		if (itemIds.ContainsKey(id))
		{
			// A quantity other than 1 is logged, but the purchase still goes ahead for one item.
			if (quantity != 1)
			{
				Debug.LogWarning("Samsung Plasma allows purchases of just 1 item at once. Requested: " + quantity);
			}
			SamsungManager.Instance.PurchaseProduct (id);
		}
		else
		{
			Debug.LogWarning("There is no itemId for product: " + IAPProductIDToString(id));
		}
	}

	public override void Dispose ()
	{
		products.Clear();
		itemIds.Clear();
		UnregisterCallbacks();
	}
	
	/// <summary>
	///  Este método devuelve un Hashtable con los datos de la última transacción o null en caso de no haber datos disponibles.
	/// </summary>
	public override Hashtable GetLastTransactionData()
	{
		// Relies on lastTransactionData from a previous successful purchase.
		Hashtable ret = new Hashtable();
		ret.Add("productIdentifier", lastTransactionData.itemId);
		ret.Add("param1", lastTransactionData.param1);
		ret.Add("param2", lastTransactionData.param2);
		ret.Add("param3", lastTransactionData.param3);
		ret.Add("purchaseId", lastTransactionData.purchaseId);
		ret.Add("verifyURL", lastTransactionData.verifyURL);
		ret.Add("paymentid", lastTransactionData.paymentId);
		
		foreach (IAPProduct p in products)
		{
			// Store item ids carry IAPManager's Prefix, so the match is Prefix plus the enum name.
			// Price fields are added only when a listed product matches.
			if (IAPManager.Instance.Prefix + p.productIdentifier.ToString() == lastTransactionData.itemId)
			{
				ret.Add ("price", p.price);
				ret.Add ("currencyCode", p.currencyCode);
				ret.Add ("countryCode", p.countryCode);
				break;
			}
		}
		return ret;
	}
	
	private void OnBillingNotSupported()
	{
		string error = Language.Get(ERROR_LABEL_KEY);
		
		if (ProductListRequestFailed != null)
		{
			ProductListRequestFailed(ID, error);
		}
	}

	private void RegisterCallbacks()
	{
		SamsungManager.Instance.OnPurchasedProductListReceivedEvent += OnProductListReceived;
		SamsungManager.Instance.OnPurchasedProductSucceded += OnPurchaseSuccedded;
		SamsungManager.Instance.OnPurchaseCancelled += OnPurchaseCancelled;
		SamsungManager.Instance.OnPurchaseFailed += OnPurchaseFailed;
		SamsungManager.Instance.OnPurchasedProductListFailedEvent += OnProductListRequestFailed;
	}

	private void UnregisterCallbacks()
	{
		SamsungManager.Instance.OnPurchasedProductListReceivedEvent -= OnProductListReceived;
		SamsungManager.Instance.OnPurchasedProductSucceded -= OnPurchaseSuccedded;
		SamsungManager.Instance.OnPurchaseCancelled -= OnPurchaseCancelled;
		SamsungManager.Instance.OnPurchaseFailed -= OnPurchaseFailed;
		SamsungManager.Instance.OnPurchasedProductListFailedEvent -= OnProductListRequestFailed;
	}

	private void OnProductListReceived(List<IAPProduct> plasmaProductList)
	{
		// Replaces the whole list. The earlier entries are dropped even if the new list is
		// shorter.
		products.Clear();
		itemIds.Clear();
		foreach (IAPProduct p in plasmaProductList)
		{
			IAPProductID id = p.productIdentifier;
			// Products with a null description, priceString or title are skipped, so they cannot
			// be bought.
			if (p.description != null && p.priceString != null && p.title != null)
			{
				// The currency is chosen by substring of the enum name. Names with neither
				// substring get None.
				if (id.ToString().Contains("GoldPack"))
				{
					p.type = CurrencyType.GoldCoins;
				}
				else if (id.ToString().Contains("SilverPack"))
				{
					p.type = CurrencyType.SilverCoins;
				}else
				{
					p.type = CurrencyType.None;
				}
				products.Add(p);
				// Dictionary.Add throws ArgumentException if the store reports the same product
				// twice.
				itemIds.Add(id, p.productIdentifier.ToString());
			}
			else
			{
				Debug.LogWarning ("IAP product ignored because it contains null data: " + id);
			}
		}
		
		// Sorted by enum value, so display order follows the enum, not the store.
		products.Sort((IAPProduct p1, IAPProduct p2) => {
			return p1.productIdentifier.CompareTo(p2.productIdentifier);
		});

		if (ProductListReceived != null)
		{
			ProductListReceived (ID);
		}
	}
	
	private void OnProductListRequestFailed(string error)
	{
		if (ProductListRequestFailed != null)
		{
			// The store's error text is dropped, and listeners always get an empty string.
			ProductListRequestFailed(ID, string.Empty);
		}
	}
	
	private void OnPurchaseCancelled(string error)
	{
		if (PurchaseCancelled != null)
		{
			// The product comes from GetMoreCoins' current selection, not from the store callback.
			PurchaseCancelled (GetMoreCoins.Instance.CurrentProduct.productIdentifier, ID, error);
		}
	}
	
	private void OnPurchaseFailed(string error)
	{
		if (PurchaseFailed != null)
		{
			PurchaseFailed (GetMoreCoins.Instance.CurrentProduct.productIdentifier, ID, error);
		}
	}
	
	private void OnPurchaseSuccedded(SamsungPlasmaPurchaseInformation data)
	{
		if (PurchaseSuccedded != null)
		{
			IAPProductID id;
			// The product is identified by itemReserved1. An unknown name logs a warning and
			// raises no event at all.
			if (StringToIAPProductID(data.itemReserved1, out id))
			{
				// Stored only when a handler is attached, because this sits inside the null check.
				lastTransactionData = data;
								
				Hashtable purchaseInfo = new Hashtable();
				purchaseInfo.Add ("param1", data.param1);
				purchaseInfo.Add ("param2", data.param2);
				purchaseInfo.Add ("param3", data.param3);
				purchaseInfo.Add ("purchaseId", data.purchaseId);
				purchaseInfo.Add ("verifyURL", data.verifyURL);
				purchaseInfo.Add ("pack", id.ToString());
				purchaseInfo.Add ("itemName", data.itemName);
				// The price is rounded up to a whole number, or 0 if the product is no longer
				// listed.
				purchaseInfo.Add ("price", GetPriceByProductId(id));
				
				PurchaseSuccedded (id, 1, ID, purchaseInfo);
			}
			else
			{
				Debug.LogWarning("An unrecognized IAP product was reported by Plasma. Identifier="+data.itemId+", Name="+data.itemReserved1);
			}
		}
	}

	private int GetPriceByProductId(IAPProductID productId)
	{
		foreach (IAPProduct iapProduct in products) 
		{
			if (iapProduct.productIdentifier == productId)
			{
				float arrondi;
				arrondi = float.Parse (iapProduct.price);
				// Math.Ceiling rounds up, so "4.99" gives 5 and "5" stays 5. float.Parse throws on
				// an empty or non-numeric price.
				return (int) Math.Ceiling (arrondi);
			}
		}
		return 0;
	}
	
	private bool StringToIAPProductID(string stringId, out IAPProductID id)
	{
		// Every occurrence of the prefix is removed, e.g. Prefix + "X" becomes "X".
		if (stringId.Contains(IAPManager.Instance.Prefix))
		{
			stringId = stringId.Replace(IAPManager.Instance.Prefix, string.Empty);
		}

		// Enum.IsDefined is case-sensitive, so the ignoreCase flag in Parse never widens what is
		// accepted.
		if (Enum.IsDefined(typeof(IAPProductID), stringId))
		{
			id = (IAPProductID)Enum.Parse(typeof(IAPProductID), stringId, true);
			return true;
		}
		
		// ProductCount is returned as the "no product" value when parsing fails.
		id = IAPProductID.ProductCount;
		return false;
	}
	
	private string IAPProductIDToString(IAPProductID id)
	{
		return id.ToString();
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
