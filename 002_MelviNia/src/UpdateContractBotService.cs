using System;
using System.Collections;
using UnityEngine;

[Serializable]
public abstract class IUpdateContractBot : ServiceBase
{
    /// <summary>
    /// Creates the service.
    /// </summary>
    /// <returns>A Updatecontract bot.</returns>
    public static IUpdateContractBot CreateService()
    {
        UpdateContractBot contractBot = new UpdateContractBot();
        return contractBot;
    }

    /// <summary>
    /// Starts the service.
    /// </summary>
    /// <param name="caller">The caller.</param>
    /// <param name="bot">The bot.</param>
    /// <param name="talvaniaId">The talvania id.</param>
    public abstract void StartService(MonoBehaviour caller, bool isActive, BotBasicInfo bot, string talvaniaId);
}

/// <summary>
/// Update contracbot
/// </summary>
public class UpdateContractBot : IUpdateContractBot
{
    #region Private Constant Fields

    /// <summary>
    /// The service call to make
    /// </summary>
    private const string SERVICE_CALL_STRING = "c=Bot&f=updateStateContractBot&p=";

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="UpdateContractBot"/> class.
    /// </summary>
    public UpdateContractBot()
    {
    }

    /// <summary>
    /// <see cref="IUpdateContractBot.StartService"/>
    /// </summary>
    /// <param name="caller">The caller.</param>
    /// <param name="bot">The bot to update the state</param>
    public override void StartService(MonoBehaviour caller, bool isActive, BotBasicInfo bot, string talvaniaId)
    {
        // This uses the same "info" shape as the other bot calls. The state is sent as 1 for
        // active and 0 for inactive, not as a boolean.
        Hashtable table = new Hashtable();
        table["botid"] = bot.ID;
        table["state"] = isActive ? 1 : 0;
        table["brainzid"] = talvaniaId;
        
        Hashtable serviceTable = new Hashtable();
        serviceTable["info"] = table;

        // This class overrides no result handling, so the reply is not parsed here.
        RequestOnlineService(caller, SERVICE_CALL_STRING, serviceTable);
    }
}
