/*
 * Requests the activity reward for the current user. CreateService returns a
 * GetActivityRewardService, whose StartService adds the activity id to the user id table and sends
 * the call through ServiceBase, and the reply reaches OnGetSuccess unparsed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[System.Serializable]
public abstract class IGetActivityRewardService : ServiceBase
{
	private const string SERVICE_CALL_STRING = "c=User&f=getActivityAward&p=";
    public System.Action<object> OnGetSuccess;
	public List<RewardInfo>		rewardList;


	#region -------service point-------------------------------------------------------------------------
	/// <summary>
	/// Method dedicated to start request for getting game activity rewards of current user
	/// </summary>
	/// <param name="caller"><c>MonoBehaviour</c> instance who call this service</param>
	/// <param name="activityId">Activity ID</param>
    public abstract void StartService(MonoBehaviour caller, int activityId);


	#endregion
	
	
	#region -------service front-end methods-------------------------------------------------------------
	public static IGetActivityRewardService CreateService()
	{
		IGetActivityRewardService service	=	new GetActivityRewardService();
		return service;
	}
	
	#endregion
	
}

public class GetActivityRewardService : IGetActivityRewardService {
	
	private const string SERVICE_CALL_STRING = "c=User&f=getActivityAward&p=";
	
	 
	public override void StartService(MonoBehaviour caller, int activityId)
    {
		Hashtable parameterTable			=	Helpers.UserIdTable;
		// Hashtable.Add throws if the table already holds an activityid key.
		parameterTable.Add("activityid",activityId);
		RequestOnlineService(caller,SERVICE_CALL_STRING,parameterTable);
	}

	
	protected override void ProcessWebServiceResults(object results,string url)
	{
        // No parsing happens here: the subscriber must interpret the raw results, and without a
        // subscriber the reply is dropped.
        if(OnGetSuccess != null) OnGetSuccess(results);
	}
}
