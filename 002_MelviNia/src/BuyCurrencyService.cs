using System.Collections;

/// <summary>
/// Service to purchase goldcoins
/// </summary>
public class BuyCurrencyService : ServiceBase
{
    #region Private Constant Fields

    /// <summary>
    /// The string service call.
    /// </summary>
    private const string SERVICE_CALL_STRING = "c=User&f=addCurrency&p=";

    #endregion

    #region Public Ctors
    /// <summary>
    /// Initializes a new instance of the BuyCurrencyService class.
    /// </summary>
    public BuyCurrencyService()
        : base()
    {
    }

    /// <summary>
    /// Initializes a new instance of the BuyCurrencyService class.
    /// </summary>
    /// <param name="_debugMode">The debug mode.</param>     
    public BuyCurrencyService(bool _debugMode)
        : base()
    {
        debugMode = _debugMode;
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Starts the service.
    /// </summary>
    /// <param name="caller">The Monobehaviour that makes the request.</param>
    /// <param name="platformId">The In-App Purchase platform that made the purchase.</param>
    /// <param name="transactionData">The transaction data given back by the In-App Purchase integration for validation by the server.</param>
    public void StartService(
        UnityEngine.MonoBehaviour caller,
        IAPPlatformID platformId,	
        Hashtable transactionData)
    {
        Hashtable serviceTable = Helpers.UserIdTable;
        // The platform goes by enum name. transactionData is passed through unchanged for the
        // server to validate.
        serviceTable.Add("snid", platformId.ToString());
        serviceTable.Add("transactioninfo", transactionData);
        
		// Set before the request, so it applies to this purchase.
		internalErrorHandling = false;
        RequestOnlineService(caller, SERVICE_CALL_STRING, serviceTable);
        UnityLogger.LogS("try to give the purchase ==== " + platformId, MelviNia.Config.SupressedLogConfigKey.GameEconomy);
    }

    protected override void ProcessWebServiceResults(object results, string url)
    {
        info = new CurrencyInfo();
        info.LoadFromHashtable((Hashtable)results);
        UnityLogger.LogS("Try to update purchase ==== " + results, MelviNia.Config.SupressedLogConfigKey.GameEconomy);
    }

    protected override void SyncLocalDataWithWebServiceResults()
    {
        // The server's amount becomes the balance; it is not added to the current one. debugMode
        // is not checked.
        GlobalParams.Instance.SetCurrencyByType((info as CurrencyInfo).currencyType, (info as CurrencyInfo).amount);
        UnityLogger.LogS("Try to syncronize purchase ==== ", MelviNia.Config.SupressedLogConfigKey.GameEconomy);
    }
    #endregion
}
