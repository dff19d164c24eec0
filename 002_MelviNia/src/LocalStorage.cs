/*
 * Wraps PlayerPrefs with typed accessors for settings, tokens, tutorial and metric flags, and time
 * gates. Keys for user-scoped values are prefixed with GlobalParams.Instance.UserID and an
 * underscore, so each user reads a separate set, while unscoped keys such as volumes, language and
 * tokens are shared by the device. SetTimeGate writes a time gate as a saved info object plus an
 * absolute end time. GetTimeGateState later turns that end time back into seconds left and a
 * state.
 */
using UnityEngine;
using System;

public enum TimeGateState
{
	NotInUse = 0,
	Active	 = 1,
	TimedOut = 2,
	/// <summary>
	/// These aliases share values with Active and TimedOut, so comparisons treat them as the same
	/// state.
	/// </summary>
	WaitingForTime = Active,
	WaitingForClaim = TimedOut
}

public static class LocalStorage
{
	#region player preference keys
	
	// Setting keys
	private const string MUSIC_VOLUMEN_KEY 		= "MusicVolumen";
	private const string SOUND_FX_VOLUMEN_KEY 	= "SoundFxVolumen";
	public const string QUALITY_SETTINGS_KEY 	= "QualitySettings";

	// Other
	public const  string LANGUAGE_SETTINGS_KEY = "LanguageSettings";
	public const  string DEFAULT_NAME 		 = "TEAM_NAME_DEFAULT_INITIALIZE_NAME";
	public const  string DEVICE_TOKEN		 = "DeviceToken";
    private const string TIME_GATE_INFO_KEY	 = "TimeGateInfo";
    private const string TIME_GATE_END_TIME_KEY	 = "TimeGateEndTime";
    private const string APP_EVER_LAUNCHED_KEY	 = "WasAppEverLaunched";
    private const string HAS_EVER_LOGGED_ON_FB_KEY	 = "HasEverLoggedInOnFacebook";
    private const string LAST_REPORT_DATE_KEY	 = "LastMetricReportDate_";
    private const string RULE_THE_CITY_DONE_KEY	 = "ruleTheCityDone";
	
#endregion	
	private const string ZQ_ID = "zqId";
	private const string ZQ_USER_ID = "zqUserId";
	
	public static string ZqId
	{
		get {return PlayerPrefs.GetString(GlobalParams.Instance.UserID + "_" + ZQ_ID, string.Empty);}
		set {PlayerPrefs.SetString(GlobalParams.Instance.UserID + "_" + ZQ_ID, value);}
	}
	
	public static string ZqUserId 
	{
		get 
		{
			// In the editor an unset id yields a fresh GUID on every read, because the default is
			// never stored; on devices it yields an empty string.
			string defaultUID = Application.isEditor ? Guid.NewGuid().ToString() : string.Empty;
			return PlayerPrefs.GetString(GlobalParams.Instance.UserID + "_" + ZQ_USER_ID, defaultUID);
		}
		set {PlayerPrefs.SetString(GlobalParams.Instance.UserID + "_" + ZQ_USER_ID, value);}
	}
	
	public static void ClearZQUser()
	{
		PlayerPrefs.DeleteKey(GlobalParams.Instance.UserID + "_" + ZQ_USER_ID);
		PlayerPrefs.DeleteKey(GlobalParams.Instance.UserID + "_" + ZQ_ID);
	}

	private const string SERVER_TOKEN = "ServerToken";

	public static string ServerToken
	{
		get { return PlayerPrefs.GetString(SERVER_TOKEN, "-1"); }
		set
		{
			// Empty values are ignored, so an existing token is kept; an unset token reads as
			// "-1".
			if( value != string.Empty )
			{
				PlayerPrefs.SetString(SERVER_TOKEN, value);
			}
		}
	}
	
	private const string PLATFORM_TOKEN = "PlatformToken";
	
	
	public static string PlatformToken
	{
		get { return PlayerPrefs.GetString(PLATFORM_TOKEN, "-1"); }
		set
		{	
			if( value != string.Empty )
			{
				PlayerPrefs.SetString(PLATFORM_TOKEN, value);
			}
		}
	}
	
	
	private const string COINCOUNT_KEY = "CoinCount";
	
	public static string CoinCount
	{
		// The count is kept as a string; an unset value reads as empty, and setting empty leaves
		// the stored value unchanged.
		get { return PlayerPrefs.GetString(COINCOUNT_KEY, string.Empty); }
		set
		{
			if( value != string.Empty )
			{
				PlayerPrefs.SetString(COINCOUNT_KEY, value);
			}
		}
	}
	
