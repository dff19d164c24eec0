/*
 * Abstract start service for player-versus-player matches; both factories build
 * OnlineStartMatchAgainstPlayerVSPlayerService, and Info re-types the shared info field to the
 * challenge container.
 */
using System.Collections.Generic;
using MelviNia.GameSimulation;

[System.Serializable]
public abstract class IStartMatchAgainstPlayerVsPlayerService : StartMatchService {
	/// <summary>
	/// Both player match kinds share MatchStartInfoAgainstPlayer; this is null until a reply has
	/// been processed.
	/// </summary>
	public new MatchStartInfoAgainstPlayer Info { get { return (MatchStartInfoAgainstPlayer)info; } }

	public abstract void StartService ( UnityEngine.MonoBehaviour caller, List<BoostType> boosts );
	
	public static IStartMatchAgainstPlayerVsPlayerService CreateService( bool _debugMode ){
		if( _debugMode ){
			return new OnlineStartMatchAgainstPlayerVSPlayerService( _debugMode );
		}
		else{
			return CreateService();
		}
	}
	
	public static IStartMatchAgainstPlayerVsPlayerService CreateService(){
		IStartMatchAgainstPlayerVsPlayerService tmpService;
		
		tmpService = new OnlineStartMatchAgainstPlayerVSPlayerService();
		
		return tmpService;
	}

}
