using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MelviNia.Config;

/// <summary>
/// Global parameters are used to hold game-related information, by having this information
/// in a single place it becomes simpler to handle concepts like logging-in or server load balancing.
/// 
/// Global parameters should be initialized at the time of app initiation to any properties that
/// should not depend on a connection with the server.
/// Afterwards, it is possible to initialize any properties that require connecting to webservices.
/// </summary>
public class GlobalParams : MonoBehaviour 
{  
    /// <summary>
    /// Sentinel string for a user id that has not been set.
    /// </summary>
    public const string INVALID_ID = "-1";
	
	/// <summary>
	/// References to the team icons available for this build.
	/// </summary>
	public List<TeamIcons> TeamBadges { get { return ConfigManager.teamIcons; } }
	
	/// <summary>
	/// Index of the team icon that this user has set.
	/// </summary>
	private int teamFlagIndex = 0;

    /// <summary>
    /// Checks if this component has been initialized
    /// </summary>
    private bool isInitialized = false;

    /// <summary>
    /// The user image
    /// </summary>
    public Texture2D UserImage { get; private set; }

    public bool TutorialLostFirstMatch { get; set; }

    public bool TutorialLevelUp { get; set; }

    public DailyRewardInfo DailyRewardData { get; set; }

    public bool HasPendingDailyRewards { get; set; }

    public float NextRealTimeDailyReward { get; set; }

    public GangName CurrentGang { get; set; }

    /// <summary>
    /// Is this a Chinese build?
    /// </summary>
    public bool IsBuildForChinese { get { return Language.CurrentLanguage() == LanguageCode.ZH; } }

    /// <summary>
    /// -1 means no session has been loaded yet.
    /// </summary>
    private int userXP = -1;
    /// <summary>
    /// User xp.
    /// </summary>
    public int UserXP
    {
        get ///< Provides the user experience points.
        {
            return this.userXP;
        }
        set ///< Changes the user experience points.
        {
			UnityLogger.LogS("Updated user xp. Old=" + this.userXP + ", New=" + value, SupressedLogConfigKey.GlobalParams);
            this.userXP = value;
        }
    }

    /// <summary>
    /// -1 appears only before the first assignment, because the setter never stores a negative
    /// value.
    /// </summary>
    private int silverCoins = -1;
    /// <summary>
    /// User silver coins.
    /// </summary>
    public int SilverCoins
    {
        get ///< Provides the user silver coins.
        {
            return this.silverCoins;
        }
        set ///< Changes the user silver coins.
        {
			UnityLogger.LogS("Updated user silver coins. Old=" + this.silverCoins + ", New=" + value, SupressedLogConfigKey.GlobalParams);
            // Negative amounts are stored as 0 with a warning. Example: setting -5 leaves 0 coins.
            if(value < 0)
            {
                Debug.LogWarning("Tried to set a negative value for user silver coins: " + value);
                this.silverCoins = 0;
            }
            else
            {
                this.silverCoins = value;
            }
        }
    }

    private int goldCoins = -1;
    /// <summary>
    /// User gold coins.
    /// </summary>
    public int GoldCoins
    {
        get ///< Provides the user gold coins.
        {
            return this.goldCoins;
        }
        set ///< Changes the user gold coins.
        {
			UnityLogger.LogS("Updated user gold coins. Old=" + this.goldCoins + ", New=" + value, SupressedLogConfigKey.GlobalParams);
            if (value < 0)
            {
                Debug.LogWarning("Tried to set a negative value for user gold coins: " + value);
                this.goldCoins = 0;
            }
            else
            {
                this.goldCoins = value;
            }
        }
    }

    private PrivetorUserData privetorUserData;
    /// <summary>
    /// Stores all necessary user information from the Privetor API
    /// </summary>
    public PrivetorUserData PrivetorUserData
    {
        get
        {
            return privetorUserData;
        }
        set
        {
            privetorUserData = value;
        }
    }
	
	/// <summary>
	/// Access to all configurables for the game.
	/// </summary>
	public ConfigManager ConfigManager 
    {
		get;
		private set;
	}

    /// <summary>
    /// Checks if this is the latest version
    /// </summary>
    public string LastestVersion
    {
        get;
        private set;
    }

    private ServerType GetServerTypeFromDomain(string domain)
    {
        return serverConfiguration.GetServerType(domain);
    }

    private SoundAndGFXConfiguration soundAndGfxConfiguration;

    private ServerConfiguration serverConfiguration;

