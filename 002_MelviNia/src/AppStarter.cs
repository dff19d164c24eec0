/*
 * Drives app startup as a small state machine. Start records launch metrics, sets the frame rate
 * and picks the first state, and then Update acts on that state each frame. In LoadingServices it
 * checks platform requirements and starts the online session, waiting for a Facebook connection
 * first if one is in progress. Session success may show an award panel and may register the user,
 * and then switches to LoadingLevel. LoadingLevel loads the main menu or the tutorial once the
 * loading screen scene can be loaded. Instance is set in Awake by the first object only.
 */
using System.Collections;
using UnityEngine;
using System;
using DateTime = System.DateTime;

public class AppStarter : MonoBehaviour
{
    #region events :=

    /// <summary>
    /// While true, StartSession waits for the network flag and a valid user id on every platform,
    /// not only on Android and iOS. OnLoadingLevel clears it once the first level starts loading.
    /// </summary>
    public bool isAuthChinesePlatform
    {
        get;
        set;
    }

    #endregion

    #region reference to the gameObjects :=
    [SerializeField]
    Texture2D samsungLogo;
    [SerializeField]
    private Promotions promotionsPrefab;
    
    //Google Expansions File
    [SerializeField]
    GooglePlayDonwloadManager googleDownloadManager;
    #endregion

    #region global vars :=
    /// <summary>
    /// Update reads this every frame. None, WaitingForServicesResponse and WaitingForLevelToLoad
    /// have no case there, so Update does nothing while waiting for a callback or for the scene.
    /// </summary>
    private StartState state = StartState.None;
    /// <summary>
    /// While false, StartSessionConnection holds the session request back until an in-progress
    /// Facebook connection finishes.
    /// </summary>
    private bool hadTalvaniaId = false;
    private ChineseNetworksManager chineseNetworksManager;
    #endregion

    #region services :=

    private OnlineSessionStartService sessionStartService = new OnlineSessionStartService();
    private RegisterUserService registerUserService = new RegisterUserService();

    #endregion

    #region public api :=

    [SerializeField]
    private bool hasPushNotifications = true;

    public static AppStarter Instance
    {
        get;
        private set;
    }

    #endregion

    #region config vars

    [SerializeField]
    private int targetFrameRate = 30;

    #endregion

    #region device data
    /// <summary>
    /// Passed to the session start requests in CallSessionStartService and HandleError.
    /// GetDeviceData recreates it if it is null.
    /// </summary>
    private Hashtable deviceData = new Hashtable();
    #endregion
    #region mono	

    /// <summary>
    /// Only the first instance becomes Instance; later instances keep running but are not reachable
    /// through it.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Update does nothing until SetStartState moves the state away from None, so that call comes
    /// last.
    /// </summary>
    void Start()
    {
        //Everything starts here
        PlayVideo();

        if (GlobalParams.Instance.IsBuildForChinese)
        {
            chineseNetworksManager = new ChineseNetworksManager(this);
        }

        SetMetrics();

        Application.targetFrameRate = targetFrameRate;
        SetStartState();

    }

    void SetStartState()
    {
        // With no stored device token and push notifications enabled, startup goes to the device
        // data step. Otherwise it goes straight to loading services.
        if (LocalStorage.DeviceToken == string.Empty && hasPushNotifications)
        {
            state = StartState.ObtainingDeviceData;
            StartNotificationServices();
        }
        else
        {
            state = StartState.LoadingServices;
        }
    }

    private void SetMetrics()
    {
        if (LocalStorage.OnAppLaunched())
        {
            //first time user
            MetricHelpers.FirstAppLaunched();
        }
        // The open event is tracked on every launch, the first one included.
        MetricHelpers.TrackAppOpened("Launched");
    }

    void PlayVideo()
    {
        // The splash video plays only in Chinese builds whose IAP platform is ZQ.
        if (GlobalParams.Instance.IsBuildForChinese && IAPManager.Instance.IAPPlatform.ID == IAPPlatformID.ZQ)
        {
            StartCoroutine(Helpers.PlaySplashScreenVideo());
        }
    }

    void StartNotificationServices()
    {
    }