	public static int RuleTheCityDone
	{
		// Reads -1 for a user who has no stored value.
		get {return PlayerPrefs.GetInt(GlobalParams.Instance.UserID + "_" +RULE_THE_CITY_DONE_KEY, -1);}
		set {PlayerPrefs.SetInt(GlobalParams.Instance.UserID + "_" +RULE_THE_CITY_DONE_KEY, value);}
	}
	
	public static string SelectedLanguage 
	{
		get{return PlayerPrefs.GetString(LANGUAGE_SETTINGS_KEY, string.Empty);}
		set{PlayerPrefs.SetString(LANGUAGE_SETTINGS_KEY, value);}
	}
	
	public static bool RateThisGameMessage
	{
		// Stored as 1 or 0; a missing key reads as false.
		get{return PlayerPrefs.GetInt(RATE_GAME_MESSAGE_KEY, 0) != 0;}
		set{PlayerPrefs.SetInt(RATE_GAME_MESSAGE_KEY, value ? 1 : 0);}
	}
	
	public static float MusicVolumen 
	{
		get {return PlayerPrefs.GetFloat(MUSIC_VOLUMEN_KEY, 0.5f);}
		set {PlayerPrefs.SetFloat(MUSIC_VOLUMEN_KEY, value);}
	}

	public static float SoundFxVolumen 
	{
		get {return PlayerPrefs.GetFloat(SOUND_FX_VOLUMEN_KEY, 0.7f);}
		set {PlayerPrefs.SetFloat(SOUND_FX_VOLUMEN_KEY, value);}
	}

	public static int GfxQualityLevel
	{
		get {return PlayerPrefs.GetInt(QUALITY_SETTINGS_KEY, 0);}
		set {PlayerPrefs.SetInt(QUALITY_SETTINGS_KEY, value);}
	}
	
	#region Social Network Connection
	private const string SOCIAL_NETWORK_CONNECTION_KEY = "SocialNetworkSuggestion";
	
	public static void RemoveSuggestedSNConnectionKey()
	{
		PlayerPrefs.DeleteKey(SOCIAL_NETWORK_CONNECTION_KEY);
	}
	
	/// <summary>
	/// Only one time we will show social network connection suggestion
	/// </summary>
	public static bool IsSuggestedSNConnectionShowed()
	{
		return PlayerPrefs.GetInt(SOCIAL_NETWORK_CONNECTION_KEY, 0) != 0;
	}
	
	public static void SetSuggestedSNConnectionShowed()
	{
		PlayerPrefs.SetInt(SOCIAL_NETWORK_CONNECTION_KEY, 1);
	}
	#endregion
	
	#region Sequential tutorial
	public const string TUTORIAL_COMPLETED_KEY = "TutorialCompleted_";
	
	public static bool IsTutorialCompleted(SequencialTutorialIds id)
	{
		// Keyed per tutorial id name, as TutorialCompleted_ followed by the id, and shared by all
		// users.
		return PlayerPrefs.GetInt(TUTORIAL_COMPLETED_KEY + id.ToString(), 0) != 0;
	}
	
	public static void SetTutorialCompleted(SequencialTutorialIds id)
	{
		PlayerPrefs.SetInt(TUTORIAL_COMPLETED_KEY + id.ToString(), 1);
	}
	#endregion
	
	#region MetricControl
	//return if the app was opened for first time
	public static bool OnAppLaunched()
	{
		// True only on the first call ever on this device, because the flag is set right away.
		bool firstOpenning = PlayerPrefs.GetInt(APP_EVER_LAUNCHED_KEY, 0) == 0;
		if(firstOpenning) PlayerPrefs.SetInt(APP_EVER_LAUNCHED_KEY, 1);
		return firstOpenning;
	}
	
	public static bool OnLoggedInOnFacebook(string fbId)
	{
		string key = fbId + HAS_EVER_LOGGED_ON_FB_KEY;
		//support for old users
		if(PlayerPrefs.GetInt(HAS_EVER_LOGGED_ON_FB_KEY, 0) != 0)
		{
			PlayerPrefs.DeleteKey(HAS_EVER_LOGGED_ON_FB_KEY);
			PlayerPrefs.SetInt(key, 1);
		}
		
		// True once per Facebook id; later calls for the same id return false.
		bool firstLogin = PlayerPrefs.GetInt(key, 0) == 0 ;
		if(firstLogin) PlayerPrefs.SetInt(key, 1);
		return firstLogin;
	}
	
	public static DateTime GetMetricsReportDate(string eventName)
	{
		string key =  GlobalParams.Instance.UserID + "_" + LAST_REPORT_DATE_KEY + eventName;
		
		if(PlayerPrefs.HasKey(key))
		{
			return DateTime.Parse(PlayerPrefs.GetString(key));
		}
		// Without a stored date, a fixed early date is returned, which is older than any date
		// written by SetMetricsReportDate.
		return new DateTime(2000, 1,1);
	}
	
