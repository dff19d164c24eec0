/*
 * Starts a match against the CPU through StartMatchService.CallService and parses the reply into a
 * MatchStartInfoAgainstCpu.
 */
using System.Collections.Generic;
using MelviNia.GameSimulation;

public class OnlineStartMatchAgainstCpuService : IStartMatchAgainstCpuService {
	
	public OnlineStartMatchAgainstCpuService() {
	}
	
	public OnlineStartMatchAgainstCpuService(bool _debugMode) {
		debugMode = _debugMode;
	}

	public override void StartService ( UnityEngine.MonoBehaviour caller, List<BoostType> boosts ) {
		// No opponent exists here, so an empty oppbrainzid is sent; the match type is read from
		// the current MatchInitInfo.
		CallService(caller, string.Empty, LevelLoader.Instance.MatchInitInfo.Type.ToString(), boosts);
	}

	protected override void ProcessWebServiceResults ( object results, string url ) {
		info = new MatchStartInfoAgainstCpu();
		info.LoadFromHashtable((System.Collections.Hashtable)results);
	}
}
