/*
 * Abstract boost-fetching service whose two factories both build an OnlineGetBoostService; passing
 * true only sets debugMode, which suppresses the loading message.
 */
using UnityEngine;

[System.Serializable]
public abstract class GetBoostService : ServiceBase {

	public abstract void StartService( MonoBehaviour caller );

	public static GetBoostService CreateService( bool _debugMode ){
		if( _debugMode ){
			return new OnlineGetBoostService( _debugMode );
		}
		else{
			return CreateService();
		}
	}
	
	public static GetBoostService CreateService(){
		GetBoostService tmpService;
		
		tmpService = new OnlineGetBoostService();
		
		return tmpService;
	}

}
