/*
 * Passes the caller's table unchanged to changeLoginState, adding no user id, so anything the call
 * needs must already be in that table.
 */
using System.Collections;
using UnityEngine;

public class OnlineChangeLoginStateService : ChangeLoginStateService
{
	private const string SERVICE_CALL_STRING = "c=User&f=changeLoginState&p=";

	public OnlineChangeLoginStateService()
	{
		showLoadingScreen = false;
	}

	/// <summary>
	/// Chains to the parameterless constructor so showLoadingScreen stays off in debug mode too.
	/// </summary>
	public OnlineChangeLoginStateService(bool _debugMode) : this()
	{
		debugMode = _debugMode;
	}

	public override void StartService(MonoBehaviour caller, Hashtable parameters)
	{
		RequestOnlineService(caller, SERVICE_CALL_STRING, parameters);
	}
}
