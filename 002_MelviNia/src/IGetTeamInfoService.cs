using UnityEngine;

/// <summary>
/// Reads the user's own team: name, badge, stats and members.
/// </summary>
[System.Serializable]
public abstract class IGetTeamInfoService : ServiceBase
{
	public abstract void StartService(MonoBehaviour caller);

	public static IGetTeamInfoService CreateService(bool _debugMode)
	{
		return new OnlineTeamInfoService(_debugMode);
	}

	public static IGetTeamInfoService CreateService()
	{
		return new OnlineTeamInfoService();
	}
}
