using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements the service's behavior to get the challenge for a user.
/// </summary>
[Serializable]
public class GetChallengesService : ServiceBase
{
    #region Private Constant Fields
    /// <summary>
    /// The string service call.
    /// </summary>
    private const string SERVICE_CALL_STRING = "c=Game&f=getChallenges&p=";
    #endregion

    /// <summary>
    /// Initializes a new instance of the GetChallengesService class.
    /// </summary>
    public GetChallengesService()
        : base()
    {
    }

    /// <summary>
    /// Initializes a new instance of the GetChallengesService class.
    /// </summary>
    public GetChallengesService(bool _debugMode)
        : base()
    {
        debugMode = _debugMode;
    }

    /// <summary>
    /// Starts the service.
    /// </summary>
	/// <param name="caller">The Monobehaviour that makes the request.</param>
	/// <param name="friends">List of friends' ids.</param>
    public void StartService(MonoBehaviour caller, List<string> friends)
    {
		// A null friends list throws here, and an empty one sends an empty array.
		ArrayList arrayList = new ArrayList();
		
		foreach (string id in friends)
		{
			arrayList.Add(id);
		}
		
        Hashtable serviceTable = Helpers.UserIdTable;
        serviceTable.Add("friends", arrayList);

        RequestOnlineService(caller, SERVICE_CALL_STRING, serviceTable);
    }
	
	protected override void ProcessWebServiceResults(object results, string url)
	{
		info = new ChallengesList();
        info.LoadFromHashtable((Hashtable)results);
	}
	
	protected override void SyncLocalDataWithWebServiceResults()
	{
        // This runs without checking debugMode, so earlier challenge rewards are added to local
        // balances even in debug mode.
        if ((info as ChallengesList).previousChallengeRewards != null)
        {
            foreach (ChallengeClaimedRewards reward in (info as ChallengesList).previousChallengeRewards.challengeRewards)
            {
				// Each reward is added to the current balance of its currency, not set as the
				// balance.
				GlobalParams.Instance.SetCurrencyByType(reward.reward.currencyType, GlobalParams.Instance.GetUserCurrencyByType(reward.reward.currencyType) + reward.reward.amount);
            }
        }
	}
}
