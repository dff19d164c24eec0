using System.Collections;
using UnityEngine;

/// <summary>
/// Tells the server whether the user's app is active (state 1) or in the background (state 0).
/// </summary>
[System.Serializable]
public abstract class ChangeLoginStateService : ServiceBase
{
	/// <summary>
	/// parameters: "brainzid" and "state".
	/// </summary>
	public abstract void StartService(MonoBehaviour caller, Hashtable parameters);
}
