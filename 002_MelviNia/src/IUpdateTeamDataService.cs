using UnityEngine;

/// <summary>
/// Changes the team's name and badge. Failures always reach FailedEvent (TeamNameAlreadyExist,
/// TeamNameFormatError).
/// </summary>
[System.Serializable]
public abstract class IUpdateTeamDataService : ServiceBase
{
	public abstract void StartService(MonoBehaviour caller, string teamName, int badge);

	public static IUpdateTeamDataService CreateService(bool _debugMode)
	{
		return new OnlineUpdateTeamDataService(_debugMode);
	}

	public static IUpdateTeamDataService CreateService()
	{
		return new OnlineUpdateTeamDataService();
	}
}
