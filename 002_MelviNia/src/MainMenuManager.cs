/*
 * Drives the main menu scene: it loads the team, builds the home screen and routes top bar, boost
 * and validation events to the right panels. Start creates a TeamLoaderForMainMenu, first opening
 * an online session when running in the editor without initialized params. The loader's success
 * stores skills and the pending challenge count and then runs InitializeMenu. InitializeMenu
 * schedules MainMenuLoadingComplete 0.1 seconds later, and that method sets HasInitialized. Until
 * HasInitialized is set, ActivateHomePanel does nothing. Instance and MenuData are available to
 * other scripts once Awake has run on the first manager.
 */
using System;
using System.Collections;

using UnityEngine;

using MetricsHelpers = MetricHelpers;



public class MainMenuManager : SceneManagerBase
{
	public HomePlayerNames homeNames;

	public TopBar topBar;

	public GameObject sectionContainer;

	public GameObject contentContainer;

	public HomeSection homeSection;

	public TeamSection teamSection;

	public PlayModeSectionBase ruleTheCitySection;

	public PlayModeSectionBase rivalsSection;

	public PlayModeSectionBase exhibitionMatchSection;

	public RuleTheCityContent ruleTheCityContent;

	public GameOptions settingsContent;

	public GetMoreCoins getMoreCoins;

	public BoostsContent boostContent;

	public ActivityPanel activityContent;

	public string inviteFriendsKey;

	public DailyRewardsController dailyRewards;

	public string meLabelKey = "ME_HOME_LABEL";

	public string botLabelKey = "BOT_HOME_LABEL";

	public int minEnergyForPopUp = 3;

	public string idleAvatarAnimName = "idle_standing_copy";

	public string[] sitAvatarAnimName = new string[3] { "idle_sit_copy", "idle_knee_copy", "idle_down_copy" };

	/// <summary>
	/// Found with FindObjectOfType in Awake and may be null, so every use of it goes through
	/// BadgeCount or a null check.
	/// </summary>
	private UIBadgeCount badge;

	private int pendingChallengeCount;

	private ObtainSyncDataService syncDataService;

	private GetServerSystemMessage getServerSystemMessage;

	/// <summary>
	/// Static, so it outlives this component and scene reloads: the system message is requested at
	/// most once per run of the app.
	/// </summary>
	private static bool isHadShowServerMessage = false;

	public event Action onMainMenuLoadingComplete;

	public TeamLoaderForMainMenu TeamInfo { get; private set; }

	/// <summary>
	/// A missing badge reads as 0, and writes to it are dropped.
	/// </summary>
	private int BadgeCount
	{
		get
		{
			if (badge != null)
			{
				return badge.Count;
			}
			return 0;
		}
		set
		{
			if (badge != null)
			{
				badge.Count = value;
			}
		}
	}

	public static MainMenuManager Instance { get; private set; }

	public MainMenuSections CurrentSection { get; set; }

	/// <summary>
	/// Write-only. True fills and shows the names panel through ActivateHomePanel, which still
	/// waits for HasInitialized; false dismisses the panel.
	/// </summary>
	private bool AreAvatarNamesVisible
	{
		set
		{
			if (value)
			{
				ActivateHomePanel();
			}
			else
			{
				homeNames.homePlayerNamesPanel.Dismiss();
			}
		}
	}

	/// <summary>
	/// TeamInfo is null until Start or Editor_ConnectSucceded creates the loader, so this property
	/// must not be read before then.
	/// </summary>
	public MainMenuAvatars Avatars
	{
		get
		{
			return TeamInfo.Avatars;
		}
	}

	public bool HasInitialized { get; private set; }

	public int PendingChallengeCount
	{
		get
		{
			return pendingChallengeCount;
		}
		set
		{
			pendingChallengeCount = value;
			// The count goes both to TalvaniaTools and to the in-scene badge.
			TalvaniaTools.SetBadgeCount(pendingChallengeCount);
			BadgeCount = pendingChallengeCount;
		}
	}

	public MelviNia.GameSimulation.TeamSkills TeamSkills { get; private set; }

	public MenuData MenuData { get; private set; }

	private void Awake()
	{
		HasInitialized = false;
		// Only the first manager registers itself and hooks the section, top bar, Rule the City
		// and boost events; a later copy does none of this.
		if (Instance == null)
		{
			Instance = this;
			MenuData = (MenuData)UnityEngine.Object.FindObjectOfType(typeof(MenuData));
			badge = (UIBadgeCount)UnityEngine.Object.FindObjectOfType(typeof(UIBadgeCount));
			homeSection.OnVisibilityChanged = OnHomeSectionVisibilityChanged;
			topBar.OnSelect += OnTopBarButtonSelected;
			ruleTheCityContent.OnRuleTheCityValidationFailed += OnRuleTheCityValidationFailed;
			boostContent.OnBoostSelectedStateChanged += OnBoostSelectedStateChanged;
		}
	}

