/*
 * Requests player records for a list of user ids. StartService copies the ids into an ArrayList
 * sent as snuidlist, and the reply is loaded into an AvatarInformationList held in the inherited
 * info field.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[System.Serializable]
public abstract class IGetPlayerInfoService : ServiceBase
{
	#region -------service point--------------------------------------------------------------------------
	public abstract void StartService(MonoBehaviour caller,List<string> _ids);
	#endregion
	
	#region -------service front-end methods-------------------------------------------------------------
	public static IGetPlayerInfoService CreateService()
	{
		IGetPlayerInfoService service	=	new OnlinePlayerInfoService();
		return service;
	}
	#endregion
}

public class OnlinePlayerInfoService : IGetPlayerInfoService
{
    private const string SERVICE_CALL_STRING = "c=User&f=getUsers&p=";

    public override void StartService(MonoBehaviour caller, List<string> _ids)
    {
        ArrayList list					= new ArrayList();
        
        // A null list throws here, before any request is sent.
        foreach (string id in _ids)
        {
            list.Add(id);
        }

        Hashtable paramTable			= new Hashtable();
        paramTable.Add("snuidlist", list);
        RequestOnlineService(caller, SERVICE_CALL_STRING, paramTable);
    }

	
	protected override void ProcessWebServiceResults(object results,string url)
	{
		info						= new AvatarInformationList();
		// The direct cast throws InvalidCastException if the reply is not an ArrayList.
		info.LoadFromArrayList((ArrayList)results);
	}

	/// <summary>
	/// Empty, so the results stay in info and nothing local is updated.
	/// </summary>
	protected override void SyncLocalDataWithWebServiceResults()
	{
	}
}
