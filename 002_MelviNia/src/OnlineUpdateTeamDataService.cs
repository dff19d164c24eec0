/*
 * Sends a new team name and badge number, with the user id table, to updateTeamData; no reply data
 * is parsed here.
 */
using System.Collections;
using UnityEngine;

public class OnlineUpdateTeamDataService : IUpdateTeamDataService
{
	private const string SERVICE_CALL_STRING = "c=User&f=updateTeamData&p=";

	public OnlineUpdateTeamDataService()
	{
		internalErrorHandling = false;
	}

	/// <summary>
	/// Chains to the parameterless constructor so internalErrorHandling stays off in debug mode
	/// too.
	/// </summary>
	public OnlineUpdateTeamDataService(bool _debugMode) : this()
	{
		debugMode = _debugMode;
	}

	public override void StartService(MonoBehaviour caller, string teamName, int badge)
	{
		Hashtable sendData = Helpers.UserIdTable;
		sendData.Add("teamname", teamName);
		sendData.Add("badge", badge);

		RequestOnlineService(caller, SERVICE_CALL_STRING, sendData);
	}
}
