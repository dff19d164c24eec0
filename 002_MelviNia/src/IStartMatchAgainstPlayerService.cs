/*
 * Abstract start service for challenge matches against another player; both factories build
 * OnlineStartMatchAgainstPlayerService, and Info re-types the shared info field.
 */
using System.Collections.Generic;
using MelviNia.GameSimulation;

[System.Serializable]
public abstract class IStartMatchAgainstPlayerService : StartMatchService {
	/// <summary>
	/// Returns null until ProcessWebServiceResults has assigned info.
	/// </summary>
	public new MatchStartInfoAgainstPlayer Info { get { return (MatchStartInfoAgainstPlayer)info; } }

	public abstract void StartService ( UnityEngine.MonoBehaviour caller, List<BoostType> boosts );
	
	public static IStartMatchAgainstPlayerService CreateService( bool _debugMode ){
		if( _debugMode ){
			return new OnlineStartMatchAgainstPlayerService( _debugMode );
		}
		else{
			return CreateService();
		}
	}
	
	public static IStartMatchAgainstPlayerService CreateService(){
		IStartMatchAgainstPlayerService tmpService;
		
		tmpService = new OnlineStartMatchAgainstPlayerService();
		
		return tmpService;
	}

}
