/*
 * Asks the server for opponent data and loads the reply into a TeamInformation container. Errors
 * trigger no rollback, and no local state is synced.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Service to get opponent
/// </summary>
public class OnlineGetOpponentService : GetOpponentService {
	private const string SERVICE_CALL_STRING = "c=User&f=getOfflineUsers&p=";

	public OnlineGetOpponentService() {
	}
	
	public OnlineGetOpponentService( bool _debugMode ) {
		debugMode = _debugMode;
	}

	public override void StartService( MonoBehaviour caller, Hashtable parameters ) {
		isVersionIgnored = true;
		
		// Without parameters, only Helpers.UserIdTable is encoded into the URL. With parameters,
		// those pairs go both JSON-encoded in the URL and as POST fields, and the user id table is
		// not added.
		if( parameters == null ){
		    RequestOnlineService(caller, SERVICE_CALL_STRING, Helpers.UserIdTable);	
		}
		else{
			WWWForm form = new WWWForm();
			foreach (object key in parameters.Keys){
				form.AddField(key.ToString(), parameters[key].ToString());
			}	
			RequestOnlineService(caller, SERVICE_CALL_STRING, parameters, form);	
		}
	}
	
	protected override void ProcessWebServiceResults ( object results, string url ) {
	    info = new TeamInformation();
		info.LoadFromHashtable((Hashtable)results);
	}
	
	protected override void ProcessWebServiceRollbackData ( Hashtable rollbackData ) {
	}
}
