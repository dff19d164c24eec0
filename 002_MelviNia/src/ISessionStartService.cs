using System.Collections;
using UnityEngine;

/// <summary>
/// Starts the user's session on the server.
/// </summary>
[System.Serializable]
public abstract class ISessionStartService : ServiceBase
{
	/// <summary>
	/// An empty or invalid user id asks the server for a new user.
	/// </summary>
	public abstract void StartService(MonoBehaviour caller, string userId, Hashtable deviceData);

	public void StartService(MonoBehaviour caller, string userId)
	{
		StartService(caller, userId, new Hashtable());
	}
}