	public static void SetMetricsReportDate(string eventName)
	{
		string key =  GlobalParams.Instance.UserID + "_" + LAST_REPORT_DATE_KEY + eventName;
		
		// Stored in the local time string format that GetMetricsReportDate parses back.
		PlayerPrefs.SetString(key, DateTime.Now.ToString());
	}
	
	public static void SetTimeGate(TimeGateIds id, TimegateInfo info)
    {
		info.SaveToLocalStorage(GlobalParams.Instance.UserID + "_" + id + "_" + TIME_GATE_INFO_KEY);
        // An absolute end time is stored, so the remaining time keeps counting down while the app
        // is closed.
        DateTime endTime = DateTime.Now.AddSeconds(info.timeLeftInSeconds);
        PlayerPrefs.SetString(GlobalParams.Instance.UserID + "_" + id + "_" + TIME_GATE_END_TIME_KEY, endTime.ToString());
		
		if(info.timeLeftInSeconds > 0)
		{
			string msg = GlobalParams.Instance.GetTimeGateLocalNotifyMsg(id);
			if(msg != string.Empty)
			{
				int notificationId = Helpers.GetNotificationIdFromTimeGateId(id);
				// Any notification already scheduled under this id is cancelled before the new one
				// is scheduled for the full time left.
				Helpers.CancelLocalNotification(msg, notificationId);
				Helpers.ScheduleLocalNotification(msg, info.timeLeftInSeconds, notificationId);
			}
			else
			{
				Debug.LogWarning(id + " doesn't have local notification message.");
			}
		}
    }
	
	public static void ClearTimeGate(TimeGateIds id)
	{
		// Only the end-time key is removed and the saved info stays. GetTimeGateState checks the
		// end-time key first, so the gate then reads NotInUse.
		PlayerPrefs.DeleteKey(GlobalParams.Instance.UserID + "_" + id + "_" + TIME_GATE_END_TIME_KEY);
		
		string msg = GlobalParams.Instance.GetTimeGateLocalNotifyMsg(id);
		if(msg != string.Empty)
		{
			Helpers.CancelLocalNotification(msg, Helpers.GetNotificationIdFromTimeGateId(id));
		}
	}

    /// <summary>
    /// Convenience overload that discards the loaded info.
    /// </summary>
    public static TimeGateState GetTimeGateState(TimeGateIds id)
    {
        TimegateInfo info;
        return GetTimeGateState(id, out info);
    }

    public static TimeGateState GetTimeGateState(TimeGateIds id, out TimegateInfo info)
    {
        string key = GlobalParams.Instance.UserID + "_" + id + "_" + TIME_GATE_END_TIME_KEY;
        // No end-time key means the gate was never set or was cleared, so the result is NotInUse
        // with null info.
        if (PlayerPrefs.HasKey(key))
        {
			String infoKey = GlobalParams.Instance.UserID + "_" + id + "_" + TIME_GATE_INFO_KEY;
			switch(id)
			{
				default: Debug.LogError("unrecongnized time gate id: " + id); info = null; break;
			}
			if(info!=null)
			{
				info.LoadFromLocalStorage(infoKey);
				DateTime endTime = DateTime.Parse(PlayerPrefs.GetString(key));
				// Seconds left are truncated and clamped at zero. For example, an end time 90.7
				// seconds ahead gives 90 and Active; one already passed gives 0 and TimedOut.
				int timeLeft = (int)(endTime - DateTime.Now).TotalSeconds;
				info.timeLeftInSeconds = Mathf.Max(timeLeft, 0);
				return info.timeLeftInSeconds > 0 ? TimeGateState.Active : TimeGateState.TimedOut;
			}
			else
			{
				return TimeGateState.NotInUse;
			}
        }
        info = null;
        return TimeGateState.NotInUse;
    }
	#endregion
	
	public static string LastUsedUserId {
		get { return PlayerPrefs.GetString(LAST_USED_USER_ID_KEY, "-1"); }
		set { PlayerPrefs.SetString(LAST_USED_USER_ID_KEY, value); }
	}
	
	public static string TeamName {
		// An unset name falls back to the localized default-name text.
		get { return PlayerPrefs.GetString(CHINESE_TEAM_NAME, Language.Get(DEFAULT_NAME)); }
		set { PlayerPrefs.SetString(CHINESE_TEAM_NAME, value); }
	}
	
	private const string LAST_USED_USER_ID_KEY = "LastUsedUserId";
	
	public const string RATE_GAME_MESSAGE_KEY = "RateThisGame";

	private const string CHINESE_TEAM_NAME = "ChineseTeamName";
	
	public static string DeviceToken
	{
		get { return "N/A";} 
		set {PlayerPrefs.SetString(DEVICE_TOKEN, value);}
	}
}