    OnlineChangeLoginStateService changeLoginStateService;

    /// <summary>
    /// The server domain currently used.
    /// </summary>
    public string DomainPath
    {
        get
        {
            return serverConfiguration.GetDomain(MobileBuiltServer);
        }
    }

    /// <summary>
    /// The brand campaigns' server currently used.
    /// </summary>
    public string CampaignsURL
    {
        get
        {
            return serverConfiguration.GetCampaignsURL(MobileBuiltServer);
        }
    }

    /// <summary>
    /// The server domain currently used.
    /// </summary>
    public string ServiceDomain
    {
        get
        {
            return serverConfiguration.GetServiceDomain(MobileBuiltServer);
        }
    }

    /// <summary>
    /// The id depends only on whether the current language is Chinese, not on the platform.
    /// </summary>
    public string AppiOSID
    {
        get
        {
            // Chinese iOS build
            if (IsBuildForChinese)
            {
                return "854859085";
            }
            // SSS
            return "580558664";
        }
    }

    /// <summary>
    /// China build exclusive - time to show any interstitial except LVL UP
    /// </summary>
    public float TimeToShowChineseInterstitial { get; set; }

    /// <summary>
    /// The asset bundle folder according to the configured server.
    /// </summary>
    public string AssetBundleFolder
    {
        get
        {
            return this.serverConfiguration.GetAssetBundleFolder();
        }
    }

    public bool HasLocalAssetResources
    {
        get
        {
            // Never on the web player. In the editor, only when the debug connection parameters
            // allow it.
            return !Application.isWebPlayer 
                && (!Application.isEditor || EditorDebugParameters.Instance.ConnectionParameters.hasLocalAssetResources);
        }
    }

    /// <summary>
    /// The server type used for reporting data to Privetor
    /// </summary>
    public bool ReportDataToPrivetor
    {
        get
        {
            // Reports only on iPhone, in Latin-language builds, against the Live or Testing
            // server.
            if (Application.platform == RuntimePlatform.IPhonePlayer
                && !MainConfig.Instance.localizationAssetManager.IsNonLatinLanguageBuild)
            {
                return MobileBuiltServer == ServerType.Live
                    || MobileBuiltServer == ServerType.Testing;
            }
            return false;
        }
    }

    /// <summary>
    /// Indication for checking in the domain assgined in the editor or the one that is set from the backoffice
    /// </summary>
    public ServerType MobileBuiltServer = ServerType.Live;
	