    void StartSession()
    {
        // On Android and iOS, and while a Chinese platform's account is being bound, this returns with
        // the state unchanged unless the network flag is set and a valid last user id exists. Update
        // then calls it again the next frame.
        if (!ChineseNetworksManager.isConnectChineseNetwork || !Helpers.IsValidId(LocalStorage.LastUsedUserId))
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || isAuthChinesePlatform)
            {
                return;
            }
        }
        // The flag is cleared here, so a later StartSession call waits for it to be set again.
        ChineseNetworksManager.isConnectChineseNetwork = false;
        // Update has no case for this state, so StartSession is not called again on the next
        // frame.
        state = StartState.WaitingForServicesResponse;
        // Chinese builds skip the Facebook check and request the session at once.
        if (GlobalParams.Instance.IsBuildForChinese)
        {
            CallSessionStartService();
        }
        else
        {
            StartSessionConnection();
        }
    }

    void StartSessionConnection()
    {
        bool fbConnecting = SocialNetworkManager.Instance.Facebook.IsConnecting;

        // When a Facebook connection is in progress and no id was held, the session start waits
        // for it. Both handlers unhook themselves and call CallSessionStartService, so the session
        // starts whether Facebook succeeds or fails.
        if (!hadTalvaniaId && fbConnecting)
        {
            SocialNetworkManager.Instance.Facebook.ConnectionSucceededEvent += OnConnectionToFacebookSucceeded;
            SocialNetworkManager.Instance.Facebook.ConnectionFailedEvent += OnConnectionToFacebookFailed;

        }
        else
        {
            CallSessionStartService();
        }
    }

    private void CallSessionStartService()
    {
        // The session handlers are removed on success.
        RegisterEventHandlers();

        // Loading screens are turned off for both services during startup.
        sessionStartService.showLoadingScreen = false;
        registerUserService.showLoadingScreen = false;

        // The last used user id goes with the device data. The result arrives in
        // OnSessionStartSucceeded or OnSessionStartFailed.
        sessionStartService.StartService(this, LocalStorage.LastUsedUserId, GetDeviceData());
    }

    private Hashtable GetDeviceData()
    {
        if (deviceData == null)
        {
            deviceData = new Hashtable();
        }

        return deviceData;
    }

    private void OnConnectionToFacebookSucceeded(SocialNetworkBase fb)
    {
        SocialNetworkManager.Instance.Facebook.ConnectionSucceededEvent -= OnConnectionToFacebookSucceeded;
        SocialNetworkManager.Instance.Facebook.ConnectionFailedEvent -= OnConnectionToFacebookFailed;
        CallSessionStartService();
    }

    private void OnConnectionToFacebookFailed(SocialNetworkBase fb, string error)
    {
        SocialNetworkManager.Instance.Facebook.ConnectionSucceededEvent -= OnConnectionToFacebookSucceeded;
        SocialNetworkManager.Instance.Facebook.ConnectionFailedEvent -= OnConnectionToFacebookFailed;
        CallSessionStartService();
    }

    private void RegisterEventHandlers()
    {
        // Removed first, so a retry through StartSession does not add them twice.
        sessionStartService.SucceededEvent -= OnSessionStartSucceeded;
        sessionStartService.FailedEvent -= OnSessionStartFailed;
        registerUserService.SucceededEvent -= OnRegisterUserSucceeded;
        registerUserService.FailedEvent -= OnRegisterUserFailed;
        sessionStartService.SucceededEvent += OnSessionStartSucceeded;
        sessionStartService.FailedEvent += OnSessionStartFailed;
        sessionStartService.internalErrorHandling = false;

        registerUserService.SucceededEvent += OnRegisterUserSucceeded;
        registerUserService.FailedEvent += OnRegisterUserFailed;
        registerUserService.internalErrorHandling = false;
    }

    void OnSessionStartSucceeded()
    {
        // Only the session handlers are unhooked here; the register user handlers stay attached
        // for the registration step.
        sessionStartService.SucceededEvent -= OnSessionStartSucceeded;
        sessionStartService.FailedEvent -= OnSessionStartFailed;
        GetSamsungAward();
    }

    void GetSamsungAward()
    {
        // When the session carries a samsungAward, an award panel is created and the flow goes on
        // only from its continue callback. Otherwise it goes on at once.
        var sessionInformation = sessionStartService.Info as SessionInformation;
        if (sessionInformation.samsungAward != null)
        {
            Promotions samsungAwardPanel = (Promotions)Instantiate(promotionsPrefab);
            samsungAwardPanel.onContinueEvent = OnContinueSessionStartSucceeded;
            samsungAwardPanel.SetData(sessionInformation.samsungAward,samsungLogo);
        }
        else {
            OnContinueSessionStartSucceeded();
        }
    }

    void OnContinueSessionStartSucceeded()
    {
        // With ReportDataToPrivetor set, the level starts loading only after RegisterUserService
        // answers. Success and failure both move to LoadingLevel.
        if (GlobalParams.Instance.ReportDataToPrivetor)
        {
            registerUserService.StartService(this);
        }
        else
        {
            state = StartState.LoadingLevel;
        }
    }

    void OnSessionStartFailed(WebServiceErrorCodes code, string error)
    {
        // For SnuidDoesNotExist the request is repeated with an empty id and without the device
        // data argument. The handlers stay hooked, so its result comes back here.
        if (code == WebServiceErrorCodes.SnuidDoesNotExist)
        {
            sessionStartService.StartService(this, string.Empty);
        }
        else
        {
            HandleError(code);
        }
    }

    void HandleError(WebServiceErrorCodes code)
    {
        // QueryError repeats the session start request with the same id and device data. Other
        // codes show the internet error popup.
        if (code == WebServiceErrorCodes.QueryError)
        {
            sessionStartService.StartService(this, LocalStorage.LastUsedUserId, GetDeviceData());
        }
        else
        {
            sessionStartService.ShowInternetErrorPopoup();
        }
    }

    void OnRegisterUserSucceeded()
    {
        state = StartState.LoadingLevel;
    }

    /// <summary>
    /// A failed registration still moves on to loading the level, so registration does not hold up
    /// startup.
    /// </summary>
    void OnRegisterUserFailed(WebServiceErrorCodes code, string error)
    {
        state = StartState.LoadingLevel;
    }

    #endregion

    #region update logic :=

    /// <summary>
    /// ObtainingDeviceData and LoadingServices call their handler every frame until something
    /// changes the state.
    /// </summary>
    void Update()
    {
        switch (state)
        {
            case StartState.ObtainingDeviceData:
                OnObtainingDeviceData();
                break;

            case StartState.LoadingServices:
                OnLoadingServices();
                break;

            case StartState.LoadingLevel:
                OnLoadingLevel();
                break;
        }
    }

    void OnObtainingDeviceData()
    {
    }

    void OnLoadingServices()
    {
        VerifyPlatformToStartSession();
    }

    void VerifyPlatformToStartSession()
    {
        // On Google Play, LoadGooglePlayExpansionFile is called with StartSession as the callback.
        // This repeats every frame until the state leaves LoadingServices.
        if (IAPManager.Instance.IAPPlatform.ID == IAPPlatformID.GooglePlay)
        {
            googleDownloadManager.LoadGooglePlayExpansionFile(StartSession);
        }
        else
        {
            CheckRequirementsToStartSession();
        }
    }

    void CheckRequirementsToStartSession()
    {
        // Chinese builds start the session only once LocalStorage.ZqId is non-empty; otherwise the
        // check runs again next frame.
        if (GlobalParams.Instance.IsBuildForChinese)
        {
            CreateZqIdForEditor();
            if (!string.IsNullOrEmpty(LocalStorage.ZqId))
            {
                StartSession();
            }
        }
        else
        {
            StartSession();
        }
    }

    void CreateZqIdForEditor()
    {
    }

    void OnLoadingLevel()
    {
        // Checked every frame until the loading screen scene can be loaded. The first level is
        // then started once, and the move to WaitingForLevelToLoad keeps it from being started
        // again.
        if (Application.CanStreamedLevelBeLoaded(LevelLoader.Instance.loadingScreenScene))
        {
            LoadingFirstLevel();
            state = StartState.WaitingForLevelToLoad;
            isAuthChinesePlatform = false;
        }
    }

    void LoadingFirstLevel()
    {
        // Players who finished the in-game tutorial go to the main menu; others start the tutorial
        // match.
        if (LocalStorage.IsTutorialCompleted(SequencialTutorialIds.InGame))
        {
            LevelLoader.Instance.RestartGameInMainMenuLevel();
        }
        else
        {
            LevelLoader.Instance.StartGameInTutorialMatchLevel();
        }
    }

    #endregion
}
