/*
 * Serializable pair linking a time gate id to a message key.
 */
using UnityEngine;

[System.Serializable]
public class TimeGateLocalNotifyMsgKeys
{
	public TimeGateIds id;
	public string messageKey;
}
