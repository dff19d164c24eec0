/*
 * Requests the leaderboard and parses the reply into a LeaderBoardInfoList held in info; nothing
 * is written back to local data.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Service to retrieve the leaderboard
/// </summary>
public class GetLeaderBoardService : ServiceBase {
	private const string SERVICE_CALL_STRING = "c=User&f=getLeaderBoard&p=";

    public GetLeaderBoardService() {
    }

    public GetLeaderBoardService(bool _debugMode) {
        debugMode = _debugMode;
    }

    public void StartService(MonoBehaviour caller, Hashtable parameter) {
		isVersionIgnored = true;
		
		// A null table becomes an empty one, which adds no p= payload. Otherwise the same pairs
		// are sent twice: JSON-encoded in the URL and as POST form fields.
		if( parameter == null ){
		    RequestOnlineService(caller, SERVICE_CALL_STRING, new Hashtable());
		}
		else{
			WWWForm form = new WWWForm();
			foreach (object key in parameter.Keys){
				form.AddField(key.ToString(), parameter[key].ToString());
			}	
			
		    RequestOnlineService(caller, SERVICE_CALL_STRING, parameter, form);
		}
    }

    protected override void ProcessWebServiceResults(object results, string url) {
        info = new LeaderBoardInfoList();

        info.LoadFromHashtable((Hashtable)results);
    }
    
    
    protected override void SyncLocalDataWithWebServiceResults() {
    }

}
