using UnityEngine;

/// <summary>
/// The device's native tools: app version, icon badge and local notifications, called on the
/// device plugin. In the editor the version is the one the game is built with.
/// </summary>
public static class TalvaniaTools
{
	private const string PLUGIN_CLASS = "com.talvania.tools.TalvaniaTools";
	private const string EDITOR_BUNDLE_VERSION = "1.0.0";

	private static AndroidJavaClass plugin;

	private static AndroidJavaClass Plugin
	{
		get
		{
			if (plugin == null)
			{
				plugin = new AndroidJavaClass(PLUGIN_CLASS);
			}
			return plugin;
		}
	}

	/// <summary>
	/// "major.minor.patch", optionally followed by "-" and a suffix.
	/// </summary>
	public static string getBundleVersion()
	{
		if (Application.isEditor)
		{
			return EDITOR_BUNDLE_VERSION;
		}
		return Plugin.CallStatic<string>("getBundleVersion");
	}

	public static void SetBadgeCount(int count)
	{
		Plugin.CallStatic("setBadgeCount", count);
	}

	public static void ScheduleLocalNotification(string title, string message, string ticker, int delaySeconds, int id, string smallIcon)
	{
		Plugin.CallStatic("scheduleLocalNotification", title, message, ticker, delaySeconds, id, smallIcon);
	}

	public static void CancelLocalNotification(int id)
	{
		Plugin.CallStatic("cancelLocalNotification", id);
	}
}
