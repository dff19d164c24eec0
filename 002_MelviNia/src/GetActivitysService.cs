/*
 * Fetches the game activity list. StartService sends the User getActivity call with no parameters,
 * and ActivitysContainerInformation parses the reply into activityList, which starts empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[System.Serializable]
public abstract class IGetActivitysService : ServiceBase
{
	public List<ActivityInfo>		activityList		=	new List<ActivityInfo>();


	#region -------service point-------------------------------------------------------------------------
	/// <summary>
	/// Method dedicated to start request for getting game activity of current user
	/// </summary>
	/// <param name="caller"><c>MonoBehaviour</c> instance who call this service</param>
	public abstract void StartService(MonoBehaviour caller);


	#endregion
	
	
	#region -------service front-end methods-------------------------------------------------------------
	public static IGetActivitysService CreateService()
	{
		IGetActivitysService service	=	new GetActivitysService();
		return service;
	}
	
	#endregion
	
}

public class GetActivitysService : IGetActivitysService {
	
	private const string SERVICE_CALL_STRING = "c=User&f=getActivity";
	
	 
	public override void StartService(MonoBehaviour caller)
    {
		RequestOnlineService(caller,SERVICE_CALL_STRING);
	}
	 
	
	


	protected override void ProcessWebServiceResults(object results,string url)
	{
		// If the reply is not an ArrayList, rList is null and is passed on as null.
		ArrayList rList=results as ArrayList;
		info=new ActivitysContainerInformation();
		info.LoadFromArrayList(rList);
		// activityList is replaced by the container's list rather than merged, and the container
		// stays in the inherited info field.
		this.activityList		=	(info as ActivitysContainerInformation).activitysList;
	}
	
	
}
