/*
 * Starts a challenge match against another player through CallService and parses the reply into
 * the container the Info property casts to.
 */
using System.Collections.Generic;
using MelviNia.GameSimulation;

public class OnlineStartMatchAgainstPlayerService : IStartMatchAgainstPlayerService {
	
	public OnlineStartMatchAgainstPlayerService() {
	}
	
	public OnlineStartMatchAgainstPlayerService(bool _debugMode) {
		debugMode = _debugMode;
	}

	public override void StartService ( UnityEngine.MonoBehaviour caller, List<BoostType> boosts ) {
		// The opponent id comes from MatchInitInfo, but the match type is fixed to PlayChallenge
		// rather than read from it.
		CallService( caller, LevelLoader.Instance.MatchInitInfo.OpponentTalvaniaId, MatchTypesEnum.PlayChallenge.ToString(), boosts );
	}

	protected override void ProcessWebServiceResults ( object results, string url ) {
		info = new MatchStartInfoAgainstPlayer();
		info.LoadFromHashtable((System.Collections.Hashtable)results);
	}
}
