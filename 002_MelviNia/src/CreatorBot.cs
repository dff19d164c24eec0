/*
 * Keeps the serialized list of bot definitions, numbers them 1..n, and overwrites their fields
 * with data from the get-bots service once it succeeds. It builds the active roster by matching
 * team members against these bots. It also offers a cached set of six bots to contract, filling it
 * with a special bot not on the team where one exists and with random picks otherwise.
 * InsertBotsToDataBase sends every bot to the create service.
 */
using System;

using UnityEngine;
using System.Collections.Generic;
using MelviNia.GameSimulation;

public class CreatorBot:MonoBehaviour
{
    private ICreateBotService creatorBotService;
    private IGetBotsService getBotService;
    [UnityEngine.SerializeField]
    private List<BotBasicInfo> bots;
    public List<BotBasicInfo> Bots{
        get{return bots;}
    }
    public List<BotBasicInfo> ActiveBots
    {
        get{
            return GetActiveBots();
        }
    }

    public static CreatorBot Instance {
        get;
        private set;
    }
    
	[NonSerialized] public int maxNumberBotsInBox = 6;

    void Awake ()
    {
        // Only the first instance becomes Instance, but every instance still loads and numbers its
        // own bots.
        if (CreatorBot.Instance == null) {
            CreatorBot.Instance = this;
        }
        LoadBotsInformation();
		CreateBotsID();
		creatorBotService = ICreateBotService.CreateService();
    }

    public void UpdateBotLevel (BotBasicInfo newInfo)
    {
        // Copies level and stats into each team member whose string ID equals the bot's numeric ID
        // as text, so bot 3 matches "3".
        foreach( AvatarInformation item in MainMenuManager.Instance.TeamInfo.TeamMembers ){
            if (item.ID == newInfo.ID.ToString ())
            {
                item.Level.LevelID = newInfo.numLevel;
                item.stats = newInfo.stats;
            }
        }			
    }

    private void LoadBotsInformation ()
    {
        getBotService = IGetBotsService.CreateService();
		getBotService.SucceededEvent +=LoadBots;
		getBotService.FailedEvent +=CannotLoadBots;
		getBotService.StartService(this);
    }

	private void LoadBots ()
	{
		// Handlers are detached on both success and failure, so later service events no longer
		// reach this object.
		RemoveGetBotsServiceEvents ();
		UpdateBotsInfo ();
	}

	private void UpdateBotsInfo ()
	{
		for (int i = 0; i < bots.Count; i++) {
			// Only bots that carry the position-based ID from CreateBotsID are refreshed, and the
			// service data is matched by that same ID.
			if (bots [i].ID == (i + 1)) {
				UpdateCurrentInformation (i);
			}
		}
	}

	private void UpdateCurrentInformation (int index)
	{
		BotBasicInfo info = GetInfoByID (index + 1, getBotService.botsList);
		if (info != null) {
			bots [index].name = info.name;
			bots [index].specialty = info.specialty;
			bots [index].type = info.type;
			bots [index].basicInfo.playerData.Gender = info.basicInfo.playerData.Gender;
			bots [index].stats = info.stats;
			bots [index].numLevel = info.numLevel;
		}
	}

	public BotBasicInfo GetInfoByID (int id)
	{
		return GetInfoByID (id, Bots);
	}

	private BotBasicInfo GetInfoByID (int id, List<BotBasicInfo> listBots)
	{
		foreach (BotBasicInfo info in listBots) {
			if (info.ID == id) {
				return info;
			}
		}
		return null;
	}

	private void CannotLoadBots (WebServiceErrorCodes error, string message)
	{
		RemoveGetBotsServiceEvents ();
	}

	private void RemoveGetBotsServiceEvents ()
	{
		getBotService.SucceededEvent -= LoadBots;
		getBotService.FailedEvent -= CannotLoadBots;
	}
	
	public void InsertBotsToDataBase ()
	{
		foreach ( BotBasicInfo item in bots ) {
			creatorBotService.StartService(this, item);
		}
	}
	
	private void CreateBotsID ()
	{	
		for (int i = 0; i < bots.Count; i++) {
			bots [i].ID = (i + 1);
		}
	}

	public List<BotBasicInfo> GetActiveBots ()
	{
		List<BotBasicInfo> activeBots = new List<BotBasicInfo>();
		
		foreach( AvatarInformation item in MainMenuManager.Instance.TeamInfo.TeamMembers )
		{
			// The captain is skipped, so every other member's ID must parse as an int and name a
			// bot here. The returned objects are the ones in bots, so their level, active flag and
			// stats are overwritten in place.
			if( item.ID != MainMenuManager.Instance.Avatars.Captain.AvatarInfo.ID )
			{
				BotBasicInfo bot = GetInfoByID( int.Parse(item.ID) );
				bot.numLevel = GetBotLevelByAvatarInfo(item);
				bot.IsActive = item.isActive;
				bot.stats = item.stats;
				activeBots.Add(bot);
			}
			
		}
		return activeBots;
	}
	
	private int GetBotLevelByAvatarInfo ( AvatarInformation avatar )
	{
		return avatar.Level.LevelID;
	}
	
	List<BotBasicInfo> botsToContract;
	
	/// <summary>
	/// Each of the six slots first tries GetSpecialBot, which returns the first special bot not on
	/// the team without checking this list. Later slots find that same bot again and take random
	/// picks, so the list holds at most one special bot. The list is kept until RestartBotList runs
	/// or it is empty.
	/// </summary>
	public List<BotBasicInfo> GetRandomBots(){
		if ( botsToContract == null || botsToContract.Count == 0) {
			botsToContract = new List<BotBasicInfo>();
			
			for ( int i = 0; i < 6; i++ ) {
				BotBasicInfo special = GetSpecialBot();
				
				if(special == null || botsToContract.Contains(special)) {
					botsToContract.Add(GetRandomBot());
				} else {
					botsToContract.Add(special);
					
				}
					
			}
			
		}
		
		return botsToContract;
	}
	
	private int maxNumberBotsActive;

	private BotBasicInfo GetSpecialBot(){
		foreach( BotBasicInfo item in bots){
			if(item.isSpecialBot && !ActiveBots.Contains(item)){
				return item;
			}
		}
		return null;
		
	}
	
	public void RestartBotList() {
		botsToContract.Clear();
		botsToContract = null;
	}
	
	/// <summary>
	/// Keeps the list at the same length by dropping the contracted bot by ID and appending a fresh
	/// random pick.
	/// </summary>
	public void RemoveBotToContract ( BotBasicInfo botContracted){
		List<BotBasicInfo> tempList = new List<BotBasicInfo>();
		
		foreach ( BotBasicInfo item in botsToContract) {
			if (item.ID != botContracted.ID){
				tempList.Add(item);
			}
		}
		tempList.Add(GetRandomBot());
		botsToContract = tempList;
	}

	private BotBasicInfo GetRandomBot()
	{		
		// Draws again, recursively, until it gets a bot that is neither on offer nor on the active
		// team.
		int botIndex = UnityEngine.Random.Range(0, bots.Count);

		BotBasicInfo bot = bots[botIndex];
		
		if ( botsToContract.Contains(bot) || ActiveBots.Contains(bot))
			bot = GetRandomBot();	
			
		return bot;
	}
	
}