	private void OnDestroy()
	{
		topBar.OnSelect -= OnTopBarButtonSelected;
		ruleTheCityContent.OnRuleTheCityValidationFailed -= OnRuleTheCityValidationFailed;
	}

	private void Start()
	{
		// In the editor with internet but no initialized GlobalParams, an online session for the
		// last used user is started first, and the team loads only after Editor_ConnectSucceded.
		if (UnityEngine.Application.isEditor && !GlobalParams.Instance.IsInitialized && GlobalParams.Instance.IsInternetConnectionAvailable)
		{
			OnlineSessionStartService onlineSessionStartService = new OnlineSessionStartService();
			onlineSessionStartService.SucceededEvent += Editor_ConnectSucceded;
			onlineSessionStartService.StartService(this, LocalStorage.LastUsedUserId);
		}
		else
		{
			TeamInfo = new TeamLoaderForMainMenu();
			TeamInfo.SucceededEvent += OnTeamLoaderSucceeded;
			TeamInfo.Start(this);
		}
		// The names panel stays hidden until ActivateHomePanel fills it.
		homeNames.homePlayerNamesPanel.Dismiss();

		MetricsHelpers.TrackPageView("Main Menu");
	}

	private void Update()
	{
		// The Menu key toggles settings but is ignored while an alert is visible or an enabled
		// Loader exists. If settings are open they close; otherwise an open popup is closed first,
		// and the button sound plays only when Helpers.ClosePopUp returns false.
		if (UnityEngine.Input.GetKeyDown(KeyCode.Menu))
		{
			if (AlertMessage.Instance != null && AlertMessage.Instance.IsVisible)
			{
				return;
			}
			Loader loader = (Loader)UnityEngine.Object.FindObjectOfType(typeof(Loader));
			if (loader != null && loader.enabled)
			{
				return;
			}
			if (settingsContent.IsVisible)
			{
				Helpers.PlayCommonButtonSound();
				settingsContent.CloseButtonPressed();
			}
			else
			{
				if (!Helpers.ClosePopUp())
				{
					Helpers.PlayCommonButtonSound();
				}
				settingsContent.Load();
			}
		}
	}

	public void OnInviteFriends()
	{
		// With a valid session and no internet, the error's accept button retries this method;
		// without a session the same error shows with no retry.
		if (SocialNetworkManager.Instance.Facebook.IsSessionValid)
		{
			if (GlobalParams.Instance.IsInternetConnectionAvailable)
			{
				SocialNetworkManager.Instance.Facebook.ShowInviteFriendsToAppDialog(Language.Get(inviteFriendsKey));
			}
			else
			{
				AlertMessage.Instance.Show(AlertMessage.Instance.facebookConnectionError);
				AlertMessage.Instance.facebookConnectionError.buttonAccept.TempPressDelegate = OnInviteFriends;
			}
		}
		else
		{
			AlertMessage.Instance.Show(AlertMessage.Instance.facebookConnectionError);
		}
	}

	private void Editor_ConnectSucceded()
	{
		TeamInfo = new TeamLoaderForMainMenu();
		TeamInfo.SucceededEvent += OnTeamLoaderSucceeded;
		TeamInfo.Start(this);
	}

	private void OnTeamLoaderSucceeded(TeamLoaderForMainMenu loader, MelviNia.GameSimulation.TeamSkills skills, int pendingChallengeCount)
	{
		TeamSkills = skills;
		PendingChallengeCount = pendingChallengeCount;
		// The loader is disposed once its results are copied to TeamSkills and
		// PendingChallengeCount.
		loader.Dispose();
		InitializeMenu();
	}

	private void InitializeMenu()
	{
		// HasInitialized is still false at this point, so this call returns at once; the names are
		// filled by later calls once loading completes.
		ActivateHomePanel();
		CheckApplicationVersion();
		CheckTutorialData();
		CheckShowServerMessage();
		// Invoke finds the method by its name string, so renaming MainMenuLoadingComplete must
		// keep this reference in step.
		Invoke(Helpers.NameOf(MainMenuLoadingComplete), 0.1f);
	}

