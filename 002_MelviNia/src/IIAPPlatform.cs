/*
 * Base for every store integration. RequestAllProductData loads the pack list from the game server
 * into hw and raises ProductListReceived; it loads the silver list or the gold list, depending on
 * the active currency. CallPurchaseProduct sends gold packs to the subclass's real-money
 * PurchaseProduct. Silver packs are first checked against the player's gold and then exchanged
 * through GoldCoinsExchangeService, whose success or refusal ends in the subclass's
 * OnPurchaseSuccedded or OnPurchaseFailt. currentProductInProcessToPurchase allows only one
 * exchange at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class IIAPPlatform 
{
	public abstract bool CanMakePayments { get; }
	public abstract List<IAPProduct> Products {get;}
	public abstract IAPPlatformID ID { get; }
	public abstract string StoreName { get;}
	/// <summary>
	/// Error text passed to PurchaseFailed when the player's gold cannot cover a silver pack.
	/// </summary>
	public const string ERROR_NO_ENOUGH_GOLDCOIN = "NO_ENOUGH_GOLDCOIN";

	public virtual event System.Action<IAPPlatformID> ProductListReceived;
	public virtual event System.Action<IAPPlatformID, string> ProductListRequestFailed;
	public virtual event System.Action<IAPProductID, int, IAPPlatformID,System.Collections.Hashtable > PurchaseSuccedded;
	public virtual event System.Action<IAPProductID, IAPPlatformID, string> PurchaseFailed;
	public virtual event System.Action<IAPProductID, IAPPlatformID, string> PurchaseCancelled;
	
    protected GoldCoinsExchangeService goldCoinsExchange;
	protected SilverCoinsLoaderService  silverCoinsLoaderService;
	protected GoldCoinsLoaderService  goldCoinsLoaderService;
	
	public virtual List<IAPProduct> GoldCoinProducts
	{
		// Fallback list that GetIAppProductById searches when an id is not found in Products.
		get{ return EditorDebugParameters.Instance.coinPacks_cn1;}
	}
	
	/// <summary>
	/// ProductCount means no exchange is running; any other value blocks further silver requests
	/// until the server refuses the exchange or a subclass resets it.
	/// </summary>
	protected IAPProductID currentProductInProcessToPurchase = IAPProductID.ProductCount;
	/// <summary>
	/// Backing list that subclasses return from Products. Each successful load replaces it instead
	/// of adding to it.
	/// </summary>
	protected List<IAPProduct> hw = new List<IAPProduct>();
	
	public virtual void RequestAllProductData()
	{
		// Each call loads only one of the two lists, so Products holds either silver packs or gold
		// packs.
		if(GetMoreCoins.Instance.activeCurrency == CurrencyType.SilverCoins)
		{
			silverCoinsLoaderService = new SilverCoinsLoaderService();
			// Each handler unsubscribes itself when it fires, so one service object updates the
			// list at most once.
			silverCoinsLoaderService.SucceededEvent += NotifySilverCoinsLoaded;
			silverCoinsLoaderService.StartService(IAPManager.Instance);
		}
		else
		{
			goldCoinsLoaderService = new GoldCoinsLoaderService();
			goldCoinsLoaderService.SucceededEvent += NotifyGoldCoinsLoaded;
			goldCoinsLoaderService.StartService(IAPManager.Instance);
		}
	}
	
	public abstract void PurchaseProduct (IAPProductID id, int quantity);
	public virtual void CallPurchaseProduct (IAPProductID id, int quantity)
	{
		// Any id outside SilverPack1 to SilverPack6 counts as gold and is paid through the store.
		if(GetProductIdIsBuyType(id) == CurrencyType.GoldCoins)
		{
			PurchaseProduct (id, quantity);
		}
		else
		{
			// The gold check runs first. A request made while an exchange is running is then
			// dropped without raising any event.
			if(CanPurchase(id))
			{
				if (currentProductInProcessToPurchase != IAPProductID.ProductCount) {
					return;
				}
				StartPurchase (id, quantity);
			}
			else
			{
				OnPurchaseFailt(id, this.ID, ERROR_NO_ENOUGH_GOLDCOIN);
				currentProductInProcessToPurchase = IAPProductID.ProductCount;
			}
		}
	}
	
	protected CurrencyType GetProductIdIsBuyType(IAPProductID productId)
	{
		if(productId == IAPProductID.SilverPack1 ||
		   productId == IAPProductID.SilverPack2 ||
		   productId == IAPProductID.SilverPack3 ||
		   productId == IAPProductID.SilverPack4 ||
		   productId == IAPProductID.SilverPack5 ||
		   productId == IAPProductID.SilverPack6)
		{
			return CurrencyType.SilverCoins;
		}
		else
		{
			return CurrencyType.GoldCoins;
		}
	}
	
	protected bool CanPurchase(IAPProductID id)
	{
		foreach(var prod in Products)
		{
			if(prod.productIdentifier == id)
			{
				// Prices are integer strings: price "50" with 30 gold gives false. int.Parse
				// throws on a value such as "0.99".
				if(int.Parse(prod.price) <= GlobalParams.Instance.GoldCoins)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	private void StartPurchase(IAPProductID id, int quantity)
	{
		currentProductInProcessToPurchase = id;
		goldCoinsExchange = new GoldCoinsExchangeService();
		goldCoinsExchange.SucceededEvent += GaveSilverCoins;
		// With internal handling off, the service's failure goes to ExchangeRefused.
		goldCoinsExchange.internalErrorHandling = false;
		goldCoinsExchange.FailedEvent = ExchangeRefused;
		goldCoinsExchange.StartService(IAPManager.Instance, id, quantity, GetPriceByProductID(id));
	}

	/// <summary>
	/// A refused exchange frees the platform for the next one, takes the server's balances again and
	/// reports the failure, as not enough gold when the server says so.
	/// </summary>
	private void ExchangeRefused(WebServiceErrorCodes code, string error)
	{
		goldCoinsExchange.SucceededEvent -= GaveSilverCoins;
		// The id is copied before the reset so the failure is still reported against the refused
		// pack.
		IAPProductID id = currentProductInProcessToPurchase;
		currentProductInProcessToPurchase = IAPProductID.ProductCount;
		new UpdateCurrencyService().StartService(IAPManager.Instance);
		OnPurchaseFailt(id, ID, code == WebServiceErrorCodes.NotEnoughCurrency ? ERROR_NO_ENOUGH_GOLDCOIN : error);
	}
	
	private int GetPriceByProductID(IAPProductID id)
	{
		foreach(var prod in Products)
		{
			if(prod.productIdentifier == id) return int.Parse(prod.price);
		}
		// An id that is not in Products is priced at 1.
		return 1;
	}
	
	private void GaveSilverCoins()
	{
		goldCoinsExchange.SucceededEvent -= GaveSilverCoins;
		// The subclass raises PurchaseSuccedded, because only the class that declares an
		// overridden event can invoke it.
		OnPurchaseSuccedded();
	}
	
	private void NotifySilverCoinsLoaded()
	{
		silverCoinsLoaderService.SucceededEvent -= NotifySilverCoinsLoaded;
		PackInformation info  = silverCoinsLoaderService.Info as PackInformation;
		hw = info.products;
		if (ProductListReceived != null) {
			ProductListReceived(this.ID);
		}
	}
	
	private void NotifyGoldCoinsLoaded()
	{
		goldCoinsLoaderService.SucceededEvent -= NotifyGoldCoinsLoaded;
		PackInformation info  = goldCoinsLoaderService.Info as PackInformation;
		hw = info.products;
		if (ProductListReceived != null) {
			ProductListReceived(this.ID);
		}
	}
	
	/// <summary>
	/// Releases all managed and unmanaged resources.
	/// </summary>
	public abstract void Dispose();
	
	public abstract Hashtable GetLastTransactionData();
	public abstract bool HasPaymentsServerToServer
	{get;}
	
	protected abstract void OnPurchaseSuccedded();
	protected abstract void OnPurchaseFailt(IAPProductID productId, IAPPlatformID id, string error);
	
	protected IAPProduct GetIAppProductById(IAPProductID id)
	{
		// If Products is empty, the method returns null at once and does not search
		// GoldCoinProducts.
		if(Products.Count > 0)
		{
			IAPProduct iapProduct = null;
			foreach(IAPProduct product in Products)
			{
				if(product.productIdentifier == id)
				{
					iapProduct = product;
					break;
				}
			}
			
			if(iapProduct == null)
			{
				foreach(var prod in GoldCoinProducts)
				{
					if(prod.productIdentifier == id)
					{
						iapProduct = prod;
						break;
					}
				}
			}
			return iapProduct;
		}
		return null;
	}
}
