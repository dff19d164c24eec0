using UnityEngine;

/// <summary>
/// Replaces a member of the user's team with another avatar.
/// </summary>
[System.Serializable]
public abstract class IUpdateTeamMemberService : ServiceBase
{
	public abstract void StartService(MonoBehaviour caller, string replacedMemberId, string newMemberId);

	public static IUpdateTeamMemberService CreateService(bool _debugMode)
	{
		return new OnlineUpdateTeamMemberService(_debugMode);
	}

	public static IUpdateTeamMemberService CreateService()
	{
		return new OnlineUpdateTeamMemberService();
	}
}
