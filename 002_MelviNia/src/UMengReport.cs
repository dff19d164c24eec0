/*
 * Forwards analytics calls to a Java plugin class on Android. Awake returns early in the OSX and
 * Windows editors. Everywhere else it creates the plugin class and initializes it with an empty
 * app key and the isDebug flag. OnApplicationPause forwards pause and resume, and static methods
 * report events, timed events and page views. The event and page methods repeat the editor check
 * themselves, but YMOnResume, YMOnPause and YMInit do not. Those three need Awake to have run on a
 * non-editor platform first.
 */
using UnityEngine;

public class UMengReport : MonoBehaviour {
	/// <summary>
	/// Static and null until Awake runs outside the editor. Every CallStatic goes through it.
	/// </summary>
	private static AndroidJavaClass UmPlugins;
	
	public bool isDebug = true;
  	public void Awake()
    {
		if(UnityEngine.Application.platform == RuntimePlatform.OSXEditor ||
	   UnityEngine.Application.platform == RuntimePlatform.WindowsEditor)
		  {
		   return;
		  }
		UmPlugins = new AndroidJavaClass("com.cjx.um.UmPlugins");
		// Initializes through the same Java "Init" method that YMInit calls.
		YMInitWithChannelID(string.Empty,0, "android",isDebug);
    }
	
	 void OnApplicationPause (bool b_isPause)
    {
		if(UnityEngine.Application.platform == RuntimePlatform.OSXEditor ||
	   UnityEngine.Application.platform == RuntimePlatform.WindowsEditor)
		  {
		   return;
		  }
		if(!b_isPause)
		{
      		// OnApplicationPause keeps the editor check, so these calls only happen where the
      		// plugin class exists.
      		YMOnResume();
		}
		else
		{
			YMOnPause();
		}
    }
	
	void Update()
	{
	}
	public static void YMOnResume()
	{
		Debug.Log("YMOnResume");
		UmPlugins.CallStatic("OnResume");
	}
	
	public static void YMOnPause()
	{
		Debug.Log("YMOnPause");
		UmPlugins.CallStatic("OnPause");
	}
	
	public static void YMInit(string appkey, bool idDebug)
	{
		UmPlugins.CallStatic("Init",appkey, idDebug);
	}
	
	/// <summary>
	/// Report policy values. Awake passes the raw int 0, which equals REALTIME.
	/// </summary>
	public enum Enum_YMReportPlolicy
	{
	    REALTIME = 0,
	    BATCH = 1,
	    SENDDAILY = 4,
	    SENDWIFIONLY = 5,
	    SEND_INTERVAL = 6,
	    SEND_ON_EXIT = 7,
	}
	public static void YMInitWithChannelID(string appkey, int reportPolicy, string channelID, bool isDebug)
    {
		UmPlugins.CallStatic("Init", appkey, isDebug);
	}
	
	/// <param name='eventID'>
	/// 统计id
	/// </param>
	public static void YMEventReport(string eventID) 
	{
		// Every reporting method has this editor guard, so calls made in the editor are dropped
		// before they touch the null plugin class.
		if(UnityEngine.Application.platform == RuntimePlatform.OSXEditor ||
	   		UnityEngine.Application.platform == RuntimePlatform.WindowsEditor )
	   		{
	       		return;
	   		}
		UmPlugins.CallStatic("EventReport", eventID);
		
	}
	
	/// <param name='eventID'>
	/// 统计id
	/// </param>
	/// <param name='label'>
	/// 自定义标签
	/// </param>
	public static void YMEventReportWithLabel(string eventID, string label) 
	{
		if(UnityEngine.Application.platform == RuntimePlatform.OSXEditor ||
	   		UnityEngine.Application.platform == RuntimePlatform.WindowsEditor )
	   		{
	       		return;
	   		}
		UmPlugins.CallStatic("EventReportWithLabel", eventID, label);
		
	}
	
	/// <summary>
	/// Begin and End are forwarded independently, and nothing here checks that they come in
	/// matching pairs.
	/// </summary>
	public static void YMEventBegin(string eventID)
	{
		if(UnityEngine.Application.platform == RuntimePlatform.OSXEditor ||
	   		UnityEngine.Application.platform == RuntimePlatform.WindowsEditor )
	   		{
	       		return;
	   		}
		UmPlugins.CallStatic("EventBegin", eventID);
	}
	
	public static void YMEventEnd(string eventID)
	{
		if(UnityEngine.Application.platform == RuntimePlatform.OSXEditor ||
	   		UnityEngine.Application.platform == RuntimePlatform.WindowsEditor )
	   		{
	       		return;
	   		}
		UmPlugins.CallStatic("EventEnd", eventID);
	}
	/// <summary>
	/// Page begin and end calls follow the same pattern as event begin and end, keyed by pageID.
	/// </summary>
	public static void YMPageBegin(string pageID)
	{
		if(UnityEngine.Application.platform == RuntimePlatform.OSXEditor ||
	   		UnityEngine.Application.platform == RuntimePlatform.WindowsEditor )
	   		{
	       		return;
	   		}
		UmPlugins.CallStatic("PageBegin", pageID);
	}
	public static void YMPageEnd(string pageID)
	{
		if(UnityEngine.Application.platform == RuntimePlatform.OSXEditor ||
	   		UnityEngine.Application.platform == RuntimePlatform.WindowsEditor )
	   		{
	       		return;
	   		}
		UmPlugins.CallStatic("PageEnd", pageID);
	}
}
