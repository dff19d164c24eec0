using System.Collections;
using UnityEngine;

/// <summary>
/// Reads the server's notice for players and shows it when there is one.
/// </summary>
public class GetServerSystemMessage : ServiceBase
{
	private const string SERVICE_CALL_STRING = "c=User&f=getSystemMessage&p=";

	public GetServerSystemMessage()
	{
	}

	public void StartService(MonoBehaviour caller)
	{
		RequestOnlineService(caller, SERVICE_CALL_STRING, Helpers.UserIdTable);
	}

	/// <summary>
	/// True when the last reply held a notice with a title or a text.
	/// </summary>
	public bool IsShowServiceNote()
	{
		ServerMessageInformation message = info as ServerMessageInformation;
		return message != null && (message.title != string.Empty || message.label != string.Empty);
	}

	protected override void ProcessWebServiceResults(object results, string url)
	{
		info = new ServerMessageInformation();
		info.LoadFromHashtable((Hashtable)results);
	}

	protected override void SyncLocalDataWithWebServiceResults()
	{
		if (IsShowServiceNote())
		{
			ServerMessageInformation message = (ServerMessageInformation)info;
			AlertMessage.Instance.Show(AlertMessage.Instance.serviceError);
			AlertMessage.Instance.labelDescription.Text = message.title + "\n" + message.label;
			AlertMessage.Instance.serviceError.buttonClose.TempPressDelegate = delegate { };
		}
	}
}
