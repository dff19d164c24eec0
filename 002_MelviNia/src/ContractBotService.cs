/*
 * Contracts a bot through the Bot contractBot call and turns the server's reply into a
 * BotBasicInfo. Callers get a ContractBot from IContractBot.CreateService and call StartService
 * with the bot, the talvaniaId and the cost. Once ProcessWebServiceResults has run, the parsed bot
 * is held in currentBot and marked inactive.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public abstract class IContractBot : ServiceBase
{
    public BotBasicInfo currentBot;
	
	public static IContractBot CreateService()
	{
		ContractBot _contractBot = new ContractBot();
		return _contractBot;
	}
	
	public abstract void StartService(MonoBehaviour caller, BotBasicInfo bot, string talvaniaId, int contractCost);
}

public class ContractBot : IContractBot
{
	private const string SERVICE_CALL_STRING = "c=Bot&f=contractBot&p=";

    public ContractBot()
		: base()
	{
	}
	
	
	public override void StartService(MonoBehaviour caller, BotBasicInfo bot, string talvaniaId, int contractCost)
	{
		Hashtable table = new Hashtable();
        table["botid"] = bot.ID;
        table["level"] = bot.numLevel;
        table["brainzid"] = talvaniaId;
        table["cost"] = contractCost;
        
		// The bot fields are nested under "info", with talvaniaId sent as "brainzid".
		Hashtable serviceTable = new Hashtable();
		serviceTable["info"] = table;


		RequestOnlineService(caller, SERVICE_CALL_STRING, serviceTable);
	}
	
	protected override void ProcessWebServiceResults(System.Object results, string url)
	{
        this.info = new BotsContainerInformation();

        Hashtable botHashtable = results as Hashtable;
        // currentBot is replaced on every response, so one instance holds only the most recently
        // contracted bot.
        currentBot = (info as BotsContainerInformation).CreateBotInfo(botHashtable);

        // The bot is set to inactive here whatever state the reply carried.
        currentBot.IsActive = false;
    }
}