	private void CheckShowServerMessage()
	{
		if (!isHadShowServerMessage)
		{
			getServerSystemMessage = new GetServerSystemMessage();
			getServerSystemMessage.SucceededEvent = OnGetServiceMessageSuccess;
			getServerSystemMessage.internalErrorHandling = false;
			getServerSystemMessage.StartService(this);
			// Set as soon as the request starts, so a failed request is not retried during this
			// run.
			isHadShowServerMessage = true;
		}
	}

	private void OnGetServiceMessageSuccess()
	{
		// Daily rewards refresh only when the service reports that no service note is being shown.
		if (getServerSystemMessage != null && !getServerSystemMessage.IsShowServiceNote() && dailyRewards != null)
		{
			dailyRewards.UpdateData();
		}
	}

	private void CheckTutorialData()
	{
		if (TutorialMenuManager.Instance == null)
		{
			// Skipped while a tutorial manager exists. RuleTheCity and Challenge open their
			// sections, and any other value leaves the home screen as it is.
			switch (LevelLoader.Instance.MenuInitInfo.LoadMenuSection)
			{
			case MainMenuSections.RuleTheCity:
				homeSection.GoToRuleTheCity();
				break;
			case MainMenuSections.Challenge:
				homeSection.GotToRivals();
				break;
			}
		}
	}

	private void OnApplicationPause(bool paused)
	{
		// On resume, the version is checked again once GlobalParams is initialized.
		if (!paused && GlobalParams.Instance.IsInitialized)
		{
			CheckApplicationVersion();
		}
	}

	public void CheckApplicationVersion()
	{
		// Each call replaces syncDataService, and ShowUpdateApp reads its result from that field.
		syncDataService = new ObtainSyncDataService();
		syncDataService.SucceededEvent += ShowUpdateApp;
		syncDataService.StartService(this, IAPPlatformID.StoreKit);
	}

	private void ShowUpdateApp()
	{
		syncDataService.SucceededEvent -= ShowUpdateApp;
		SyncDataInfo syncDataInfo = syncDataService.Info as SyncDataInfo;
		// The update alert needs all three: the server's latest version is newer than the bundle
		// version, the app runs on iPhone or in the editor, and the platform is StoreKit.
		if (!Helpers.IsLastestVersion(syncDataInfo.latestVersion, Helpers.GetBundleVersion()) && (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer || UnityEngine.Application.isEditor) && Helpers.GetPlatform() == IAPPlatformID.StoreKit)
		{
			GameObject original = Resources.Load("AlertUpdateGame") as GameObject;
			UnityEngine.Object.Instantiate(original);
			AlertUpdateGame.Instance.Show(AlertUpdateGame.Instance.updateGame);
		}
	}

	private void ActivateHomePanel()
	{
		if (!HasInitialized)
		{
			return;
		}
		// Slot 0 holds the captain and slot i holds teammate i-1. Any id that Helpers.IsValidId
		// rejects is stored as "-1" and marks a bot.
		if (Helpers.IsValidId(Avatars.Captain.AvatarInfo.facebookId))
		{
			homeNames.playerNames[0].facebookId = Avatars.Captain.AvatarInfo.facebookId;
		}
		else
		{
			homeNames.playerNames[0].facebookId = "-1";
		}
		for (int i = 1; i < homeNames.playerNames.Count; i++)
		{
			if (Helpers.IsValidId(Avatars.GetTeamMate(i - 1).AvatarInfo.facebookId))
			{
				homeNames.playerNames[i].facebookId = Avatars.GetTeamMate(i - 1).AvatarInfo.facebookId;
			}
			else
			{
				homeNames.playerNames[i].facebookId = "-1";
			}
		}
		// Example with three slots, where the captain and teammate 0 have valid ids and teammate 1
		// does not: slot 0 gets the me label, slot 1 starts a Facebook name request, and slot 2
		// gets the bot label.
		for (int j = 0; j < homeNames.playerNames.Count; j++)
		{
			if (j == 0)
			{
				homeNames.playerNames[j].name.Text = Language.Get(meLabelKey);
			}
			else if (homeNames.playerNames[j].facebookId != "-1")
			{
				// The callback is assigned rather than added, so every request shares this one
				// handler. The handler finds the slot by id.
				SocialNetworkManager.Instance.Facebook.onUserNameReceivedEvent = OnFacebookNameReceived;
				StartCoroutine(SocialNetworkManager.Instance.Facebook.ObtainUserNameFromFacebookID(homeNames.playerNames[j].facebookId));
			}
			else
			{
				homeNames.playerNames[j].name.Text = Language.Get(botLabelKey);
			}
		}
		homeNames.homePlayerNamesPanel.BringIn();
	}

