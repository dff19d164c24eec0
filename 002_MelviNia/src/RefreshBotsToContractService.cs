using System;
using System.Collections;
using UnityEngine;

[Serializable]
public abstract class IRefreshBotsToContract : ServiceBase
{
    /// <summary>
    /// Creates the service.
    /// </summary>
    /// <returns>A RefreshBotsToContract class</returns>
    public static IRefreshBotsToContract CreateService()
    {
        RefreshBotsToContract _refreshService = new RefreshBotsToContract();
        return _refreshService;
    }

    /// <summary>
    /// Starts the service.
    /// </summary>
    /// <param name="caller">The caller.</param>
    /// <param name="talvaniaId">The talvania id.</param>
    public abstract void StartService(MonoBehaviour caller, string talvaniaId);
}

/// <summary>
/// Implements the service to retrieve the bots to contract
/// </summary>
public class RefreshBotsToContract : IRefreshBotsToContract
{
    /// <summary>
    /// The name of the Web Service call.
    /// </summary>
    private const string SERVICE_CALL_STRING = "c=Bot&f=reloadListToContractBots&p=";

    /// <summary>
    /// Initializes a new instance of the <see cref="RefreshBotsToContract"/> class.
    /// </summary>
    public RefreshBotsToContract()
    {
    }

    /// <summary>
    /// Starts the service.
    /// </summary>
    /// <param name="caller">The caller.</param>
    /// <param name="talvaniaId">The talvania id.</param>
    public override void StartService(MonoBehaviour caller, string talvaniaId)
    {
        // Only the user's id is sent, as "brainzid" inside "info". This class keeps no result
        // field and parses no reply.
        Hashtable table = new Hashtable();
        table["brainzid"] = talvaniaId;

        Hashtable serviceTable = new Hashtable();
        serviceTable["info"] = table;

        RequestOnlineService(caller, SERVICE_CALL_STRING, serviceTable);
    }
}
