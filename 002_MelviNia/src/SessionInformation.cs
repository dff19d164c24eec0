/*
 * Reads the session state returned at login into one container. The values covered include xp,
 * currencies, gang, energy, pending challenges, daily reward, user id, duality flag, an optional
 * award, version, server token, player name and tutorial state. Nested values go to their own
 * containers: userCurrencies and energyInfo are created with the object and loaded in place, while
 * dailyRewardInfo and the award are newly created during the load. Numbers are read as boxed
 * doubles and truncated, and missing keys fall back to the defaults passed to
 * Helpers.ReturnHashtableValue.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// This session information container class saves all the data needed about a user session.
/// It also loads its information from the web server 
/// </summary>
[System.Serializable]
public class SessionInformation : BaseContainer
{
    private const string XP_HASHTABLE_KEY                       = "xp";
    private const string CURRENCY_HASHTABLE_KEY                 = "currency";
    private const string TRANSACTION_RESULTS_HASHTABLE_KEY      = "transactionresults";
    private const string GANG_HASHTABLE_KEY                     = "gang";
    private const string ENERGY_HASHTABLE_KEY               	= "energy";
    private const string PENDING_CHALLENGES_HASHTABLE_KEY   	= "pendingchallenges";
    private const string DAILY_REWARD_HASHTABLE_KEY         	= "dailyreward";
    private const string USER_ID_KEY                        	= "brainzid";
    private const string DUALITY_KEY                            = "duality";
    private const string SAMSUNG_AWARD_HASHTABLE_KEY        	= "samsungaward";
    private const string LATEST_VERSION_HASHTABLE_KEY       	= "version";
    private const string SERVER_TOKEN                       	= "servertoken";
    private const string PLAYER_NAME                       		= "playername";
    private const string IS_TUTORIAL_COMPLETE                	= "isTutorialComplete";

    public int xp = 0;
    public CurrencyInfoList userCurrencies	= new CurrencyInfoList();
    public GangName gang;
    public EnergyInfo energyInfo = new EnergyInfo();
    public int pendingChallenges = 0;
    public DailyRewardInfo dailyRewardInfo = null;
    public string userId = null;
    public bool needsToResolveDuality = false;
    public string serverToken = null;
    public string playerName = null;
    public bool isTutorialCompleted = false;
    public CurrencyInfo samsungAward = null;
    public string latestVersion;

    /// <summary>
    /// Load a session from a hashtable
    /// </summary>
    /// <param name="table">The hastable to load the session from</param>
    public override void LoadFromHashtable(Hashtable table)
    {
		// When no xp is sent, this defaults to 1, not 0.
		xp                          = (int) (double) Helpers.ReturnHashtableValue(table, XP_HASHTABLE_KEY, 1d);
		// userCurrencies is reused rather than recreated, so the load is applied to the existing
		// CurrencyInfoList instance.
		userCurrencies.LoadFromArrayList((ArrayList) Helpers.ReturnHashtableValue(table, CURRENCY_HASHTABLE_KEY, new ArrayList()));
		// When the key is absent, gang becomes the GangName member with value 1.
		gang                        = (GangName)(int)(double) Helpers.ReturnHashtableValue(table, GANG_HASHTABLE_KEY, 1d);
        energyInfo.LoadFromHashtable((Hashtable) Helpers.ReturnHashtableValue(table, ENERGY_HASHTABLE_KEY, new Hashtable()));
        pendingChallenges  			= (int) (double) Helpers.ReturnHashtableValue(table, PENDING_CHALLENGES_HASHTABLE_KEY, 0d);

        // dailyRewardInfo is always created, even without a daily reward entry. In that case it is
        // loaded from an empty Hashtable.
        dailyRewardInfo             = new DailyRewardInfo();
        dailyRewardInfo.LoadFromHashtable((Hashtable)Helpers.ReturnHashtableValue(table, DAILY_REWARD_HASHTABLE_KEY, new Hashtable()));

        // When the id is missing, userId becomes the string "-1" instead of null.
        userId                      = (string)Helpers.ReturnHashtableValue(table, USER_ID_KEY, "-1");

        // The else branch resets the flag explicitly, so reloading this instance from a table
        // without the key clears an earlier true.
        if (table.Contains(DUALITY_KEY))
        {
            needsToResolveDuality       = (bool)Helpers.ReturnHashtableValue(table, DUALITY_KEY, false);
        }
        else
        {
            needsToResolveDuality       = false;
        }

        // The award is only created when its key is present. Otherwise the field keeps its current
        // value, which is null on a fresh instance.
        if (table.ContainsKey(SAMSUNG_AWARD_HASHTABLE_KEY))
        {
	        samsungAward = new CurrencyInfo();
    	    samsungAward.LoadFromHashtable((Hashtable)Helpers.ReturnHashtableValue(table, SAMSUNG_AWARD_HASHTABLE_KEY, new Hashtable()));
	    }

	    latestVersion               = (string)Helpers.ReturnHashtableValue(table, LATEST_VERSION_HASHTABLE_KEY, string.Empty);
        serverToken                 = (string)Helpers.ReturnHashtableValue(table, SERVER_TOKEN, string.Empty);

        playerName                  = (string)Helpers.ReturnHashtableValue(table, PLAYER_NAME, string.Empty);

        isTutorialCompleted         = GetIsTutorialComplete(table);

    }

    /// <summary>
    /// Returns false when the key is missing. When present, the value must be a boxed bool.
    /// </summary>
    private bool GetIsTutorialComplete(Hashtable table)
    {
        bool isCompleteTute = false;

        if (table.Contains(IS_TUTORIAL_COMPLETE))
        {
            isCompleteTute = (bool)Helpers.ReturnHashtableValue(table, IS_TUTORIAL_COMPLETE, false);
        }

        return isCompleteTute;
    }
}
