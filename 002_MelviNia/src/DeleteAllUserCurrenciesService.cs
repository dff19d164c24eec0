/*
 * Calls the Dev DeleteAllUserCurrencies service for the current user and, during sync, sets the
 * local gold and silver coin balances to zero.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Delete all the user currencies
/// </summary>
public class DeleteAllUserCurrenciesService : ServiceBase
{
    private const string SERVICE_CALL_STRING = "c=Dev&f=DeleteAllUserCurrencies&p=";

    public DeleteAllUserCurrenciesService()
        : base()
    {
    }

    public DeleteAllUserCurrenciesService(bool _debugMode)
        : base()
    {
        debugMode = _debugMode;
    }

    public void StartService(MonoBehaviour caller)
    {
        Hashtable serviceTable = Helpers.UserIdTable;
        RequestOnlineService(caller, SERVICE_CALL_STRING, serviceTable);
    }

    /// <summary>
    /// The zeroes are written directly rather than read from the reply, and only GoldCoins and
    /// SilverCoins are reset.
    /// </summary>
    protected override void SyncLocalDataWithWebServiceResults()
    {
		GlobalParams.Instance.SetCurrencyByType(CurrencyType.GoldCoins, 0);
		GlobalParams.Instance.SetCurrencyByType(CurrencyType.SilverCoins, 0);
    }
}
