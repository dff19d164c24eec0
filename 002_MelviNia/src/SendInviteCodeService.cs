/*
 * Sends an invite code for the current user and reads the rewards it earns. StartService adds the
 * code to the user id table, and RewardsContainerInformation parses the reply into rewardList
 * before OnInputSuccess gets the raw reply.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[System.Serializable]
public abstract class ISendInviteCodeService : ServiceBase
{
    public System.Action<object> OnInputSuccess;
	public List<RewardInfo>		rewardList;


	#region -------service point-------------------------------------------------------------------------
	/// <summary>
	/// Method dedicated to start request for getting invite code rewards of current user
	/// </summary>
	/// <param name="caller"><c>MonoBehaviour</c> instance who call this service</param>
	/// <param name="code">Invite code</param>
    public abstract void StartService(MonoBehaviour caller, string code);


	#endregion
	
	
	#region -------service front-end methods-------------------------------------------------------------
	public static ISendInviteCodeService CreateService()
	{
		ISendInviteCodeService service	=	new SendInviteCodeService();
		return service;
	}
	
	#endregion
	
}

public class SendInviteCodeService : ISendInviteCodeService {
	
	private const string SERVICE_CALL_STRING = "c=User&f=inviteCodeReward&p=";
	
	 
	public override void StartService(MonoBehaviour caller, string code)
    {
		Hashtable parameterTable			=	Helpers.UserIdTable;
		// Hashtable.Add throws if the table already holds a code key.
		parameterTable.Add("code", code);
		RequestOnlineService(caller,SERVICE_CALL_STRING,parameterTable);
	}

	protected override void ProcessWebServiceResults(object results,string url)
	{
		Debug.Log("ProcessWebServiceResults....");
		// A reply that is not an ArrayList becomes null here.
		ArrayList rList=results as ArrayList;
		info=new RewardsContainerInformation();
		info.LoadFromArrayList(rList);
		this.rewardList		=	(info as RewardsContainerInformation).rewardList;
        // Raised after rewardList is set, so the handler can read the parsed rewards.
        if (OnInputSuccess != null) OnInputSuccess(results);
	}
}
