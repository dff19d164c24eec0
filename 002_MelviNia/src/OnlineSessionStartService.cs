using System.Collections;
using UnityEngine;

/// <summary>
/// Starts the session on the game server. On success the server token is stored and GlobalParams
/// and Energy take the session's data.
/// </summary>
public class OnlineSessionStartService : ISessionStartService
{
	private const string SERVICE_CALL_STRING = "c=User&f=startSession&p=";

	public OnlineSessionStartService()
	{
	}

	public OnlineSessionStartService(bool _debugMode)
	{
		debugMode = _debugMode;
	}

	public override void StartService(MonoBehaviour caller, string userId, Hashtable deviceData)
	{
		Hashtable sendData = new Hashtable(deviceData);
		sendData["brainzid"] = userId;

		RequestOnlineService(caller, SERVICE_CALL_STRING, sendData);
	}

	protected override void ProcessWebServiceResults(object results, string url)
	{
		info = new SessionInformation();
		info.LoadFromHashtable((Hashtable)results);
	}

	protected override void SyncLocalDataWithWebServiceResults()
	{
		SessionInformation session = (SessionInformation)info;
		LocalStorage.ServerToken = session.serverToken;
		GlobalParams.Instance.Initialize(session);
		if (Energy.Instance != null)
		{
			Energy.Instance.UpdateData(session.energyInfo);
		}
	}
}
