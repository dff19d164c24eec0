/*
 * Shows the coin store pop-up. Load either opens an external store, or asks the platform for its
 * product list and builds a scroll list when the list arrives: campaign rows first, then gold
 * rows, then silver rows. A row tap sets CurrentProduct, which blocks further taps until the flow
 * ends, and subscribes to the platform's purchase events. A gold purchase made without
 * server-to-server payments is then registered with BuyCurrencyService, which can be retried with
 * the stored transaction data. Failures and completion are reported through AlertMessage.
 */
using UnityEngine;
using MelviNia.Config;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class GetMoreCoins : PopUpMessage
{

    /// <summary>
    /// Set by the first instance to wake, but OnDestroy clears it whichever instance is destroyed.
    /// </summary>
    public static GetMoreCoins Instance {get; private set;}
    
    [SerializeField]
    private Transform goldTab;
    [SerializeField]
    private Transform silverTab;
    
    public UISSSButton silverCoinsButton;
    public UISSSButton goldCoinsButton;
    
    public SimpleSprite goldSelected;
    public SimpleSprite goldNormal;
    public SimpleSprite silverSelected;
    public SimpleSprite silverNormal;
    
    public UIScrollList list;
    public ItemGetMoreCoins itemGetMoreCoins;
    public ItemGetMoreCoinsCampaign itemGetMoreCoinsCampaign;
    
    public Vector2 silverSize;
    public Vector2 goldSize;
    
    /// <summary>
    /// Searched by productIdentifier for each product row; the first match's icon is used, and a
    /// product with no match keeps the prefab's icon.
    /// </summary>
    public List<CoinsIcons> coinIcons;
    
    /// <summary>
    /// Transaction data and platform ID kept from StartRegisterPurchase so RetryRegisterCoins can
    /// resend the same registration.
    /// </summary>
    private Hashtable transactionTable;
    private IAPPlatformID transactionPlatformID;
    private BuyCurrencyService registerCoinPurchase;
    private RegisterPurchaseService registerPurchaseService;

    // Context Data
    public CurrencyType activeCurrency = CurrencyType.GoldCoins;
    /// <summary>
    /// Non-null while a purchase is open; OnPurchase ignores taps until a completion popup, a
    /// cancel, a decline or a not-enough-gold button clears it.
    /// </summary>
    public IAPProduct CurrentProduct {get; private set;}
    /// <summary>
    /// The campaign row last tapped, refreshed when its redemption callback fires.
    /// </summary>
    public ItemGetMoreCoinsCampaign CurrentCampaign {get; private set;}

    public string purchasedTitleKey = "POP_UP_PURCHASE_COMPLETE_TITLE";
    public string purchasedLabelKey = "POP_UP_PURCHASED";
    /// <summary>
    /// Holds the number of gold rows after Initialize; ShowSilverCoinsList scrolls to the item
    /// after them.
    /// </summary>
    private int secondCoinIndex = -1;

    protected override void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        base.Awake();
    }

    private void Start()
    {
        // Tab buttons switch the highlighted tab and scroll the list to that currency's section.
        this.silverCoinsButton.OnPressDelegate = this.ShowSilverCoinsList;
        this.goldCoinsButton.OnPressDelegate = this.ShowGoldCoinsList;
        
        this.goldTab.localScale = Vector3.zero;
        this.silverTab.localScale = Vector3.zero;
    }

    private void OnDestroy()
    {   
        Instance = null;
        // Detaches the purchase handlers so platform events raised later no longer call into this
        // destroyed object.
        UnregisterCallbacks();
        CurrentProduct = null;
    }

    public override void Load()
    {
        // When offline, the failure handler is called directly with an empty error, so the alert
        // keeps its default text.
        if(GlobalParams.Instance.IsInternetConnectionAvailable)
        {
            // Server-to-server platforms show gold in their own store; silver, or any other
            // platform, uses the in-game list.
            if(HasPaymentsServerToServer && activeCurrency == CurrencyType.GoldCoins)
            {
                LoadExternalStore();
            }
            else
            {
                LoadProductsToGame();
            }
        }
        else
        {
            OnProductListRequestFailed(IAPPlatformID.None, string.Empty);
        }
    }   

    /// <summary>
    /// When true, a successful purchase skips BuyCurrencyService registration and goes straight to
    /// the completion popup.
    /// </summary>
    private bool HasPaymentsServerToServer
    {
        get
        {
            return IAPManager.Instance.IAPPlatform.HasPaymentsServerToServer;
        }
    }

    private void LoadExternalStore()
    {                
        // Relies on the platform object also implementing IExternalStore.
        IExternalStore ch = IAPManager.Instance.IAPPlatform as IExternalStore;
        ch.OpenStore();
    }

    private void LoadProductsToGame()
    {                
        // Restores Instance when it is null, for example after another instance's OnDestroy
        // cleared it.
        if (Instance == null)
        {
            Instance = this;
        }
        
        LoadingMessage.Instance.ShowMessage();
        
        // Handlers are attached before the request so a reply raised during RequestAllProductData
        // is still caught; whichever one fires removes both.
        IAPManager.Instance.IAPPlatform.ProductListReceived += this.OnProductListReceived;
        IAPManager.Instance.IAPPlatform.ProductListRequestFailed += this.OnProductListRequestFailed;
        IAPManager.Instance.IAPPlatform.RequestAllProductData();

        // On the ZQ platform, closing its interface also runs ResumeGame.
        if(IAPManager.Instance.IAPPlatform.ID == IAPPlatformID.ZQ)
        {
            ((ZQStorePlatform)IAPManager.Instance.IAPPlatform).InterfaceClosed += ResumeGame;
        }
    }

    private void OnProductListReceived(IAPPlatformID id)
    {
        IAPManager.Instance.IAPPlatform.ProductListReceived -= this.OnProductListReceived;
        IAPManager.Instance.IAPPlatform.ProductListRequestFailed -= this.OnProductListRequestFailed;

        if(IAPManager.Instance.IAPPlatform.ID == IAPPlatformID.ZQ)
        {
            ((ZQStorePlatform)IAPManager.Instance.IAPPlatform).InterfaceClosed -= ResumeGame;
        }

        // The list is built only once product data has arrived.
        this.Initialize();
    }

    private void ResumeGame()
    {
        CloseGetMoreCoins();
    }

    /// <summary>
    /// Unity calls this with false when the app resumes, which also unpauses a paused match.
    /// </summary>
    private void OnApplicationPause(bool isPause)
    {
        if(!isPause)
        {
            ResumeGame();
        }
    }

    /// <summary>
    /// Both list handlers are removed because only one of them fires per request.
    /// </summary>
    private void OnProductListRequestFailed(IAPPlatformID id, string error)
    {
        IAPManager.Instance.IAPPlatform.ProductListReceived -= this.OnProductListReceived;
        IAPManager.Instance.IAPPlatform.ProductListRequestFailed -= this.OnProductListRequestFailed;
        ShowErrorMessage(error);
    }

    private void ShowErrorMessage(string error)
    {
        LoadingMessage.Instance.HideMessage();
        // The close button's temporary delegate unpauses the match through CloseGetMoreCoins.
        AlertMessage.Instance.serviceError.buttonClose.TempPressDelegate = this.CloseGetMoreCoins;
        AlertMessage.Instance.Show(AlertMessage.Instance.serviceError);
        // An empty error keeps the serviceError message's own description.
        if(error != string.Empty){
            AlertMessage.Instance.labelDescription.Text = error;
        }
    }

    private void CloseGetMoreCoins()
    {
        // Closing only resumes a paused match simulation; with no MatchGameManager, nothing
        // changes beyond the log.
        bool isSimulationPausedForFreeRevive = MatchGameManager.Instance != null && MatchGameManager.Instance.IsSimulationPaused;

        if (isSimulationPausedForFreeRevive)
        {
            MatchGameManager.Instance.IsSimulationPaused = false;
        }
        
        UnityLogger.LogS("Close Get more coins ", SupressedLogConfigKey.GameEconomy);

    }

    // Scroll display functions

    // Coins

    private void ShowSilverCoinsList()
    {
        // The tab highlight works by sizing: one tab's selected sprite and the other tab's normal
        // sprite get their configured size, and the remaining two shrink to zero.
        this.goldNormal.SetSize(goldSize.x, goldSize.y);
        this.silverSelected.SetSize(silverSize.x, silverSize.y);
        this.goldSelected.SetSize(0, 0);
        this.silverNormal.SetSize(0, 0);
        // Example: with 3 gold rows, secondCoinIndex is 3 and the list scrolls to item 4.
        this.list.ScrollToItem(secondCoinIndex + 1, 0.5f);
    }

    private void ShowGoldCoinsList()
    {
        this.goldSelected.SetSize(goldSize.x, goldSize.y);
        this.silverNormal.SetSize(silverSize.x, silverSize.y);
        this.goldNormal.SetSize(0, 0);
        this.silverSelected.SetSize(0, 0);
        // Gold rows are added before silver, so the gold tab scrolls to item 1.
        this.list.ScrollToItem(1, 0.5f);
    }

    // IPopUpMessage
    
    public override void Initialize()
    {       
        this.IsVisible = true;     
        // Reset here and increased below by the number of gold rows added.
        this.secondCoinIndex = 0;
        // Clear the list for reuse
        this.list.ClearList(true);
        // Campaign rows go in first so they sit above every currency row.
        InitializeCampaignItems();
        List<IAPProduct> products = IAPManager.Instance.IAPPlatform.Products;

        if(activeCurrency == CurrencyType.GoldCoins)
        {
            products = IAPManager.Instance.IAPPlatform.Products;
        }

        // Sorts in place. Products of the same type are ordered by price ascending, for example
        // 0.99 before 4.99. Products of different types are ordered by descending CurrencyType.
        // Every price must parse as a float under the current culture, or float.Parse throws.
        products.Sort(delegate(IAPProduct p1, IAPProduct p2)
                      {
                          if (p1.type == p2.type)
                          {
                              return float.Parse(p1.price).CompareTo(float.Parse(p2.price));
                          }
                          return p2.type.CompareTo(p1.type);
                      });

        // Reference price per coin for each section: the product at index 0 for gold, and the
        // product at the gold row count for silver. GetPricePerCoin(int) returns 0 if that index
        // is past the end.
        var maxPricePerCoin = GetPricePerCoin(0);
        int itemsAdded = InitializeCurrencyProductItems(products, CurrencyType.GoldCoins, maxPricePerCoin);
        this.secondCoinIndex += itemsAdded;

        maxPricePerCoin = GetPricePerCoin(itemsAdded);
        InitializeCurrencyProductItems(products, CurrencyType.SilverCoins, maxPricePerCoin);

        // The list scrolls to the silver section only when silver is active and the platform has
        // no server-to-server payments.
        if (this.activeCurrency == CurrencyType.SilverCoins && !HasPaymentsServerToServer)
        {
            this.ShowSilverCoinsList();
        }
        
        LoadingMessage.Instance.HideMessage();
    }

    private int InitializeCurrencyProductItems(List<IAPProduct> productList, CurrencyType currencyType, double maxPricePerCoin)
    {
        int count = productList.Count;
        var itemsAdded = 0;

        for (int i = 0; i < count; i++)
        {
            IAPProduct prod = productList[i];

            // With gold active, silver products are skipped, so the silver pass adds no rows.
            if(activeCurrency == CurrencyType.GoldCoins && prod.type == CurrencyType.SilverCoins)
            {
                continue;
            }

            if (prod.type == currencyType)
            {
                itemsAdded++;
                ItemGetMoreCoins item = Instantiate(itemGetMoreCoins) as ItemGetMoreCoins;
                item.OnPurchaseItem = OnPurchase;
                // Setting Product runs the row's own Init, which fills its labels and discount
                // badge.
                item.Product = prod;

                foreach (var icon in coinIcons)
                {
                    if (icon.iD == prod.productIdentifier)
                    {
                        item.SetIcon(icon.icon);
                        break;
                    }
                }

                this.list.AddItem(item.GetComponent<UIListItemContainer>());
            }
        }

        // The count lets Initialize find where the silver section begins.
        return itemsAdded;
    }

    /// <summary>
    /// Adds a row at the top for each brand campaign whose tracker has loaded.
    /// </summary>
    private void InitializeCampaignItems()
    {
        if (CampaignManager.Instance == null || CampaignManager.Instance.campaigns == null)
        {
            return;
        }

        // The row keeps i, the index in the full campaigns list, so campaigns that are not loaded
        // still count towards it.
        for (int i = 0; i < CampaignManager.Instance.campaigns.Count; i++)
        {
            if (((Hashtable)CampaignManager.Instance.campaigns[i]).ContainsKey("loaded"))
            {
                ItemGetMoreCoinsCampaign item = Instantiate(itemGetMoreCoinsCampaign) as ItemGetMoreCoinsCampaign;
                item.OnCampaignItem = OnCampaign;
                item.CampaignIndex = i;
                this.list.AddItem(item.GetComponent<UIListItemContainer>());
            }
        }
    }

    /// <summary>
    /// A campaign row's tap opens the camera on that campaign; a redemption refreshes the row's
    /// cooldown and the balance.
    /// </summary>
    private void OnCampaign(int campaignIndex, ItemGetMoreCoinsCampaign item)
    {
        this.CurrentCampaign = item;
        // The scan callback is set before the camera is activated so the redemption reaches this
        // pop-up.
        CampaignManager.Instance.OnScanComplete = OnCampaignRedeemed;
        CampaignManager.Instance.ActivateAR(campaignIndex);
    }

    private void OnCampaignRedeemed(string receipt)
    {
        // Uses the row stored by OnCampaign.
        this.CurrentCampaign.UpdateCampaignData();
        new UpdateCurrencyService().StartService(this);
    }

    /// <summary>
    /// Divides the price by the coins parsed from the title. For example, price 4.99 with a title
    /// of 500 coins gives 0.00998. Returns -1 when the title has no number or the price does not
    /// parse.
    /// </summary>
    private double GetPricePerCoin(IAPProduct productData)
    {
        int coinsAmount = GetTheCoinsAmount(productData);
        double productPrice;

        if (coinsAmount >= 0 && double.TryParse(productData.price, out productPrice))
        {
            return productPrice / coinsAmount;
        }

        return -1;
    }

    private double GetPricePerCoin(int productIndex)
    {
        // Indexes the platform's product list directly; past the end it returns 0, which
        // GetDiscountPercentage treats as no discount.
        if (IAPManager.Instance.IAPPlatform.Products.Count > productIndex)
        {
            IAPProduct refProduct = IAPManager.Instance.IAPPlatform.Products[productIndex];
            return this.GetPricePerCoin(refProduct);
        }

        return 0;
    }


    /// <summary>
    /// Returns the first space-separated word of the title that parses as an integer with group
    /// separators. It tries the invariant culture and then es-CO, so a title of 1,000 Gold gives
    /// 1000. Returns -1 if no word parses.
    /// </summary>
    private int GetTheCoinsAmount(IAPProduct productData)
    {
        string[] words = productData.title.Split(' ');
        foreach (string w in words)
        {
            int n;
            if (int.TryParse(w, NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out n))
            {
                return n;
            }
            if (int.TryParse(w, NumberStyles.AllowThousands, new CultureInfo("es-CO"), out n))
            {
                return n;
            }
        }
        return -1;
    }

    /// <summary>
    /// Percent saved per coin against the reference price. Example: reference 0.02 and price 15 for
    /// 1000 coins gives 0.015 per coin; 1 - 0.75 = 0.25, returned as 25. The cast truncates, and a
    /// product dearer per coin than the reference gives a negative value.
    /// </summary>
    private int GetDiscountPercentage(IAPProduct productData, double maxPricePerCoin)
    {
        // A zero or negative reference, as GetPricePerCoin returns on failure, means no discount.
        if (maxPricePerCoin <= 0)
        {
            return 0;
        }

        double productPrice;

        if (double.TryParse(productData.price, out productPrice))
        {
            // $ per coin
            double coinsAmount = GetTheCoinsAmount(productData);

            if (coinsAmount <= 0)
            {
                return 0;
            }

            double pricePerCoin = productPrice / coinsAmount;
            // Take away percent
            pricePerCoin = 1 - (pricePerCoin / maxPricePerCoin);
            // To percent
            pricePerCoin = pricePerCoin * 100;

            return (int)pricePerCoin;
        }

        return 0;
    }

    private void RegisterPurchase()
    {
    }

    /// <summary>
    /// The loading message, product and handlers are all set before PurchaseProduct, because the
    /// platform answers through those handlers.
    /// </summary>
    private void OnPurchase(IAPProduct product)
    {
        if(this.CurrentProduct != null)
        {
            return;
        }

        LoadingMessage.Instance.ShowMessage();
        this.CurrentProduct = product;
        RegisterCallbacks();
        IAPManager.Instance.PurchaseProduct(this.CurrentProduct.productIdentifier);
    }

    /// <summary>
    /// Added once per purchase in OnPurchase and removed on success, cancel, decline or the
    /// not-enough-gold case.
    /// </summary>
    private void RegisterCallbacks () {

        IAPManager.Instance.IAPPlatform.PurchaseSuccedded += this.OnPurchaseSuccedded;
        IAPManager.Instance.IAPPlatform.PurchaseFailed += this.OnPurchaseFailed;
        IAPManager.Instance.IAPPlatform.PurchaseCancelled += this.OnPurchaseCancelled;

    }

    private void UnregisterCallbacks () {

        IAPManager.Instance.IAPPlatform.PurchaseSuccedded -= this.OnPurchaseSuccedded;
        IAPManager.Instance.IAPPlatform.PurchaseFailed -= this.OnPurchaseFailed;
        IAPManager.Instance.IAPPlatform.PurchaseCancelled -= this.OnPurchaseCancelled;

    }

    private void OnPurchaseSuccedded(IAPProductID id, int quantity, IAPPlatformID platId, Hashtable transactionData)
    {
        UnregisterCallbacks();
        LoadingMessage.Instance.HideMessage();

        // Server-to-server platforms and silver purchases need no registration here; only gold
        // bought through the client is sent to BuyCurrencyService.
        if(HasPaymentsServerToServer)
        {
            ShowPurchaseDonePopup(CurrentProduct.title);
        }
        else if(CurrentProduct.type == CurrencyType.SilverCoins)
        {
            ShowPurchaseDonePopup(CurrentProduct.title);
        }        
        else
        {
            StartRegisterPurchase(id, transactionData);
        }
    }

    private void StartRegisterPurchase(IAPProductID id, Hashtable transactionData)
    {
        string productId = id.ToString();

        // Prefixes the ID with IAPManager's prefix unless it already contains it.
        if (!productId.Contains(IAPManager.Instance.Prefix))
        {
            productId = IAPManager.Instance.Prefix + productId;
        }

        // Adds the pack key to the platform's own transaction hashtable, which is kept for
        // retries.
        this.transactionTable = transactionData;
        this.transactionTable["pack"] = productId;
        this.transactionPlatformID = IAPManager.Instance.IAPPlatform.ID;
        this.registerCoinPurchase = new BuyCurrencyService();
        this.registerCoinPurchase.SucceededEvent += this.OnRegisterCoinsSucceeded;
        this.registerCoinPurchase.FailedEvent += this.OnRegisterCoinsFailed;
        this.registerCoinPurchase.StartService(GlobalParams.Instance, this.transactionPlatformID, this.transactionTable);
        UnityLogger.LogS("On purchase succeded ==== " + id + "\ntry to register with " + registerCoinPurchase, SupressedLogConfigKey.GameEconomy);
    }

    private void OnPurchaseFailed(IAPProductID prodId, IAPPlatformID platId, string error)
    {
        LoadingMessage.Instance.HideMessage();

        // Insufficient gold leads to the notEnoughCash alert. Either button clears CurrentProduct,
        // and accept also selects top bar button 3.
        if("NO_ENOUGH_GOLDCOIN".Equals(error))
        {
            UnregisterCallbacks();
            AlertMessage.Instance.Show(AlertMessage.Instance.notEnoughCash);
            AlertMessage.Instance.notEnoughCash.buttonAccept.TempPressDelegate = delegate{
                MainMenuManager.Instance.topBar.SetSelectedButton(3);
                this.CurrentProduct = null;
            };
            AlertMessage.Instance.notEnoughCash.buttonClose.TempPressDelegate = delegate{
                this.CurrentProduct = null;
            };
        }
        else
        {
            // With server-to-server payments the retry button is hidden, leaving only decline.
            if(HasPaymentsServerToServer)
            {
                AlertMessage.Instance.IAPPurchaseCoinsFailed.buttonAccept.isVisible = false;
            }
            
            // Retry keeps the purchase handlers registered so the new attempt reports back here.
            AlertMessage.Instance.IAPPurchaseCoinsFailed.buttonAccept.TempPressDelegate = delegate {
                IAPManager.Instance.PurchaseProduct(this.CurrentProduct.productIdentifier);
            };
            
            AlertMessage.Instance.IAPPurchaseCoinsFailed.buttonDecline.TempPressDelegate = delegate {
                UnregisterCallbacks();
                this.CurrentProduct = null;
            };
            AlertMessage.Instance.Show(AlertMessage.Instance.IAPPurchaseCoinsFailed);
        }
        UnityLogger.LogS("On purchase succeded ==== " + prodId + " .---. " + error, SupressedLogConfigKey.GameEconomy);
    }

    /// <summary>
    /// Cancelling only clears the purchase state and shows no alert.
    /// </summary>
    private void OnPurchaseCancelled(IAPProductID prodId, IAPPlatformID platId, string error)
    {                
        LoadingMessage.Instance.HideMessage();
        UnregisterCallbacks();
        this.CurrentProduct = null;
    }

    private void OnRegisterCoinsSucceeded()
    {
        this.registerCoinPurchase.SucceededEvent -= this.OnRegisterCoinsSucceeded;
        this.registerCoinPurchase.FailedEvent -= this.OnRegisterCoinsFailed;

        // Purchase metrics are sent through both MetricHelpers overloads: once as a dictionary of
        // ID, price and currency code, and once as the same values passed as strings.
        Dictionary<string, object> options = new Dictionary<string, object>();
        options.Add("Product Id", CurrentProduct.productIdentifier.ToString());
        options.Add("Price", CurrentProduct.price);
        options.Add("Currency Code", CurrentProduct.currencyCode);

        MetricHelpers.TrackPurchasedSucceded(options);
        MetricHelpers.TrackPurchasedSucceded(CurrentProduct.price.ToString(), CurrentProduct.productIdentifier.ToString(), CurrentProduct.currencyCode);
        
        // When ReportDataToPrivetor is set, RegisterPurchase is called instead of showing the
        // popup.
        if(GlobalParams.Instance.ReportDataToPrivetor)
        {
            RegisterPurchase();
        }
        else
        {
            ShowPurchaseDonePopup(this.CurrentProduct.title);
        }
    }

    private void ShowPurchaseDonePopup(string productTitle)
    {
        MessageDescriptor desc = new MessageDescriptor(false, false, true);
        desc.title = this.purchasedTitleKey;
        desc.label = this.purchasedLabelKey;
        AlertMessage.Instance.Show(desc);
        // The @product placeholder in the localized label is replaced by two line breaks and the
        // product title.
        AlertMessage.Instance.ReplaceTextInMessage("@product", "\n\n" + productTitle);
        // Clearing CurrentProduct lets the next row tap start a purchase.
        this.CurrentProduct = null;
    }

    private void OnRegisterCoinsFailed(WebServiceErrorCodes code, string _error)
    {
        this.registerCoinPurchase.SucceededEvent -= this.OnRegisterCoinsSucceeded;
        this.registerCoinPurchase.FailedEvent -= this.OnRegisterCoinsFailed;
        
        AlertMessage.Instance.Show(AlertMessage.Instance.purchaseCoinsFailed);
        
        // Accept retries the registration; CurrentProduct stays set meanwhile, so new purchases
        // are blocked.
        AlertMessage.Instance.purchaseCoinsFailed.buttonAccept.TempPressDelegate = delegate {
            RetryRegisterCoins();
        };

        UnityLogger.LogS("On register coins failed ==== " + this.CurrentProduct.productIdentifier.ToString(), SupressedLogConfigKey.GameEconomy);
    }

    /// <summary>
    /// Both outcomes of registerPurchaseService end in the same completion popup.
    /// </summary>
    private void OnRegisterPurchaseSucceeded()
    {
        registerPurchaseService.SucceededEvent -= this.OnRegisterPurchaseSucceeded;
        registerPurchaseService.FailedEvent -= this.OnRegisterPurchaseFailed;

        this.ShowPurchaseDonePopup(this.CurrentProduct.title);
    }

    private void OnRegisterPurchaseFailed(WebServiceErrorCodes code, string error)
    {
        registerPurchaseService.SucceededEvent -= this.OnRegisterPurchaseSucceeded;
        registerPurchaseService.FailedEvent -= this.OnRegisterPurchaseFailed;

        this.ShowPurchaseDonePopup(this.CurrentProduct.title);
    }

    private void RetryRegisterCoins()
    {
        // A new service is created for each retry, reusing the stored transaction table and
        // platform ID.
        this.registerCoinPurchase = new BuyCurrencyService();
        this.registerCoinPurchase.SucceededEvent += this.OnRegisterCoinsSucceeded;
        this.registerCoinPurchase.FailedEvent += this.OnRegisterCoinsFailed;
        this.registerCoinPurchase.StartService(GlobalParams.Instance, this.transactionPlatformID, this.transactionTable);
    }
}
