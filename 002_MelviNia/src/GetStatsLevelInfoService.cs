using System.Collections;
using UnityEngine;

/// <summary>
/// Reads the cost in gold and the required user level of each stat level.
/// </summary>
public class GetStatsLevelInfoService : ServiceBase
{
	private const string SERVICE_CALL_STRING = "c=Game&f=getStatsLevelInfo&p=";

	public GetStatsLevelInfoService()
	{
	}

	public GetStatsLevelInfoService(bool _debugMode)
	{
		debugMode = _debugMode;
	}

	public void StartService(MonoBehaviour caller)
	{
		RequestOnlineService(caller, SERVICE_CALL_STRING, Helpers.UserIdTable);
	}

	protected override void ProcessWebServiceResults(object results, string url)
	{
		info = new StatsLevelInfoList();
		info.LoadFromArrayList((ArrayList)results);
	}
}
