using UnityEngine;
using System.Collections.Generic;
using System.Collections;
/// <summary>
/// Zigqee store platform.
/// </summary>
public class ZQStorePlatform : IIAPPlatform,IExternalStore
{
    /// <summary>
    /// Kept in a field so the service object stays referenced while its request is running. It is
    /// replaced on every reload.
    /// </summary>
    private UpdateCurrencyService updateUserDataService;
    /// <summary>
	/// Gets a value indicating whether this instance is open store.
	/// </summary>
	/// <value><c>true</c> if this instance is open store; otherwise, <c>false</c>.</value>
	public bool IsOpenStore{get;private set;}
	
	//========================================================================
	// Events
	
	/// <summary>
	/// Delegate for the PurchaseCancelled event.
	/// </summary>
	public override event System.Action<IAPProductID, IAPPlatformID, string> PurchaseCancelled;
	
	/// <summary>
	/// Delegate for the PurchaseFailed event.
	/// </summary>
	public override event System.Action<IAPProductID, IAPPlatformID, string> PurchaseFailed;
	
	/// <summary>
	/// Delegate for the PurchaseSuccededEvent
	/// </summary>
	public override event System.Action<IAPProductID, int, IAPPlatformID, Hashtable> PurchaseSuccedded;

	/// <summary>
	/// Raised when the ZQ store interface closes, after the currency refresh has been started.
	/// </summary>
	public event System.Action InterfaceClosed;
    
	//========================================================================
	// Properties
	
	/// <summary>
	/// Gets a value indicating whether this instance can make payments.
	/// </summary>
	/// <value><c>true</c> if this instance can make payments; otherwise, <c>false</c>.</value>
	public override bool CanMakePayments{get {return true;}}
	
	/// <summary>
	/// Gets a value indicating whether this instance has payments server to server.
	/// </summary>
	/// <value><c>true</c> if this instance has payments server to server; otherwise, <c>false</c>.</value>
	public override bool HasPaymentsServerToServer { get {return true;} }
	
	/// <summary>
	/// Gets the identifier.
	/// </summary>
	/// <value>The identifier.</value>
	public override IAPPlatformID ID { get {return IAPPlatformID.ZQ;} }
	
	/// <summary>
	/// Gets the products.
	/// </summary>
	/// <value>The products.</value>
	public override List<IAPProduct> Products { get {return hw;} }
	
	/// <summary>
	/// Gets the name of the store.
	/// </summary>
	/// <value>The name of the store.</value>
    public override string StoreName { get { return "ZQ Store"; } }
    
    /// <summary>
    /// Gets the last transaction data.
    /// </summary>
    /// <returns>The last transaction data.</returns>
    public override Hashtable GetLastTransactionData()
    {
        return new Hashtable();
    }
	
	//========================================================================
	//Constructor/destructor
	
	/// <summary>
	/// Initializes a new instance of the ZQStorePlatform class.
	/// </summary>
	public ZQStorePlatform()
	{
		// IsOpenStore stays true from OpenStore until the next currency reload.
		IsOpenStore = false;
	
		// Registration happens only if the ZQ singleton already exists. Dispose applies the same
		// check before unregistering.
		if(SoltatoPlatform.Instance != null)
			RegisterCallbacks();
	}
	
	//========================================================================
	//Implemented abstract methods
	
	/// <summary>
	/// Registers the callbacks.
	/// </summary>

	private void RegisterCallbacks()
	{
		// The refresh is wired to both success and interface close, so a purchase followed by
		// closing the store triggers two refreshes.
		SoltatoPlatform.Instance.purchaseSucceeded += ReloadCurrencyInformation;
		// Subscribed before InterfaceClosedNow, so the refresh request starts before
		// InterfaceClosed listeners run.
		SoltatoPlatform.Instance.zqInterfaceClosed += ReloadCurrencyInformation;
		SoltatoPlatform.Instance.zqInterfaceClosed += InterfaceClosedNow;
	}
	
	/// <summary>
	/// Unregisters the callbacks.
	/// </summary>
	private void UnregisterCallbacks()
	{
		SoltatoPlatform.Instance.purchaseSucceeded -= ReloadCurrencyInformation;
		SoltatoPlatform.Instance.zqInterfaceClosed -= ReloadCurrencyInformation;
		SoltatoPlatform.Instance.zqInterfaceClosed -= InterfaceClosedNow;
	}

	private void InterfaceClosedNow()
	{
		if(InterfaceClosed!= null)
			InterfaceClosed();
	}

	/// <summary>
	/// Reloads the currency information.
	/// </summary>
	private void ReloadCurrencyInformation()
	{
		IsOpenStore = false;
		
		// A new service is created on each call. The handler subscribed to the previous one stays
		// on that object.
		updateUserDataService = new UpdateCurrencyService();
		updateUserDataService.SucceededEvent +=UpdateUserCurrencyInformation;
		// IAPManager.Instance is the MonoBehaviour handed to the service as its caller.
		updateUserDataService.StartService(IAPManager.Instance);
	}


 
	/// <summary>
	/// Updates the user currency information.
	/// </summary>
	private void UpdateUserCurrencyInformation()
	{
      
		// Only logs. The balances themselves are written to GlobalParams by UpdateCurrencyService.
		Debug.Log("updateinfo Gold Coins: "+GlobalParams.Instance.GoldCoins + "\n" + "Silver Coins: "+GlobalParams.Instance.SilverCoins);
	}
	
