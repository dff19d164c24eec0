/*
 * Marks which activities the current user already has. StartService keeps the caller's activity
 * list and sends the user id table, and each row of the reply sets isGot on the matching
 * ActivityInfo object, which the caller sees through its own list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[System.Serializable]
public abstract class IGetUserActsStatesService : ServiceBase
{
	public List<ActivityInfo>		activityList		=	new List<ActivityInfo>();


	#region -------service point-------------------------------------------------------------------------
	/// <summary>
	/// Method dedicated to start request for getting game activity of current user
	/// </summary>
	/// <param name="caller"><c>MonoBehaviour</c> instance who call this service</param>
	public abstract void StartService(MonoBehaviour caller, List<ActivityInfo> actList);


	#endregion
	
	
	#region -------service front-end methods-------------------------------------------------------------
	public static IGetUserActsStatesService CreateService()
	{
		IGetUserActsStatesService service	=	new GetUserActsStatesService();
		return service;
	}
	
	#endregion
	
}

public class GetUserActsStatesService : IGetUserActsStatesService {
	
	private const string SERVICE_CALL_STRING = "c=User&f=getUserActivityStatus&p=";

	 
	public override void StartService(MonoBehaviour caller, List<ActivityInfo> actList)
    {
		this.activityList = actList;
		Hashtable parameterTable			=	Helpers.UserIdTable;
		RequestOnlineService(caller,SERVICE_CALL_STRING,parameterTable);
	}
	 
	
	


	protected override void ProcessWebServiceResults(object results,string url)
	{
        // With no stored activities, the reply is not read at all.
        if (activityList == null || activityList.Count == 0)
        {
            return;
        }

		ArrayList rList=results as ArrayList;

		int iCount = activityList.Count;

		foreach (Hashtable item in rList)
		{
			// Missing keys fall back to "0"; a non-numeric value makes int.Parse throw.
			int actId = int.Parse( Helpers.ReturnHashtableValue(item, "ActivityID", "0") as string );
			int state = int.Parse( Helpers.ReturnHashtableValue(item, "status", "0") as string );

			for (int i = 0; i < iCount; i++)
			{
				if (activityList[i].ID == actId)
				{
					// Status 1 sets isGot to true and anything else sets it to false, and only the
					// first activity with that ID changes. Example: ActivityID "7" with status "1"
					// marks activity 7 as got.
					activityList[i].isGot = state == 1 ? true : false;
					break;
				}
			}
		}
	}
	
	
}
