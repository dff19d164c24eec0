/*
 * Upgrades a bot on the server through the Bot upgradeBot call and keeps the returned bot in
 * botUpgraded. StartService sends the bot id, talvaniaId and cost, nested under "info".
 * ProcessWebServiceResults builds the bot with BotsContainerInformation.CreateBotInfo and then
 * overwrites its level from the reply.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public abstract class IUpgradeBotService : ServiceBase
{
    public BotBasicInfo botUpgraded;

	public static IUpgradeBotService CreateService()
	{
        IUpgradeBotService _upgradeService = new UpgradeBotService();
        return _upgradeService;
	}

	public abstract void StartService(MonoBehaviour caller, int cost, int botId, string talvaniaId);
}

public class UpgradeBotService : IUpgradeBotService
{
    private const string SERVICE_CALL_STRING = "c=Bot&f=upgradeBot&p=";

    public override void StartService(MonoBehaviour caller, int cost, int botId, string talvaniaId)
    {
        Hashtable table = new Hashtable();
        table["botid"] = botId;
        table["brainzid"] = talvaniaId;
        table["cost"] = cost;

        Hashtable serviceTable = new Hashtable();
        serviceTable["info"] = table;

        RequestOnlineService(caller, SERVICE_CALL_STRING, serviceTable);
    }

    protected override void ProcessWebServiceResults(System.Object results, string url)
    {
        this.info = new BotsContainerInformation();

        Hashtable botHashtable = results as Hashtable;
        botUpgraded = (info as BotsContainerInformation).CreateBotInfo(botHashtable);

        // LevelNum is read as a string, not a double, and then parsed, with "1" as the default. A
        // non-numeric string makes Int32.Parse throw FormatException, and a non-string value fails
        // the cast.
        String levelBot = (String)Helpers.ReturnHashtableValue(botHashtable, "LevelNum", "1");
        botUpgraded.numLevel = Int32.Parse(levelBot);
    }
}
