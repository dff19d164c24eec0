/*
 * Abstract opponent-lookup service whose factories always build an OnlineGetOpponentService; the
 * bool overload sets debugMode only when true, otherwise it stays false.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public abstract class GetOpponentService : ServiceBase {

	public abstract void StartService( MonoBehaviour caller, Hashtable parameters );

	public static GetOpponentService CreateService( bool _debugMode ){
		if( _debugMode ){
			return new OnlineGetOpponentService( _debugMode );
		}
		else{
			return CreateService();
		}
	}
	
	public static GetOpponentService CreateService(){
		GetOpponentService tmpService;
		
		tmpService = new OnlineGetOpponentService();
		
		return tmpService;
	}

}
