using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Contains the information from a buy energy transaction.
/// </summary>
[Serializable]
public class BuyEnergyResult : BaseContainer
{
    #region Private Constants
    /// <summary>
    /// The key for the energy hashtable parameter.
    /// </summary>
    private const string ENERGY_HASHTABLE_KEY = "energy";

    /// <summary>
    /// The key for the currency hashtable parameter.
    /// </summary>
    private const string CURRENCY_HASHTABLE_KEY = "currency";
    #endregion
    
    #region Public Fields
    /// <summary>
    /// The updated energy information resulting from the transaction.
    /// </summary>
    public EnergyInfo energyInfo = new EnergyInfo();

    /// <summary>
    /// The updated currency information of the user.
    /// </summary>
    public CurrencyInfo currencyInfo = new CurrencyInfo();
    #endregion

    #region Public Ctors
    /// <summary>
    /// Initializes a new instance of the BuyEnergyResult class.
    /// </summary>
    public BuyEnergyResult()
        : base()
    {
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// A missing "energy" or "currency" entry loads from an empty table. A present value that is
    /// not a Hashtable throws on the cast.
    /// </summary>
    public override void LoadFromHashtable(Hashtable table)
    {
        energyInfo.LoadFromHashtable((Hashtable)Helpers.ReturnHashtableValue(table, ENERGY_HASHTABLE_KEY, new Hashtable()));
        currencyInfo.LoadFromHashtable((Hashtable)Helpers.ReturnHashtableValue(table, CURRENCY_HASHTABLE_KEY, new Hashtable()));
    }
    #endregion
}

/// <summary>
/// Service that buys an energy for a user.
/// </summary>
public class BuyEnergyService : ServiceBase
{
    #region Private Constant Fields
    /// <summary>
    /// The string service call.
    /// </summary>
    private const string SERVICE_CALL_STRING = "c=User&f=addEnergy&p=";
    #endregion

    #region Public Ctors
    /// <summary>
    /// Initializes a new instance of the BuyEnergyService class.
    /// </summary>
    public BuyEnergyService()
        : base()
    {
    }

    /// <summary>
    /// Initializes a new instance of the BuyEnergyService class.
    /// </summary>
    /// <param name="_debugMode">The debug mode.</param> 
    public BuyEnergyService(bool _debugMode)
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
    public void StartService(MonoBehaviour caller)
    {
        // No amount or cost is sent, only the user id.
        RequestOnlineService(caller, SERVICE_CALL_STRING, Helpers.UserIdTable);
    }

    protected override void ProcessWebServiceResults(System.Object results, string url)
    {
        info = new BuyEnergyResult();
        info.LoadFromHashtable((System.Collections.Hashtable)results);
    }

    protected override void SyncLocalDataWithWebServiceResults()
    {
        // In debug mode the purchase is sent, but local energy and currency stay as they were.
        if (!debugMode)
        {
            // Both energy and the spent currency come from the reply, and the currency amount
            // replaces the local balance.
            Energy.Instance.UpdateData((info as BuyEnergyResult).energyInfo);
            GlobalParams.Instance.SetCurrencyByType((info as BuyEnergyResult).currencyInfo.currencyType, (info as BuyEnergyResult).currencyInfo.amount);
        }
    }
    #endregion
}