	/// <summary>
    /// Gets the server to which the client will connect to.
    /// </summary>
	public ServerType CurrentServerType
    {
        get
        {
            if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                return this.MobileBuiltServer;
            }
            else
            {
                return this.GetServerTypeFromDomain(this.DomainPath);
            }
        }
    } 

    /// <summary>
    /// Provides access to the singleton instance of the class.
    /// </summary>
    public static GlobalParams Instance
    { 
		get;
		private set;
	}

    /// <summary>
    /// Use the configuration for the match total time.
    /// </summary>
    public int MatchTotalTime
    {
        get
        {
            return ConfigManager.configs.matchSim.GetMatchTotalTime(IsBuildForChinese);
        }
    }

    /// <summary>
    /// The first instance becomes the singleton and is the only one that runs Initialize. Later
    /// copies are not registered and not destroyed.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            this.Initialize();

            // Looked up once here. TeamBadges and MatchTotalTime depend on it being found.
            this.GetConfigManager();
        }
    }
	
	/// <summary>
	/// Initializes members which are not linked to a specific server configuration.
	/// Webservice connection will not be enabled after calling this method.
	/// </summary>
	private void Initialize() {
		
		this.serverConfiguration = new ServerConfiguration();
        this.soundAndGfxConfiguration = new SoundAndGFXConfiguration();
        this.changeLoginStateService = new OnlineChangeLoginStateService();

        this.CurrentGang = GangName.Piranhas;

        this.TutorialLostFirstMatch = false;
	}
	
	/// <summary>
	/// Changes all the global params with the info of the given user.
	/// </summary>
	public void Initialize(SessionInformation sessionInfo) {
		// The user id is set first, so OnChangeLoginState below sends the new id.
		this.SetUserID(sessionInfo.userId);
        this.LastestVersion = sessionInfo.latestVersion;
		this.UserXP = sessionInfo.xp;
		this.SilverCoins = sessionInfo.userCurrencies.SilverCoins;
		this.GoldCoins = sessionInfo.userCurrencies.GoldCoins;
        this.CurrentGang = sessionInfo.gang;
        // An unclaimed reward is kept, so a new session does not overwrite it.
        if (DailyRewardData == null || !HasPendingDailyRewards)
        {
            DailyRewardData = sessionInfo.dailyRewardInfo;
        }
        // Absolute time on the realtime clock. Example: realtime 50 with timeleft 3600 gives 3650.
        NextRealTimeDailyReward = Time.realtimeSinceStartup + DailyRewardData.timeleft;
        // Read from the stored data, which may be the older pending reward rather than this
        // session's.
        HasPendingDailyRewards = DailyRewardData.hasGrantedReward;
        Debug.Log("devtrace HasPendingDailyRewards="+ sessionInfo.dailyRewardInfo.hasGrantedReward+";" + HasPendingDailyRewards + ";"+ Instance.HasPendingDailyRewards);

        // Reports state 1 for the user just loaded.
        OnChangeLoginState(false);

        // Set only after a session is applied, so pauses before the first login are ignored.
        this.isInitialized = true;

        //Send Login Info to UC, it can be used for anti addiction management
        CheckSendLoginInfoToUC(sessionInfo);
	} 

    void CheckSendLoginInfoToUC(SessionInformation info) 
    {
        //IAP Service must be initialized before
        if (IAPManager.Instance.IAPPlatform.ID == IAPPlatformID.UC)
        {
            UCPlatform.SubmitExtendData(info.userId, info.playerName, GameData.PlayerDataUtilities.ReturnLevel(Instance.UserXP).ToString(), 1, SelectServerPrecinct.currentServerName);
        }

    }
	
	private void SetUserID(string userId) {
		// Invalid ids are still stored, only with a warning.
		if(Helpers.IsValidId(userId)) {
			if(LocalStorage.LastUsedUserId != userId) {
				UnityLogger.LogS("Setting User id to" + userId, SupressedLogConfigKey.GlobalParams);
				LocalStorage.LastUsedUserId = userId;
			}
			else {
				UnityLogger.LogS("User id " + userId  + " already set", SupressedLogConfigKey.GlobalParams);
			}
		}
		else {
			Debug.LogWarning("Setting an invalid user id");
			LocalStorage.LastUsedUserId = userId;
		}
	}
	
	/// <summary>
	/// Read from LocalStorage, not from a field on this object.
	/// </summary>
	public string UserID {
		get {
			return LocalStorage.LastUsedUserId;
		}
	}
	
	public string TeamName {
		get {
			return LocalStorage.TeamName;
		}
	}
	
	public int TeamFlagIndex {
		get {
			return this.teamFlagIndex;
		}
		set {
			// Negative values are ignored and the previous index is kept.
			if(value > -1) {
				UnityLogger.LogS("Setting team flag index to " + value, SupressedLogConfigKey.GlobalParams);
				this.teamFlagIndex = value;
			}
			else {
				Debug.LogWarning("Trying to set an invalid user name: " + value);
			}
		}
	}

	public bool RuleTheCityEnded {
		get {
            // Storage encoding: 0 means ended. Any other value, including -1, reads as not ended.
            if(LocalStorage.RuleTheCityDone == 0) return true;
            return false;
		}
		set {
			UnityLogger.LogS("Setting Rule The City finish flag to " + value, SupressedLogConfigKey.GlobalParams);
			if(value == true) {
                LocalStorage.RuleTheCityDone = 0;
				// A repetition is added every time true is assigned, even if the city was already
				// ended.
				AchievementManager.Instance.GetAchievement(AchievementID.SSS_King_of_Tuffingham)?.AddRepetition();
			}
            else
            {
                LocalStorage.RuleTheCityDone = -1;
            }

			// The home section is only updated when the main menu exists.
			if (MainMenuManager.Instance) {
				MainMenuManager.Instance.homeSection.RuleTheCityEnded = value;
			}
		}
	}
	
	/// <summary>
	/// Gets wether the service has successfully completed or not
	/// </summary>
	public bool IsInitialized {
		get {
			return this.isInitialized;
		}
	}

    void OnApplicationPause(bool isPause)
    {
        if (!isInitialized) return;

        OnChangeLoginState(isPause);

        if (!isPause)
        {
            // Daily rewards are refreshed on resume only.
            CheckDailyReward();
            MetricHelpers.TrackAppOpened("Came From Background");
        }
    }

    void OnChangeLoginState(bool isPause)
    {
        Hashtable parameters = new Hashtable();
        parameters.Add("brainzid", UserID);
        // 0 means the app went to the background and 1 means it is active.
        int state = isPause ? 0 : 1;
        parameters.Add("state", state);
        changeLoginStateService.StartService(this, parameters);
    }

    void CheckDailyReward()
    {
        if (Helpers.IsInMainMenu == true && MainMenuManager.Instance.dailyRewards != null)
        {
            MainMenuManager.Instance.dailyRewards.UpdateData();
        }
    }

    void GetConfigManager()
    {
        this.ConfigManager = (ConfigManager)FindObjectOfType(typeof(ConfigManager));
        if (this.ConfigManager == null)
        {
            Debug.LogError("ConfigManager component not found");
        }
    }

    public string GetTimeGateLocalNotifyMsg(TimeGateIds id)
    {
        // The first matching id wins. The result is an empty string when no entry matches.
        foreach (TimeGateLocalNotifyMsgKeys keys in timeGateMsgKeys)
        {
            if (keys.id == id)
            {
                return Language.Get(keys.messageKey);
            }
        }

        return string.Empty;
    }

    public TimeGateLocalNotifyMsgKeys[] timeGateMsgKeys;

    public void SetCurrency(CurrencyInfo info)
    {
        SetCurrencyByType(info.currencyType, info.amount);
    }

    public void SetCurrency(CurrencyInfoList infoList)
    {
        foreach (CurrencyInfo info in infoList.list)
        {
            SetCurrencyByType(info.currencyType, info.amount);
        }
    }

    public void SetCurrencyByType(CurrencyType currencyType, int amount)
    {
        // Currency types other than gold and silver are ignored.
        switch (currencyType)
        {
            case CurrencyType.GoldCoins:
                GoldCoins = amount;
                break;
            case CurrencyType.SilverCoins:
                SilverCoins = amount;
                break;
        }
    }

    public int GetUserCurrencyByType(CurrencyType currencyType)
    {
        // Any type other than gold returns silver coins.
        if (currencyType == CurrencyType.GoldCoins)
        {
            return GoldCoins;
        }
        else
        {
            return SilverCoins;
        }
    }

    public Texture2D GetCurrentBadge()
    {
        // TeamFlagIndex must be a valid index into TeamBadges.
        return TeamBadges[TeamFlagIndex].Logo;
    }

    public Texture2D GetCurrentIcon()
    {
        return TeamBadges[TeamFlagIndex].Icon;
    }

    #region SoundAndGFX Settings

    public float SoundFXVol
    {
        get
        {
            return LocalStorage.SoundFxVolumen;
        }
        set
        {
            soundAndGfxConfiguration.SetFxVolumen(value);
        }
    }

    public float MusicVol
    {
        get
        {
            return LocalStorage.MusicVolumen;
        }
        set
        {
            soundAndGfxConfiguration.SetMusicVolumen(value);
        }
    }

    public int GfxQualityLevel
    {
        get
        {
            return LocalStorage.GfxQualityLevel;
        }
        set
        {
            soundAndGfxConfiguration.SetGfxQualityLevel(value);
        }
    }

    public bool IsInternetConnectionAvailable
    {
        get
        {
            return serverConfiguration.IsInternetConnectionAvailable();
        }
    }

    #endregion

    /// <summary>
    /// Retrieves the image for the current user
    /// </summary>
    /// <param name="url">
    /// A <see cref="System.String"/> with the url of the picture
    /// </param>
    public void DownloadUserImage(string url)
    {
        StartCoroutine(SetUserImage(url));
    }

    /// <summary>
    /// Retrieves the image of the user from a url and sets the property
    /// </summary>
    /// <returns>
    /// A <see cref="IEnumerator"/>
    /// </returns>
    /// <param name="url">
    /// A <see cref="System.String"/>
    /// </param>
    private IEnumerator SetUserImage(string url)
    {
        WWW pic = new WWW(url);
        yield return pic;

        if (pic.error != null)
        {
            Debug.Log("Error downloading picture " + pic.url + " - " + pic.error);
        }
        else
        {
            // On a download error, UserImage keeps its previous value.
            UserImage = pic.texture;
        }
    }

}

/// <summary>
/// Serializable so the array can be filled in the inspector.
/// </summary>
[Serializable]
public class TimeGateLocalNotifyMsgKeys
{
    public TimeGateIds id;
    public string messageKey;
}
