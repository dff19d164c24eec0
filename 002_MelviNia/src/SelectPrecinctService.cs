/*
 * Fetches the server precinct list with a GET to a caller-supplied full URL. No version, token or
 * user id is appended to that URL.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Service to retrieve the list of server precincts
/// </summary>
public class SelectPrecinctService : ServiceBase {
	
	/// <summary>
	/// Constructor
	/// </summary>
	public SelectPrecinctService() {
	}
	
	public void StartService(MonoBehaviour caller, string url){
	    RequestOnlineServiceByFullURL(caller, url, null, null);
	}
	
	protected override void ProcessWebServiceResults ( object results, string url ) {
		UnityLogger.LogS("Result from == " + this + "\n" + MiniJSON.jsonEncode(results), MelviNia.Config.SupressedLogConfigKey.Services);
		
		info = new ServerPrecinctInfoList();
		// A reply that is not a JSON array makes this cast throw, and ServiceBase reports it as
		// invalid results.
		info.LoadFromArrayList((ArrayList)results);
	}
	
	protected override void SyncLocalDataWithWebServiceResults () {
		
	}
}
