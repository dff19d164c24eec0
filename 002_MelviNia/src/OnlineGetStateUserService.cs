using System.Collections;
using UnityEngine;

/// <summary>
/// Reads the user's state; PvP is allowed only in state 0.
/// </summary>
public class OnlineGetStateUserService : ServiceBase
{
	private const string SERVICE_CALL_STRING = "c=User&f=getUserState&p=";

	public OnlineGetStateUserService()
	{
	}

	public void StartService(MonoBehaviour caller)
	{
		RequestOnlineService(caller, SERVICE_CALL_STRING, Helpers.UserIdTable);
	}

	protected override void ProcessWebServiceResults(object results, string url)
	{
		info = new UserStateInfo();
		info.LoadFromHashtable((Hashtable)results);
	}
}
