/*
 * Fetches boost information with a request that carries no payload and no version, and parses the
 * reply's boost list into a BoostInfoList.
 */
using UnityEngine;
using System.Collections;

public class OnlineGetBoostService : GetBoostService {
	private const string SERVICE_CALL_STRING = "c=Game&f=versusInformation";
	private const string BOOST_HASHTABLE_KEY = "boosts";

	public OnlineGetBoostService() {
    }
	
	public OnlineGetBoostService( bool _debugMode ) {
		debugMode = _debugMode;
	}
	
	public override void StartService ( MonoBehaviour caller ) {
		isVersionIgnored = true;
		RequestOnlineService( caller, SERVICE_CALL_STRING );
	}

	protected override void ProcessWebServiceResults ( object results, string url ) {
		Hashtable table = results as Hashtable;
		
		info = new BoostInfoList();
		
		// A missing boosts key falls back to an empty ArrayList, giving an empty list.
		info.LoadFromArrayList( (ArrayList)Helpers.ReturnHashtableValue( table , BOOST_HASHTABLE_KEY, new ArrayList() ) );
	}
	
	/// <summary>
	/// Errors undo nothing for this request.
	/// </summary>
	protected override void ProcessWebServiceRollbackData ( Hashtable rollbackData ) {
	}

}
