using UnityEngine;

/// <summary>
/// What a service call needs to be sent again: url, optional form and the MonoBehaviour that hosts it.
/// </summary>
public struct OnlineServiceCallData
{
	public string url;
	public WWWForm form;
	public MonoBehaviour caller;
}
