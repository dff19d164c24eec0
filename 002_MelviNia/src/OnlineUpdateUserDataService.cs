/*
 * Sends the user's height and size to the User updateUserData call. CreateService returns an
 * OnlineUpdateUserDataService. StartService keeps both values on the instance and sends them with
 * the user id table, nested under "data". The reply is not processed.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public abstract class IUpdateUserDataService : ServiceBase
{
	public float height;
	public float size;
	
	public static IUpdateUserDataService CreateService()
	{
		IUpdateUserDataService service = new OnlineUpdateUserDataService();

		return service;
	}
	
	public abstract void StartService(MonoBehaviour caller, float _height, float _size);
}

public class OnlineUpdateUserDataService : IUpdateUserDataService
{
	private const string SERVICE_CALL_STRING = "c=User&f=updateUserData&p=";
	
	public OnlineUpdateUserDataService()
		: base()
	{
	}
	
	
	public override void StartService(MonoBehaviour caller, float _height, float _size)
	{
		this.height = _height;
		this.size = _size;
		
		Hashtable table = Helpers.UserIdTable;
		
		table.Add("height", (double)_height);
		// size is sent under the "width" key, and both floats are widened to double. The name
		// field goes out as an empty string.
		table.Add("width", (double)_size);
		table.Add("name", string.Empty);
		
		Hashtable completeTable = new Hashtable();
		completeTable.Add("data", table);
		
		RequestOnlineService(caller, SERVICE_CALL_STRING, completeTable);
	}
	
	protected override void ProcessWebServiceResults(System.Object results, string url)
	{
	}
	
	protected override void SyncLocalDataWithWebServiceResults()
	{
		
	}	
}
