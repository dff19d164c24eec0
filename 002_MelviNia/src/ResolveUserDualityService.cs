/*
 * Sends the kept profile id, the dropped profile id and the social network user id to
 * resolveDuality; no reply data is parsed here.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Tells the server which of two profiles keeps the social network account.
/// </summary>
public class ResolveUserDualityService : ServiceBase
{
	private const string SERVICE_CALL_STRING = "c=User&f=resolveDuality&p=";

	public string SelectedUserId { get; private set; }

	public ResolveUserDualityService()
	{
	}

	public void StartService(MonoBehaviour caller, string selectedUserId, string discardedUserId, string socialNetworkUserId)
	{
		// Stored before the request goes out, so the kept id can be read both during the call and
		// after it ends.
		SelectedUserId = selectedUserId;

		Hashtable sendData = new Hashtable();
		sendData.Add("selectedbrainzid", selectedUserId);
		sendData.Add("discardedbrainzid", discardedUserId);
		sendData.Add("snuid", socialNetworkUserId);

		RequestOnlineService(caller, SERVICE_CALL_STRING, sendData);
	}
}
