/*
 * Swaps one team member for another: the leaving member's id and the joining member's id go with
 * the user id table to updateTeamMember, and no reply data is read here.
 */
using System.Collections;
using UnityEngine;

public class OnlineUpdateTeamMemberService : IUpdateTeamMemberService
{
	private const string SERVICE_CALL_STRING = "c=User&f=updateTeamMember&p=";

	public OnlineUpdateTeamMemberService()
	{
	}

	public OnlineUpdateTeamMemberService(bool _debugMode)
	{
		debugMode = _debugMode;
	}

	public override void StartService(MonoBehaviour caller, string replacedMemberId, string newMemberId)
	{
		Hashtable sendData = Helpers.UserIdTable;
		sendData.Add("replacedmember", replacedMemberId);
		sendData.Add("newmember", newMemberId);

		RequestOnlineService(caller, SERVICE_CALL_STRING, sendData);
	}
}
