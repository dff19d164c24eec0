using System.Collections;
using UnityEngine;

/// <summary>
/// Implements the service's behavior to claim the reward of a previous challenge for a user.
/// </summary>
public class ClaimPreviousChallengeRewardService : ServiceBase
{
    #region Private Constant Fields
    /// <summary>
    /// The string service call.
    /// </summary>
    private const string SERVICE_CALL_STRING = "c=Game&f=claimPreviousChallengeReward&p=";
    #endregion

    /// <summary>
    /// Initializes a new instance of the ClaimPreviousChallengeRewardService class.
    /// </summary>
    public ClaimPreviousChallengeRewardService()
        : base()
    {
    }

	/// <summary>
	/// Initializes a new instance of the ClaimPreviousChallengeRewardService class.
    /// </summary>
    /// <param name="_debugMode">The debug mode.</param> 
	public ClaimPreviousChallengeRewardService(bool _debugMode)
        : base()
    {
        debugMode = _debugMode;
    }

    /// <summary>
    /// Starts the service.
    /// </summary>
	/// <param name="caller">The Monobehaviour that makes the request.</param>
	/// <param name="opponentID">The id of the opponent from whom we want to claim the rewards.</param>
    public void StartService(MonoBehaviour caller, string opponentID)
    {
        Hashtable serviceTable = new Hashtable();
		
		// Sent as top-level keys, not wrapped in "info" like the bot calls.
		serviceTable.Add("user", GlobalParams.Instance.UserID);
		serviceTable.Add("opponent", opponentID);
        
		// Set before the request, so it applies to this call.
		internalErrorHandling = false;
        RequestOnlineService(caller, SERVICE_CALL_STRING, serviceTable);
    }
	
	protected override void ProcessWebServiceResults(object results, string url)
	{
		info = new ChallengeClaimedRewards();
        info.LoadFromHashtable((Hashtable)results);
	}
	
	protected override void SyncLocalDataWithWebServiceResults()
	{
        // In debug mode the claim is still sent, but local balances are left unchanged.
        if (!debugMode)
        {
			// Adds the reward to the current balance rather than replacing it. For example, 150
			// held plus a reward of 50 gives 200.
			GlobalParams.Instance.SetCurrencyByType((info as ChallengeClaimedRewards).reward.currencyType, GlobalParams.Instance.GetUserCurrencyByType((info as ChallengeClaimedRewards).reward.currencyType) + (info as ChallengeClaimedRewards).reward.amount);
        }
	}
}
