/*
 * Fetches the user's story progress by sending only the user id table to getStoryProgress, then
 * loads the reply into a StoryProgressInformation stored in info.
 */
using System.Collections;
using UnityEngine;

public class OnlineStoryProgressService : IStoryProgressService
{
	private const string SERVICE_CALL_STRING = "c=Game&f=getStoryProgress&p=";

	public OnlineStoryProgressService(bool _debugMode)
	{
		debugMode = _debugMode;
	}

	public override void StartService(MonoBehaviour caller)
	{
		RequestOnlineService(caller, SERVICE_CALL_STRING, Helpers.UserIdTable);
	}

	protected override void ProcessWebServiceResults(object results, string url)
	{
		info = new StoryProgressInformation();
		info.LoadFromHashtable((Hashtable)results);
	}
}
