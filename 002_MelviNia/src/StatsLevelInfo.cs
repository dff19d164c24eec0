using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StatsLevelInfoList : BaseContainer
{
    public List<StatsLevelInfo> statsInfoList = new List<StatsLevelInfo>();

    /// <summary>
    /// Loads a container of Upgrade Levels with a arraylist of hashtables
    /// </summary>
    /// <param name="list">the arraylist</param>
    public override void LoadFromArrayList(ArrayList list)
    {
        foreach (Hashtable hashtable in list)
        {
            StatsLevelInfo info = new StatsLevelInfo();
            info.LoadFromHashtable(hashtable);

            statsInfoList.Add(info);
        }
    }

    /// <summary>
    /// gets information about a specific level
    /// </summary>
    /// <param name="level">level for which we require information</param>
    /// <returns>return the specific level information with that number else null</returns>
    public StatsLevelInfo GetStatInfoByLevel(int level)
    {
        foreach (StatsLevelInfo info in statsInfoList)
        {
            if (info.level == level)
            {
                return info;
            }
        }

        return null;
    }
}

[System.Serializable]
public class StatsLevelInfo : BaseContainer
{
    public const string LEVEL_HASHTABLE_KEY 			= "level";
    public const string UPGRADE_COST_HASHTABLE_KEY 		= "upgradecost";
    public const string REQUIRED_LEVEL_HASHTABLE_KEY 	= "requiredlevel";

    public int level;
    public CurrencyInfo upgradeCost = null;
    public int requiredLevel;
    
    
    /// <summary>
    /// Load a Store Level from a hashtable
    /// </summary>
    /// <param name="table">The hastable to load the StatsLevelInfo from</param>
    public override void LoadFromHashtable(Hashtable table)
    {
        // Both level and requiredLevel default to 1 when missing.
        level                   = (int) (double) Helpers.ReturnHashtableValue(table, LEVEL_HASHTABLE_KEY, 1d);
        // The cost is always in GoldCoins, and the amount is truncated from a double: 250.0
        // becomes 250 gold coins. A missing cost gives 0.
        upgradeCost             = new CurrencyInfo(CurrencyType.GoldCoins, (int) (double) Helpers.ReturnHashtableValue(table, UPGRADE_COST_HASHTABLE_KEY, 0d));
        requiredLevel           = (int) (double) Helpers.ReturnHashtableValue(table, REQUIRED_LEVEL_HASHTABLE_KEY, 1d);
    }
}