	private void OnFacebookNameReceived(string name, string facebookId, string pictureUrl)
	{
		for (int i = 0; i < homeNames.playerNames.Count; i++)
		{
			if (homeNames.playerNames[i].facebookId == facebookId)
			{
				// Every slot whose id matches gets the converted name.
				homeNames.playerNames[i].name.Text = Helpers.ConvertToUTF8(name);
			}
		}
	}

	private void MainMenuLoadingComplete()
	{
		Helpers.HideLoadingScreen();
		HasInitialized = true;
		if (this.onMainMenuLoadingComplete != null)
		{
			this.onMainMenuLoadingComplete();
		}
		homeSection.IsVisible = true;
		// With the default minEnergyForPopUp of 3, an energy of 3 shows the low energy message and
		// an energy of 4 does not.
		if (Energy.Instance.Amount <= minEnergyForPopUp)
		{
			Energy.Instance.ShowLowEnergyMessage();
		}
		MetricsHelpers.ReportUserStatus("Hard Currency Report", GlobalParams.Instance.GoldCoins, 5);
		MetricsHelpers.ReportUserStatus("Soft Currency Report", GlobalParams.Instance.SilverCoins, 1000);
	}

	public void OpenSkillsSection()
	{
		homeSection.GoToShop();
	}

	public void OpenTeamSection()
	{
		homeSection.GoToTeam();
	}

	private IEnumerator UpdateBadgeTransform()
	{
		// Waits one frame before reading homeSection.Rivals, where -1 means there is no rivals
		// button to attach the badge to.
		yield return null;
		int rivals = homeSection.Rivals;
		if (rivals != -1)
		{
			CheckRivalsButton(rivals);
		}
	}

	private void CheckRivalsButton(int sectionRivals)
	{
		UINavigationButton component = homeSection.NavigationBarButtons[sectionRivals].gameObject.GetComponent<UINavigationButton>();
		if (component != null)
		{
			badge.transform.parent = component.transform;
			// Reparents the badge onto the rivals button and places it half the button's width
			// from its center, with a small z offset. A width of 80 gives a local x of 40.
			badge.transform.localPosition = new Vector3((float)component.width / 2f, 0f, -0.1f);
		}
	}

	private void OnHomeSectionVisibilityChanged(bool isVisible)
	{
		if (isVisible)
		{
			// The coroutine runs only while the badge has no parent, so once it is attached, later
			// visibility changes leave it alone.
			if (badge != null && badge.transform.parent == null)
			{
				StartCoroutine(UpdateBadgeTransform());
			}
			MainMenuCameraManager.Instance.SetDefaultCamera();
		}
		AreAvatarNamesVisible = isVisible;
	}

	private void OnTopBarButtonSelected(int idx)
	{
		switch (idx)
		{
		// Index 1 and any index not listed here do nothing.
		case 0:
			Energy.Instance.ShowEnergyRechargePopup();
			break;
		case 2:
			homeSection.GoToTeam();
			break;
		case 3:
			getMoreCoins.activeCurrency = CurrencyType.GoldCoins;
			getMoreCoins.Load();
			break;
		case 4:
			getMoreCoins.activeCurrency = CurrencyType.SilverCoins;
			getMoreCoins.Load();
			break;
		case 5:
			settingsContent.Load();
			break;
		case 6:
			// Opens account management for the four listed platforms; any other platform does
			// nothing.
			switch (Helpers.GetPlatform())
			{
			case IAPPlatformID.DUOKU:
				DuoKuPlatform.AccountManage();
				break;
			case IAPPlatformID.DOWNJOY:
				DownJoyPlatform.AccountManage();
				break;
			case IAPPlatformID.Qihu360:
				QihooPlatform.AccountManage();
				break;
			case IAPPlatformID.OPPO:
				OPPOPlatform.SDKdoShowGameCenter();
				break;
			}
			break;
		case 7:
			activityContent.Load();
			break;
		}
	}

	private void OnRuleTheCityValidationFailed()
	{
		// Passing -1 clears the tab selection before the Rule the City run is marked ended and the
		// section backs out.
		homeSection.SetSelectedTab(-1);
		GlobalParams.Instance.RuleTheCityEnded = true;
		ruleTheCitySection.OnBackButtonPressed();
	}

	private void OnBoostSelectedStateChanged(BoostInfo boost, bool isSelected)
	{
		// Selecting a boost takes its cost off the top bar display for now, and deselecting adds
		// the same amount back, so toggling twice leaves the display unchanged.
		if (isSelected)
		{
			topBar.TemporaryCurrencyRemove(boost.cost.currencyType, boost.cost.amount);
		}
		else
		{
			topBar.TemporaryCurrencyIncrease(boost.cost.currencyType, boost.cost.amount);
		}
	}
}
