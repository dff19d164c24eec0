/*
 * Starts a player-versus-player match through CallService and parses the reply into the container
 * the Info property casts to.
 */
using System.Collections.Generic;
using MelviNia.GameSimulation;

public class OnlineStartMatchAgainstPlayerVSPlayerService : IStartMatchAgainstPlayerVsPlayerService {
	
	public OnlineStartMatchAgainstPlayerVSPlayerService() {
	}
	
	public OnlineStartMatchAgainstPlayerVSPlayerService(bool _debugMode) {
		debugMode = _debugMode;
	}

	public override void StartService ( UnityEngine.MonoBehaviour caller, List<BoostType> boosts ) {
		// The opponent id comes from MatchInitInfo, while the match type is fixed to
		// PlayerVsPlayer whatever MatchInitInfo says.
		CallService( caller, LevelLoader.Instance.MatchInitInfo.OpponentTalvaniaId, MatchTypesEnum.PlayerVsPlayer.ToString(), boosts );
	}

	protected override void ProcessWebServiceResults ( object results, string url ) {
		info = new MatchStartInfoAgainstPlayer();
		info.LoadFromHashtable((System.Collections.Hashtable)results);
	}
}
