using UnityEngine;

/// <summary>
/// Reads the user's progress in the story mode (rule the city).
/// </summary>
[System.Serializable]
public abstract class IStoryProgressService : ServiceBase
{
	public abstract void StartService(MonoBehaviour caller);

	public static IStoryProgressService CreateService(bool _debugMode)
	{
		return new OnlineStoryProgressService(_debugMode);
	}

	public static IStoryProgressService CreateService()
	{
		return new OnlineStoryProgressService(false);
	}
}
