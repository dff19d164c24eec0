/*
 * Turns an ArrayList of bot Hashtables into BotBasicInfo records and replaces botsList on every
 * load. CreateBotInfo reads the numeric ids as strings through int.Parse, then hands gender, stats
 * and level to the helper methods below.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BotsContainerInformation : BaseContainer
{	
	
	#region VARIABLES

	public List<BotBasicInfo> botsList = new List<BotBasicInfo>();
	
	#endregion
	
	
	#region BASE_CLASS_LOGIC
	public BotsContainerInformation() : base()
	{

	}
	
	public override void LoadFromArrayList(ArrayList list)
	{
		botsList = new List<BotBasicInfo>();
		foreach (Hashtable bot in list)
		{
			botsList.Add(CreateBotInfo(bot));
			
		}		
		
	}
	
	
	public static List<StatConfig> GetStats(Hashtable  bot)
	{
		return FindStats((ArrayList) Helpers.ReturnHashtableValue(bot, "stats", new ArrayList()));			
	}
	#endregion
	
	public BotBasicInfo CreateBotInfo(Hashtable bot)
	{
			BotBasicInfo botInfo = new BotBasicInfo();		
			// Ids arrive as strings, so int.Parse throws FormatException on non-numeric text; the
			// fallback "1" parses to 1.
			botInfo.ID = int.Parse((string) Helpers.ReturnHashtableValue(bot, "BotID", "1"));
			botInfo.name = (string) Helpers.ReturnHashtableValue(bot, "Name", string.Empty);
			botInfo.specialty = (BotSpecialty) (int.Parse((string) Helpers.ReturnHashtableValue(bot, "SpecialtyID", "1")));
			
			botInfo.type = (BotLevel) (int.Parse((string) Helpers.ReturnHashtableValue(bot, "BotTypeID", "1")));			
			botInfo.basicInfo = GetGender(bot);
			botInfo.stats = GetStats(bot);
			botInfo.numLevel = GetLevel(bot, botInfo);
			
			return botInfo;        
	}
	
	
	int GetLevel(Hashtable bot, BotBasicInfo info)
	{		 
		// The key is checked first, so the stored level (a boxed double, e.g. 7.0 gives 7) is read
		// only when present; otherwise the level is 1.
		if (bot.Contains("level"))
		{
			return (int) (double) Helpers.ReturnHashtableValue(bot, "level", 1);
		}		
		return 1;		
	}
	
	
		
	OpponentDataInformation GetGender(Hashtable bot)
	{
		OpponentDataInformation  basicInfo = new OpponentDataInformation();
		basicInfo.playerData = new OpponentInformation();
		int genderValue = int.Parse((string) Helpers.ReturnHashtableValue(bot, "GenderID", "1"));
		// Only GenderID 2 gives Female; any other number, including the fallback 1, gives Male.
		if (genderValue == 2)
		{
			basicInfo.playerData.Gender = GenderType.Female;
		}
		else
		{
			basicInfo.playerData.Gender = GenderType.Male;				
		}
		return basicInfo;
	}
	
	private static List<StatConfig> FindStats(ArrayList stats)
	{
		List<StatConfig>  ret = new List<StatConfig>() ;
		foreach (Hashtable st in stats)
		{
			// Each stat entry gives a numeric id (fallback -1) and a value (fallback 1). The id is
			// mapped to a skill type and the value becomes the stat level.
			int idStat = (int) (double) Helpers.ReturnHashtableValue(st, "id", -1d);
			int level = (int) (double) Helpers.ReturnHashtableValue(st, "value", 1d);
			StatConfig stat = new StatConfig();
			stat.level = level;
			stat.skillType = MelviNia.GameSimulation.TeamSkills.GetSkillTypeBySkillID(idStat);			
			ret.Add(stat);			
		}
		return ret;
	}
}
