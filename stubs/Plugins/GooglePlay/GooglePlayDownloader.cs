// Stand-in for the Google Play expansion-file (OBB) downloader plugin. Expansion files exist only on an Android
// device; here there is none, so no path is found and a fetch starts nothing.
using UnityEngine;

public static class GooglePlayDownloader
{
	public static bool RunningOnAndroid()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	public static string GetExpansionFilePath()
	{
		return null;
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		return null;
	}

	public static void FetchOBB()
	{
		Debug.Log("GooglePlayDownloader: no expansion file download off a device");
	}
}
