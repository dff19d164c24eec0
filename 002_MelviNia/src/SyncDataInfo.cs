using System.Collections;
using UnityEngine;

/// <summary>
/// This sync data container class saves all the data needed for a data sync.
/// It also loads its information from the web server 
/// </summary>
[System.Serializable]
public class SyncDataInfo : BaseContainer
{
	public const string DAILY_REWARD_HASHTABLE_KEY    = "dailyreward";
    private const string LATEST_VERSION_HASHTABLE_KEY = "version";

	public DailyRewardInfo dailyRewardInfo = null;
	public string latestVersion;

    /// <summary>
    /// Load the sync data from a hashtable
    /// </summary>
    /// <param name="table">The hastable to load the sync data from</param>
    public override void LoadFromHashtable(Hashtable table)
    {
        // dailyRewardInfo stays null when the key is absent, so callers can tell that no daily
        // reward was sent.
        if (table.ContainsKey(DAILY_REWARD_HASHTABLE_KEY))
        {
            dailyRewardInfo = new DailyRewardInfo();
            dailyRewardInfo.LoadFromHashtable((Hashtable)Helpers.ReturnHashtableValue(table, DAILY_REWARD_HASHTABLE_KEY, new Hashtable()));
        }

        // latestVersion is an empty string when the key is absent.
        latestVersion = (string)Helpers.ReturnHashtableValue(table, LATEST_VERSION_HASHTABLE_KEY, string.Empty);
    }
}
