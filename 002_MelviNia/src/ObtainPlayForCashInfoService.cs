/*
 * Fetches play-for-cash rewards, the energy cost and boost data from the Game getPlayForCashInfo
 * call and parses them into a PlayForCashInfo. The factory returns an
 * OnlineObtainPlayForCashRewardsService and passes the debug flag through when it is set.
 * StartService sends an empty table, and ProcessWebServiceResults hands the reply to
 * PlayForCashInfo.LoadFromHashtable. That loader matches each key of the "rewards" table to a
 * match type and stores its reward in the easy, medium or hard field.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Contains the reward and the cost for each difficulty level and kind of boost.
/// </summary>
[Serializable]
public class PlayForCashInfo : BaseContainer
{
    private const string BOOST_HASTTABLE_KEY = "boosts";

	public CurrencyReward easyRewards;
	public CurrencyReward mediumRewards;
	public CurrencyReward hardRewards;
    public int energyCost;
    public BoostInfoList boostInfoList;

    public PlayForCashInfo()
    {
    }
    
    public override void LoadFromHashtable(Hashtable table)
    {
		Hashtable rewardsHashtable = (Hashtable)Helpers.ReturnHashtableValue(table, "rewards", new Hashtable());
		ICollection rewardsHashtableKeys = rewardsHashtable.Keys;
		
		// Keys are cast to string, so a non-string key in the rewards table would throw here.
		foreach (string key in rewardsHashtableKeys)
		{
			// matchType starts as PlayForCashEasy. An unrecognized key therefore only logs a
			// warning, and its reward still overwrites easyRewards.
			MelviNia.GameSimulation.MatchTypesEnum matchType = MelviNia.GameSimulation.MatchTypesEnum.PlayForCashEasy;
			object o = Helpers.GetEnumMemberFromName(typeof(MelviNia.GameSimulation.MatchTypesEnum), key);
			if (o == null)
			{
				UnityEngine.Debug.LogWarning("Unknown match type: " + key);
			}
			else
			{
				matchType = (MelviNia.GameSimulation.MatchTypesEnum)(int)o;
			}
			
			Hashtable currencyRewardHashtable = (Hashtable)Helpers.ReturnHashtableValue(rewardsHashtable, key, new Hashtable());
			CurrencyReward currencyReward = new CurrencyReward();
			currencyReward.LoadData(CurrencyRewardType.Difficulty, currencyRewardHashtable);
			
			// Rewards for match types other than the three PlayForCash values are parsed and then
			// dropped. A field whose key is absent from the reply keeps its previous value, which
			// is null on a fresh instance.
			switch (matchType)
			{
			case MelviNia.GameSimulation.MatchTypesEnum.PlayForCashEasy:
				easyRewards = currencyReward;
				break;
			case MelviNia.GameSimulation.MatchTypesEnum.PlayForCashMedium:
				mediumRewards = currencyReward;
				break;
			case MelviNia.GameSimulation.MatchTypesEnum.PlayForCashHard:
				hardRewards = currencyReward;
				break;
			}
		}
		
		// When the key is missing the energy cost defaults to 1. The value is truncated to int
		// from a boxed double.
		energyCost = (int)(double)Helpers.ReturnHashtableValue(table, "energycost", 1d);

		boostInfoList = new BoostInfoList();
		boostInfoList.LoadFromArrayList((ArrayList)Helpers.ReturnHashtableValue(table, BOOST_HASTTABLE_KEY, new ArrayList()));
    }
	
	/// <summary>
	/// Searches linearly and returns the first reward whose type matches. It returns null when no
	/// reward matches or the list is empty, and a null list throws at the foreach.
	/// </summary>
	public static CurrencyReward GetRewardByType( CurrencyRewardType type, System.Collections.Generic.List<CurrencyReward> rewards)
	{
		foreach (CurrencyReward reward in rewards)
		{
			if (reward.type == type)
				return reward;
		}
		
		return null;
	}
}

/// <summary>
/// An abstract implementation of the IObtainPlayForCashRewardsService that declares function
/// for obtaining the information about a play for cash opponent.
/// </summary>
public abstract class IObtainPlayForCashInfoService : ServiceBase
{
	public static IObtainPlayForCashInfoService CreateService(bool _debugMode)
	{
        // With the flag set, the service is built with debugMode on. Otherwise the parameterless
        // factory builds the same class and leaves debugMode at its default.
        if (_debugMode)
        {
            return new OnlineObtainPlayForCashRewardsService(_debugMode);
        }

        return CreateService();
	}
	
	public static IObtainPlayForCashInfoService CreateService()
	{	
		IObtainPlayForCashInfoService service = new OnlineObtainPlayForCashRewardsService();
		return service;
	}
	
	public abstract void StartService(MonoBehaviour caller);
}

public class OnlineObtainPlayForCashRewardsService : IObtainPlayForCashInfoService
{
	private const string SERVICE_CALL_STRING = "c=Game&f=getPlayForCashInfo&p=";
	
	public OnlineObtainPlayForCashRewardsService()
		: base()
	{
	}

    public OnlineObtainPlayForCashRewardsService(bool _debugMode)
        : base()
    {
        debugMode = _debugMode;
    }
	
	public override void StartService(MonoBehaviour caller)
	{
		// The table is empty, so this request carries no user id.
		RequestOnlineService(caller, SERVICE_CALL_STRING, new Hashtable());
	}
	
	protected override void ProcessWebServiceResults(object results, string url)
	{
		info = new PlayForCashInfo();
        info.LoadFromHashtable((Hashtable)results);
	}
	
	protected override void SyncLocalDataWithWebServiceResults()
	{	
	}
}
