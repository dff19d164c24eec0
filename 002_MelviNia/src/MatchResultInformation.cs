/*
 * Turns a match-result response hashtable into nested containers.
 * MatchResultInformation.LoadFromHashtable reads the top-level values itself. It then hands
 * sub-tables to LevelUpResults, CurrencyReward, XpReward and ChallengeResults, and each of these
 * reads its own keys through Helpers.ReturnHashtableValue with a default for missing keys. Numbers
 * are read as boxed doubles and truncated to int. The optional sections (level up, rewards,
 * challenge results, unlocked products) are only built when their key is present. Otherwise the
 * matching fields keep their initial value: null, or an empty list for currencyRewards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This level up container class saves the level up data of a match result.
/// It also loads its information from the web server 
/// </summary>
[System.Serializable]
public class LevelUpResults : BaseContainer
{
	private const string NEW_LEVEL_HASHTABLE_KEY			 = "newlevel";
	private const string UNLOCKED_PRODUCT_COUNT_HASHTABLE_KEY = "unlockedproductcount";
	private const string UNLOCKED_SKILL_COUNT_HASHTABLE_KEY  = "unlockedskillcount";
	
	public int newLevel;
	public int unlockedProductCount	 = 0;
	public AssetBundleInfo unlockedProductPreview = new AssetBundleInfo();

    /// <summary>
    /// Load the level up data from a hashtable
    /// </summary>
    /// <param name="table">The hastable to load the level up data from</param>
    public override void LoadFromHashtable(Hashtable table)
    {
        // The value must be a boxed double, because unboxing a double straight to int throws
        // InvalidCastException. The outer cast truncates, so 3.9 becomes 3. A missing level reads
        // as 1, and a missing product count reads as 0.
        newLevel 				= (int) (double) Helpers.ReturnHashtableValue(table, NEW_LEVEL_HASHTABLE_KEY, 1d);
        unlockedProductCount 	= (int) (double) Helpers.ReturnHashtableValue(table, UNLOCKED_PRODUCT_COUNT_HASHTABLE_KEY, 0d);
    }
}

/// <summary>
/// Holds the currency rewards granted for one CurrencyRewardType.
/// </summary>
[System.Serializable]
public class CurrencyReward : BaseContainer
{
	public CurrencyRewardType type;
	public List<CurrencyInfo> rewards;
	
    public void LoadData(CurrencyRewardType _type, Hashtable table)
    {
    	type 	= _type;
    	rewards = new List<CurrencyInfo>();
    	
        // The table passed in holds every reward type keyed by name. This instance reads only the
        // entry whose key equals type.ToString(), so the key must match the enum member name
        // exactly. A missing entry gives an empty list.
        ArrayList rewardList = (ArrayList)Helpers.ReturnHashtableValue(table, type.ToString(), new ArrayList());
        // Every element must be a Hashtable, or the foreach cast throws.
        foreach (Hashtable hash in rewardList)
        {
            CurrencyInfo info = new CurrencyInfo();
            info.LoadFromHashtable(hash);

            rewards.Add(info);
        }
    }
}

[System.Serializable]
public class XpReward : BaseContainer
{
	public XpRewardType type;
	public List<int> rewards;

    public void LoadData(XpRewardType _type, Hashtable table)
    {
    	type 	= _type;
    	rewards = new List<int>();
    	
        ArrayList rewardList = (ArrayList)Helpers.ReturnHashtableValue(table, type.ToString(), new ArrayList());
        // Every element must be a boxed double. Each value is truncated, so 12.0 becomes 12.
        foreach (double xp in rewardList)
        {
            rewards.Add((int)xp);
        }
    }
}

/// <summary>
/// Container class to parse and store challenge results in.
/// </summary>
[System.Serializable]
public class ChallengeResults : BaseContainer
{
	private const string PREVIOUS_CHALLENGE_REWARDS = "previouschallengerewards";
	
	/// <summary>
	/// None is the field's initial value and also the result when aggregate goals are level.
	/// </summary>
	public enum Winner
	{
		None,
		Home,
		Away
	}
	
	public string homeUserID 				= string.Empty;
	public string awayUserID 				= string.Empty;
	
	public int firstLegHomeGoals 			= 0;
	public int firstLegAwayGoals 			= 0;
	public int secondLegHomeGoals 			= 0;
	public int secondLegAwayGoals			= 0;
	
	public ChallengeRewardsList previousChallengeRewards = null;
	public Winner winner 					= Winner.None;

	public override void LoadFromHashtable(Hashtable table)
	{
		// A missing leg falls back to an empty table, so both of its goal counts read as 0.
		Hashtable firstLegResults 			= (Hashtable) Helpers.ReturnHashtableValue(table, "firstleg", new Hashtable());
        Hashtable secondLegResults 			= (Hashtable) Helpers.ReturnHashtableValue(table, "secondleg", new Hashtable());
        
        homeUserID	 			= (string) Helpers.ReturnHashtableValue(table, "home", string.Empty);
        awayUserID	 			= (string) Helpers.ReturnHashtableValue(table, "away", string.Empty);
		
		// The winner is decided on goals summed over both legs. For example, a first leg of 2-1
		// and a second leg of 0-1 give 2 home against 2 away, so the result is Winner.None.
		firstLegHomeGoals 		= (int) (double) Helpers.ReturnHashtableValue(firstLegResults, "homegoals", 0d);
        firstLegAwayGoals 		= (int) (double) Helpers.ReturnHashtableValue(firstLegResults, "awaygoals", 0d);
        secondLegHomeGoals		= (int) (double) Helpers.ReturnHashtableValue(secondLegResults, "homegoals", 0d);
        secondLegAwayGoals 		= (int) (double) Helpers.ReturnHashtableValue(secondLegResults, "awaygoals", 0d);

        // Determine the winner.
        if (firstLegHomeGoals + secondLegHomeGoals == firstLegAwayGoals + secondLegAwayGoals)
        {
        	// If the score is equal, no one wins.
        	winner = Winner.None;
        }
        else
        {
	        // Otherwise, the team with the most goals wins.
	        winner = firstLegHomeGoals + secondLegHomeGoals > firstLegAwayGoals + secondLegAwayGoals ? Winner.Home : Winner.Away;
        }

        // previousChallengeRewards stays null unless this key exists.
        if (table.ContainsKey(PREVIOUS_CHALLENGE_REWARDS))
        {
	        previousChallengeRewards = new ChallengeRewardsList();
	        previousChallengeRewards.LoadFromArrayList((ArrayList) Helpers.ReturnHashtableValue(table, PREVIOUS_CHALLENGE_REWARDS, new ArrayList()));
	    }
	}
}

/// <summary>
/// This match result information container class saves all the data needed for match results. 
/// It also loads its information from the web server 
/// </summary>
[System.Serializable]
public class MatchResultInformation : BaseContainer
{
    private const string TOTAL_XP_HASHTABLE_KEY 		= "xp";
    private const string CURRENCY_HASHTABLE_KEY 		= "currency";
    private const string LEVEL_UP_HASHTABLE_KEY 		= "levelup";
    private const string REWARDS_HASHTABLE_KEY 			= "rewards";
    private const string CURRENCY_REWARDS_HASHTABLE_KEY = "currencyrewards";
    private const string XP_REWARDS_HASHTABLE_KEY 		= "xprewards";
    private const string GANG_HASHTABLE_KEY 			= "gang";
    private const string GANG_PORGRESS_FINNISH_HASHTABLE_KEY = "finished";
    private const string CHALLENGE_RESULTS_HASHTABLE_KEY= "challengeresults";
    private const string UNLOCKED_PRODUCTS_HASHTABLE_KEY= "unlockedproducts";
    
    public int totalXp 									= 0;
    public List<CurrencyInfo> currency 					= null;
    public bool hasLeveledUp 							= false;
    public LevelUpResults levelUpData 					= null;
    public List<CurrencyReward> currencyRewards 		= new List<CurrencyReward>();
    public List<XpReward> xpRewards 					= null;
    public GangName gang;
    public bool hasFinnishStoryMode 					= false;
    public ChallengeResults challengeResults 			= null;
    public List<string> unlockedProducts 				= null;

    /// <summary>
    /// Load a match result from a hashtable
    /// </summary>
    /// <param name="table">The hastable to load the match result from</param>
    public override void LoadFromHashtable(Hashtable table)
    {
        // The default of 0 is used when the response has no xp value.
        totalXp = (int)(double)Helpers.ReturnHashtableValue(table, TOTAL_XP_HASHTABLE_KEY, 0d);
        // When the key is absent, gang becomes the GangName member with value 1.
        gang = (GangName)(int)(double)Helpers.ReturnHashtableValue(table, GANG_HASHTABLE_KEY, 1d);
        // When present, this value must be a boxed bool for the cast to succeed.
        hasFinnishStoryMode = (bool)Helpers.ReturnHashtableValue(table, GANG_PORGRESS_FINNISH_HASHTABLE_KEY, false);

        // currency is rebuilt on every load, so after loading it is never null. It is simply empty
        // when the key is missing.
        currency = new List<CurrencyInfo>();
        ArrayList rewardList = (ArrayList)Helpers.ReturnHashtableValue(table, CURRENCY_HASHTABLE_KEY, new ArrayList());
        foreach (Hashtable hash in rewardList)
        {
            CurrencyInfo info = new CurrencyInfo();
            info.LoadFromHashtable(hash);

            currency.Add(info);
        }

        // levelUpData stays null when the response has no level-up section.
        if (table.ContainsKey(LEVEL_UP_HASHTABLE_KEY))
        {
            levelUpData = new LevelUpResults();
            levelUpData.LoadFromHashtable((Hashtable)Helpers.ReturnHashtableValue(table, LEVEL_UP_HASHTABLE_KEY, new Hashtable()));
        }

        // Rewards are nested: table["rewards"] may hold "currencyrewards" and "xprewards", and
        // each of those is a table keyed by reward type name.
        if (table.ContainsKey(REWARDS_HASHTABLE_KEY))
        {
            Hashtable hashTable = (Hashtable)Helpers.ReturnHashtableValue(table, REWARDS_HASHTABLE_KEY, new Hashtable());

            if (hashTable.ContainsKey(CURRENCY_REWARDS_HASHTABLE_KEY))
            {
                // This replaces the field-initialized list, so entries from an earlier load of
                // this instance are dropped.
                currencyRewards = new List<CurrencyReward>();
                Hashtable rewards = (Hashtable)Helpers.ReturnHashtableValue(hashTable, CURRENCY_REWARDS_HASHTABLE_KEY, new Hashtable());
                
                ICollection c = rewards.Keys;
                foreach (string key in c) {
                	
                	// Each key is mapped to a CurrencyRewardType member by name. An unrecognised
                	// name yields null, so it is logged and skipped rather than stopping the load.
                	object enumVal = Helpers.GetEnumMemberFromName(typeof(CurrencyRewardType), key);
                	
                	if (enumVal == null)
                	{
                		Debug.LogWarning("Unkown currency reward type: " + key);
                	}
                	else
                	{
                		CurrencyReward reward = new CurrencyReward();
                		// Each CurrencyReward receives the whole rewards table and picks out its
                		// own entry by type name inside LoadData.
                		reward.LoadData((CurrencyRewardType)enumVal, rewards);
                		currencyRewards.Add(reward);
                    
                	}
				}
            }

            if (hashTable.ContainsKey(XP_REWARDS_HASHTABLE_KEY))
            {
                // xpRewards is only created here. It stays null when no xp section is sent, so
                // readers must check it before use.
                xpRewards = new List<XpReward>();
                Hashtable rewards = (Hashtable)Helpers.ReturnHashtableValue(hashTable, XP_REWARDS_HASHTABLE_KEY, new Hashtable());

                ICollection c = rewards.Keys;
                foreach (string key in c) {
                	
                	object enumVal = Helpers.GetEnumMemberFromName(typeof(XpRewardType), key);
                	
                	if (enumVal == null)
                	{
                		Debug.LogWarning("Unkown xp reward type: " + key);
                	}
                	else
                	{
                		XpReward reward = new XpReward();
                		reward.LoadData((XpRewardType)enumVal, rewards);
                		xpRewards.Add(reward);
                    }
				}
            }
            
        }

        // challengeResults stays null unless the response includes this section.
        if (table.ContainsKey(CHALLENGE_RESULTS_HASHTABLE_KEY))
        {
	        challengeResults = new ChallengeResults();
	        challengeResults.LoadFromHashtable((Hashtable)Helpers.ReturnHashtableValue(table, CHALLENGE_RESULTS_HASHTABLE_KEY, new Hashtable()));
	    }

	    // Without this key unlockedProducts stays null. When present, every element must be a
	    // string, or the foreach cast throws.
	    if (table.ContainsKey(UNLOCKED_PRODUCTS_HASHTABLE_KEY))
        {
        	ArrayList productNames = (ArrayList)Helpers.ReturnHashtableValue(table, UNLOCKED_PRODUCTS_HASHTABLE_KEY, new ArrayList());
    		unlockedProducts = new List<string>();
        	foreach (string productName in productNames)
        	{
        		unlockedProducts.Add(productName);
        	}
        }
    }
}
