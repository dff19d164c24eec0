using UnityEngine;

/// <summary>
/// Marks the user's tutorial as completed on the server.
/// </summary>
[System.Serializable]
public abstract class IUpdateTutorialComplete : ServiceBase
{
	public abstract void StartService(MonoBehaviour caller, string userId);

	public static IUpdateTutorialComplete CreateService()
	{
		return new OnlineUpdateTutorialComplete();
	}
}
