/*
 * Sets a bot active or inactive on the server through the Bot updateStateBot call. CreateService
 * returns an UpdateStateBotService. Its StartService sends the bot id, a state of 1 or 0 and the
 * talvaniaId, all nested under "info".
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public abstract class IUpdateStateService : ServiceBase
{
    public static IUpdateStateService CreateService()
    {
        UpdateStateBotService _updateService = new UpdateStateBotService();
        return _updateService;
    }
    public abstract void StartService(MonoBehaviour caller, bool isActive, int botId, string talvaniaId);
}

public class UpdateStateBotService : IUpdateStateService
{
    private const string SERVICE_CALL_STRING = "c=Bot&f=updateStateBot&p=";

    public override void StartService(MonoBehaviour caller, bool isActive, int botId, string talvaniaId)
    {
        Hashtable table = new Hashtable();

        table["botid"] = botId;
        table["state"] = isActive ? 1 : 0;
        table["brainzid"] = talvaniaId;

        Hashtable serviceTable = new Hashtable();

        serviceTable["info"] = table;
        // Writes the full outgoing payload to the Unity log as JSON before the request is made.
        Debug.Log(MiniJSON.jsonEncode(serviceTable));
        RequestOnlineService(caller, SERVICE_CALL_STRING, serviceTable);
    }
}
