using System.Collections;
using UnityEngine;

/// <summary>
/// Links a social network account to the user. The reply is the session of the user that owns the
/// account; when it is another user with no duality to resolve, that user becomes the current one.
/// </summary>
public class SetSocialNetworkIDService : ServiceBase
{
	private const string SERVICE_CALL_STRING = "c=User&f=setSocialNetworkId&p=";

	public bool userIdHasChanged;

	public SetSocialNetworkIDService()
	{
	}

	public void StartService(MonoBehaviour caller, int snid, string snuid)
	{
		StartService(caller, snid, snuid, null);
	}

	public void StartService(MonoBehaviour caller, int snid, string snuid, string password)
	{
		Hashtable sendData = Helpers.UserIdTable;
		sendData.Add("snid", snid);
		sendData.Add("snuid", snuid);
		if (password != null)
		{
			sendData.Add("password", password);
		}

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
		userIdHasChanged = !session.needsToResolveDuality && session.userId != GlobalParams.Instance.UserID;
		if (userIdHasChanged)
		{
			LocalStorage.ServerToken = session.serverToken;
			GlobalParams.Instance.Initialize(session);
			Energy.Instance.UpdateData(session.energyInfo);
		}
	}
}
