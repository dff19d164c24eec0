/*
 * Fetches the user's team by sending only the user id table to getUserTeam, and loads the reply
 * into a TeamInformation kept in info; the parameterless constructor leaves debugMode untouched.
 */
using System.Collections;
using UnityEngine;

public class OnlineTeamInfoService : IGetTeamInfoService
{
	private const string SERVICE_CALL_STRING = "c=User&f=getUserTeam&p=";

	public OnlineTeamInfoService()
	{
	}

	public OnlineTeamInfoService(bool _debugMode)
	{
		debugMode = _debugMode;
	}

	public override void StartService(MonoBehaviour caller)
	{
		RequestOnlineService(caller, SERVICE_CALL_STRING, Helpers.UserIdTable);
	}

	protected override void ProcessWebServiceResults(object results, string url)
	{
		info = new TeamInformation();
		info.LoadFromHashtable((Hashtable)results);
	}
}