	/// <summary>
	/// Opens the store.
	/// </summary>
	public void OpenStore()
	{
		IsOpenStore = true;
        string Uid = ChineseNetworksManager.UserID;
        // The ZQ user id and the current server id are passed, with an empty second argument.
        SoltatoPlatform.Soltato_pay(Uid, string.Empty, SelectServerPrecinct.currentServerID.ToString());
	}
	
	/// <summary>
	/// Calls the purchase product.
	/// Calls this platform's own PurchaseProduct so that the purchase is started only once.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="quantity">Quantity.</param>
	public override void CallPurchaseProduct(IAPProductID id, int quantity)
	{
		// Routes straight to this class's PurchaseProduct.
		PurchaseProduct(id, quantity);
	}
	
	/// <summary>
	/// Purchases the product.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="quantity">Quantity.</param>
	public override void PurchaseProduct(IAPProductID id, int quantity)
	{
		//si el IAPProductID esta dentro del rango de los que se tienen permisos 
		if( this.CanPurchase(id) )
		{	
			// A request made while another product is in progress is dropped, with no event
			// raised.
			if(this.currentProductInProcessToPurchase != IAPProductID.ProductCount)
				return;
			StartPurchase(id, quantity);
		}
		else //insuficientes fondos
		{
			if(this.PurchaseFailed != null)
			{
				//uso esto porque de bronce es 0 y esta por default para el error de fondos insuficientes
				PurchaseFailed(id, ID, ERROR_NO_ENOUGH_GOLDCOIN);
			}

			// Resets the in-progress marker so the next purchase is accepted.
			currentProductInProcessToPurchase = IAPProductID.ProductCount;
		}
	}
	
	/// <summary>
	/// Starts the purchase.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="quantity">Quantity.</param>
	private void StartPurchase(IAPProductID id, int quantity)
	{
		// Set before the exchange starts so GaveSilverCoins reports this product.
		currentProductInProcessToPurchase = id;
		goldCoinsExchange = new GoldCoinsExchangeService();

		goldCoinsExchange.SucceededEvent += GaveSilverCoins;
		goldCoinsExchange.internalErrorHandling = false;
		
		goldCoinsExchange.StartService(IAPManager.Instance, id, quantity, GetPriceByProductID(id));
	}

	/// <summary>
	/// Returns the integer price of the first matching product, or 1 if the id is not in products.
	/// Prices must be integer text.
	/// </summary>
	private int GetPriceByProductID(IAPProductID id)
	{
		foreach(IAPProduct product in this.hw)
		{
			if(product.productIdentifier == id)
			{
				return int.Parse(product.price);
			}
		}

        // Por defecto, devolvemos el precio de más bajo.
        return 1;
    }

	/// <summary>
	/// Gaves the silver coins.
	/// </summary>
	private void GaveSilverCoins()
	{
		// Detaching first means this handler runs once for this service object.
		goldCoinsExchange.SucceededEvent -= GaveSilverCoins;
		
		if (PurchaseSuccedded != null)
		{
			Hashtable h = new Hashtable();
			h.Add("pack", currentProductInProcessToPurchase.ToString());
			PurchaseSuccedded(currentProductInProcessToPurchase, 1, ID, h);
		 	// The in-progress marker is reset only when a listener exists. Without one, later
		 	// PurchaseProduct calls return early at the marker check.
		 	currentProductInProcessToPurchase = IAPProductID.ProductCount;
		 }
	}
	
	//========================================================================
	//methods
	
	/// <summary>
	/// Dispose this instance.
	/// </summary>
	public override void Dispose()
	{
		if(SoltatoPlatform.Instance != null)
		UnregisterCallbacks();
	}


	/// <summary>
	/// Raises the purchase succedded event.
	/// </summary>
	protected override void OnPurchaseSuccedded()
	{
		if (PurchaseSuccedded != null)
		{
			Hashtable h = new Hashtable();
			h.Add("pack", currentProductInProcessToPurchase.ToString());
			PurchaseSuccedded(currentProductInProcessToPurchase, 1, ID, h);
		 	currentProductInProcessToPurchase = IAPProductID.ProductCount;
		 }
	}
	
	/// <summary>
	/// Raises the purchase failt event.
	/// </summary>
	/// <param name="productId">Product identifier.</param>
	/// <param name="id">Identifier.</param>
	/// <param name="error">Error.</param>
	protected override void OnPurchaseFailt(IAPProductID productId, IAPPlatformID id, string error)
    {
		if (PurchaseFailed != null)
		{
			//uso esto porque de bronce es 0 y esta por default para el error de fondos insuficientes
			PurchaseFailed(productId, id, ERROR_NO_ENOUGH_GOLDCOIN);
		}
    }
}
