/*
 * Marks the tutorial complete for the given user id, sent alone as brainzid rather than through
 * Helpers.UserIdTable; the reply is not read.
 */
using System.Collections;
using UnityEngine;

public class OnlineUpdateTutorialComplete : IUpdateTutorialComplete
{
	private const string SERVICE_CALL_STRING = "c=User&f=tutorialComplete&p=";

	public OnlineUpdateTutorialComplete()
	{
	}

	public override void StartService(MonoBehaviour caller, string userId)
	{
		Hashtable sendData = new Hashtable();
		sendData.Add("brainzid", userId);

		RequestOnlineService(caller, SERVICE_CALL_STRING, sendData);
	}
}
