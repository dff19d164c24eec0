/*
 * Sends the session id, token and platform to the server. The reply is held until the sync step,
 * where its four values are raised as GetSessionIDSuccededEvent.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Turns a store SDK login session into the social network user id, password id and network id.
/// Any failure raises GetSessionIDFaildEvent.
/// </summary>
public class GetUserIDBySessionID : ServiceBase
{
	private const string SERVICE_CALL_STRING = "c=User&f=getUserIdBySessionId&p=";

	public event Action<string, string, int, string> GetSessionIDSuccededEvent;
	public event Action GetSessionIDFaildEvent;

	private Hashtable reply;

	public GetUserIDBySessionID()
	{
		// Base-service failures are forwarded without details.
		FailedEvent += delegate
		{
			if (GetSessionIDFaildEvent != null)
			{
				GetSessionIDFaildEvent();
			}
		};
	}

	public void StartService(MonoBehaviour caller, string sessionId, string token, int platform)
	{
		Hashtable sendData = new Hashtable();
		sendData.Add("sessionid", sessionId);
		sendData.Add("token", token);
		sendData.Add("platform", platform);

		RequestOnlineService(caller, SERVICE_CALL_STRING, sendData);
	}

	protected override void ProcessWebServiceResults(object results, string url)
	{
		// The table is kept for SyncLocalDataWithWebServiceResults.
		reply = (Hashtable)results;
	}

	protected override void SyncLocalDataWithWebServiceResults()
	{
		if (GetSessionIDSuccededEvent != null)
		{
			// Arguments are snuid, passid, snid and token. A missing key gives an empty string or
			// 0, and snid arrives as a double that is truncated to int.
			GetSessionIDSuccededEvent((string)Helpers.ReturnHashtableValue(reply, "snuid", string.Empty),
				(string)Helpers.ReturnHashtableValue(reply, "passid", string.Empty),
				(int)(double)Helpers.ReturnHashtableValue(reply, "snid", 0d),
				(string)Helpers.ReturnHashtableValue(reply, "token", string.Empty));
		}
	}
}
