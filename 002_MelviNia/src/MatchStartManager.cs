/*
 * Runs the match-start sequence. If needed it first opens an online session; it then starts a
 * start-info service chosen by match type, and when that succeeds it has MatchObjectCreator build
 * the match objects and sets team data on the simulation. When creation reports success,
 * OnObjectsCreated attaches a SimPlayer to each avatar, spawns the boosts and may start the game.
 * startInfoService holds whichever service was started and is cast back to its own interface once
 * its SucceededEvent fires. For challenge matches, loadedObjectsComplete and the challenge pop-up
 * together decide the start: the game begins after both object creation and dismissal of the
 * pop-up, whichever finishes last.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using MelviNia.GameSimulation;
using MelviNia.Config;

public class MatchStartManager : MonoBehaviour
{    
    /// <summary>
    /// Resources path of the challenge start pop-up prefab.
    /// </summary>
    public string ChallengeMessageName;
    
    /// <summary>
    /// Rival names for play-for-cash matches; the list must not be empty for those match types,
    /// since one is indexed at random.
    /// </summary>
    public List<string> randomCpuTeamNames;

    private MatchObjectCreator matchObjects = new MatchObjectCreator();
	/// <summary>
	/// Set once OnObjectsCreated has finished; OnHideChallengeMessage reads it to know whether the
	/// game can start.
	/// </summary>
	private bool loadedObjectsComplete;
	
	private ServiceBase startInfoService;
	
	public float LoadingProgressPct 
	{
		get { return matchObjects.LoadingPct; }
	}
	public MatchObjectCreator MatchObjects
	{
		get { return matchObjects; }
	}
    public OpponentTeam RuleTheCityOppTeamInfo { get; private set; }
    public ChallengeStartEndMessage ChallengeStartEndPopUp { get; private set; }
	
	/// <summary>
	/// Subscribing in Awake means the handlers are in place before Start can begin object creation.
	/// </summary>
	void Awake()
	{
		matchObjects.ObjectsCreated += OnObjectsCreated;
		matchObjects.ObjectCreationFailed += OnCreateMatchObjectsFailed;
	}

	// Use this for initialization
	void Start ()
	{
        // An uninitialized session with a connection first opens an online session, and its
        // success handler continues the sequence. Every other case, including no connection, goes
        // straight to the start-info service.
        if (GlobalParams.Instance.IsInitialized == false && GlobalParams.Instance.IsInternetConnectionAvailable)
        {
            OnlineSessionStartService onlineService = new OnlineSessionStartService();
			onlineService.SucceededEvent += Editor_ConnectSucceded;
			onlineService.StartService(this, LocalStorage.LastUsedUserId);
        }
        else
        {
			StartMatchInfoService();
        }
		
		InGameMusic gameMusic = (InGameMusic)FindObjectOfType(typeof(InGameMusic));
		
		if (gameMusic != null)
		{
			gameMusic.PlayBgMusic();
		}
	}
	
	private void Editor_ConnectSucceded()
	{
		StartMatchInfoService();
	}

	/// <summary>
	/// IsAgainstCpu is checked before Type, so a CPU match uses the CPU service whatever its type.
	/// A match that is not against the CPU and is neither a challenge nor player-vs-player starts
	/// no service.
	/// </summary>
	private void StartMatchInfoService()
	{
		if(LevelLoader.Instance.MatchInitInfo.IsAgainstCpu)
		{
			IStartMatchAgainstCpuService againstCpuService = IStartMatchAgainstCpuService.CreateService();
			startInfoService = againstCpuService;
			againstCpuService.SucceededEvent += OnStartInfoReady;
			againstCpuService.showLoadingScreen = false;
			againstCpuService.StartService(this, LevelLoader.Instance.MatchInitInfo.Boosts);
		}
		else if(LevelLoader.Instance.MatchInitInfo.Type == MatchTypesEnum.PlayChallenge)
		{
			ChallegenMatchStarted();
		}
		else if(LevelLoader.Instance.MatchInitInfo.Type == MatchTypesEnum.PlayerVsPlayer)
		{
			PVPMatchStarted();			
		}
	}
	
	private void ChallegenMatchStarted()
	{
		IStartMatchAgainstPlayerService startInfoAgainstPlayer = IStartMatchAgainstPlayerService.CreateService();
		startInfoService = startInfoAgainstPlayer;

		startInfoAgainstPlayer.SucceededEvent += OnStartInfoReady;
		startInfoAgainstPlayer.showLoadingScreen = false;
		startInfoAgainstPlayer.StartService(this, LevelLoader.Instance.MatchInitInfo.Boosts);
    }
	
	private void PVPMatchStarted()
	{
		IStartMatchAgainstPlayerVsPlayerService startInfoAgainstplayerVsPlayer = IStartMatchAgainstPlayerVsPlayerService.CreateService();
		startInfoService = startInfoAgainstplayerVsPlayer;
		
		startInfoAgainstplayerVsPlayer.SucceededEvent += OnStartInfoReady;
		startInfoAgainstplayerVsPlayer.showLoadingScreen = false;
		startInfoAgainstplayerVsPlayer.StartService(this, LevelLoader.Instance.MatchInitInfo.Boosts);
	}

	/// <summary>
	/// Clears the flag, starts object creation from the service info, then sets team data.
	/// InitializeGameSimulation reads matchObjects.StartInfo, so it is called after CreateObjects
	/// has been given the info.
	/// </summary>
	private void OnStartInfoReady()
	{
        loadedObjectsComplete = false;
		
		if(LevelLoader.Instance.MatchInitInfo.IsAgainstCpu)
		{
			StartMatchAgaintsCPU();
		}
		else
		{
			StartMatchAgainstPlayer();
		}
		
		InitializeGameSimulation();
		
        MatchGameManager.Instance.GameState = GameManagerStates.Downloading;
	}
	
	private void StartMatchAgaintsCPU()
	{
		// Loads the opponent prefab from "<Gang>/Team <GangMatch>"; for example Gang A and
		// GangMatch 2 give "A/Team 2". Its OpponentTeam stats become the rival skills in
		// InitializeGameSimulation.
		if (LevelLoader.Instance.MatchInitInfo.Type == MatchTypesEnum.RuleTheCity)
		{
            string resourcePath = LevelLoader.Instance.MatchInitInfo.Gang + "/Team " + LevelLoader.Instance.MatchInitInfo.GangMatch;
            GameObject oppTeam = (GameObject)Instantiate(Resources.Load(resourcePath));
			RuleTheCityOppTeamInfo = oppTeam.GetComponent(typeof(OpponentTeam)) as OpponentTeam;
		}
		
		IStartMatchAgainstCpuService cpuService = (IStartMatchAgainstCpuService)startInfoService;
		MatchStartInfoAgainstCpu cpuMatchStartInfo = cpuService.Info;
		matchObjects.CreateObjects(cpuMatchStartInfo);
	}
	
	private void StartMatchAgainstPlayer()
	{
        if (LevelLoader.Instance.MatchInitInfo.Type == MatchTypesEnum.PlayChallenge)
        {
            CreateChallengeMatch();
        }
		else if(LevelLoader.Instance.MatchInitInfo.Type == MatchTypesEnum.PlayerVsPlayer)
		{
			CreatePlayerVsPlayerMatch();
		}
	}
	
	private void CreateChallengeMatch()
	{
        // The pop-up is shown before objects are created. Its action button calls
        // OnHideChallengeMessage, and CanStartGame checks its IsActive.
        ChallengeStartEndPopUp = GetChallengePopUp();
        ChallengeStartEndPopUp.onActionButtonPressed += OnHideChallengeMessage;
        ChallengeStartEndPopUp.SetData(true);
        ChallengeStartEndPopUp.BringIn();
		
		IStartMatchAgainstPlayerService againstPlayerService = (IStartMatchAgainstPlayerService)startInfoService;
		matchObjects.CreateObjects(againstPlayerService.Info);
	}
	
	private void CreatePlayerVsPlayerMatch()
	{
		if(LevelLoader.Instance.MatchInitInfo.Type == MatchTypesEnum.PlayChallenge)
		{
			IStartMatchAgainstPlayerService againstPlayerService = (IStartMatchAgainstPlayerService)startInfoService;
			matchObjects.CreateObjects(againstPlayerService.Info);			
		}
		else if(LevelLoader.Instance.MatchInitInfo.Type == MatchTypesEnum.PlayerVsPlayer)
		{
			IStartMatchAgainstPlayerVsPlayerService againstPlayerVsPlayerService = (IStartMatchAgainstPlayerVsPlayerService)startInfoService;
			matchObjects.CreateObjects(againstPlayerVsPlayerService.Info);
		}
	}

    private ChallengeStartEndMessage GetChallengePopUp()
    {
        var popUpPrefab = Resources.Load(ChallengeMessageName) as GameObject;
        var popUpObject = Instantiate(popUpPrefab) as GameObject;
        var popUp = popUpObject.GetComponent<ChallengeStartEndMessage>();

        return popUp;
    }

    /// <summary>
    /// If objects are already loaded, StartGame is scheduled for two seconds later; the IsInvoking
    /// check stops repeated presses from scheduling it twice. If objects are not loaded yet,
    /// OnObjectsCreated makes the start decision instead.
    /// </summary>
    private void OnHideChallengeMessage()
    {
        MatchGameManager.Instance.GuiManager.ShowDownloading();
        if (loadedObjectsComplete && !IsInvoking(Helpers.NameOf(new System.Action(StartGame))))
            Invoke(Helpers.NameOf(new System.Action(StartGame)), 2f);
    }

    private void StartGame()
    {
        MatchGameManager.Instance.StartGame();
    }
	
	private void OnCreateMatchObjectsFailed(string error)
	{
		Debug.LogError("Error starting online match: " + error);
		
		MatchGameManager.Instance.CancelCurrentMatch(error);
	}

	/// <summary>
	/// Gives every avatar a SimPlayer. Local avatars beyond the team's member count, and all rival
	/// avatars when the start info is not a MatchStartInfoAgainstPlayer (as in CPU matches), get no
	/// avatar data and so the ID "-1".
	/// </summary>
	private void OnObjectsCreated()
	{
        GameObject playersGO = new GameObject("Players");
		
		for (int i=0; i<matchObjects.Objects.localTeamAvatars.Count; i++)
		{
			if(matchObjects.StartInfo.LocalPlayerTeamData.TeamMembers.Count > i )
			{
				InitializeUnityPlayer(
					matchObjects.Objects.localTeamAvatars[i], 
					playersGO, 
					MatchGameManager.Instance.MatchSim.PlayerSimTeam, 
					matchObjects.StartInfo.LocalPlayerTeamData.TeamMembers[i]);
			}
			else
			{
				InitializeUnityPlayer(
					matchObjects.Objects.localTeamAvatars[i], 
					playersGO, 
					MatchGameManager.Instance.MatchSim.PlayerSimTeam, 
					null);
			}
		}
		
        for (int i = 0; i < matchObjects.Objects.rivalAvatars.Count; i++)
		{
			if(matchObjects.StartInfo is MatchStartInfoAgainstPlayer
				&& ((MatchStartInfoAgainstPlayer)matchObjects.StartInfo).OpponentTeamData.TeamMembers.Count > i)
			{
				AvatarInformation avatarData = ((MatchStartInfoAgainstPlayer)matchObjects.StartInfo).OpponentTeamData.TeamMembers[i];
				InitializeUnityPlayer(
					matchObjects.Objects.rivalAvatars[i], 
					playersGO, 
					MatchGameManager.Instance.MatchSim.RivalSimTeam, 
					avatarData);
			}
			else
			{
				InitializeUnityPlayer(
					matchObjects.Objects.rivalAvatars[i], 
					playersGO, 
					MatchGameManager.Instance.MatchSim.RivalSimTeam, 
					null);
			}
        }
		
		// Called after every avatar has its SimPlayer.
		MatchGameManager.Instance.RegisterObjects();
		
        GlobalParams.Instance.SoundFXVol = LocalStorage.SoundFxVolumen;
        GlobalParams.Instance.MusicVol =  LocalStorage.MusicVolumen;        

        // Each boost value's ToString is used as a Resources path. Only the first boosts, up to
        // the number of icon holders, get an icon; any further boosts are still instantiated, just
        // without an icon.
        GameObject boostsObjsGO = new GameObject("Boost Objects");
        int boostIndex = 0;
        foreach (var entry in matchObjects.StartInfo.boosts.list)
        {
            var boostPrefab = Resources.Load(entry.ToString());
            var boostObject = (GameObject)Instantiate(boostPrefab);
            boostObject.transform.parent = boostsObjsGO.transform;

            if (boostIndex < MatchGameManager.Instance.GuiManager.InGamePanelManager.boostIconsSpriteHolders.Count)
            {
                var boostElement = (UnityBoostBase)boostObject.GetComponent(typeof(UnityBoostBase));
                MatchGameManager.Instance.GuiManager.InGamePanelManager.boostIconsSpriteHolders[boostIndex].SetTexture(boostElement.icon);
                MatchGameManager.Instance.GuiManager.InGamePanelManager.boostIconsSpriteHolders[boostIndex].UpdateUVs();
            }
            ++boostIndex;
        }

        UnityLogger.LogS("Complete load took " + (Time.realtimeSinceStartup - LevelLoader.Instance.LastLoadLevelStartTime) + " seconds.", SupressedLogConfigKey.SceneLoading);
        
        // Set before CanStartGame so that a later dismissal of the challenge pop-up sees the
        // objects as ready.
        loadedObjectsComplete = true;
        if (CanStartGame())
        {
            StartGame();
        }
	}

    /// <summary>
    /// Player-vs-player and CPU matches start as soon as objects exist; a challenge match waits
    /// until its pop-up is no longer active.
    /// </summary>
    private bool CanStartGame()
    {
        if(LevelLoader.Instance.MatchInitInfo.Type == MatchTypesEnum.PlayerVsPlayer)
        {
            return true;
        }
        return LevelLoader.Instance.MatchInitInfo.IsAgainstCpu
            || !ChallengeStartEndPopUp.IsActive;
    }

    /// <summary>
    /// Wraps each avatar in its own "Avatar" object under "Players"; PlayerTrailFx.Owner parents
    /// effects to that wrapper through owner.transform.parent.
    /// </summary>
    private void InitializeUnityPlayer(UnityPlayer player, GameObject parentGO, SimTeam simTeam, AvatarInformation playerData)
    {
        var parent = new GameObject("Avatar");
        parent.transform.parent = parentGO.transform;
        player.transform.parent = parent.transform;        
        player.OnActivated();

        if(playerData != null)
        {
            player.SimPlayer = new SimPlayer(MatchGameManager.Instance.GameSim, simTeam, playerData.ID);
        }
        else
        {
            player.SimPlayer = new SimPlayer(MatchGameManager.Instance.GameSim, simTeam, "-1");
        }
    }

    /// <summary>
    /// Metrics are tracked for the selected boosts before the editor debug boosts are added, so
    /// debug boosts are never tracked. Distinct then removes duplicates, for example [A, B, A]
    /// becomes [A, B].
    /// </summary>
    private void InitializeGameSimulation()
    {
        foreach (var selectedBoost in matchObjects.StartInfo.boosts.list)
        {
            MetricHelpers.TrackItemPurchase(
                "Boost",
                selectedBoost.ToString());
        }

        if (Application.isEditor)
        {
            matchObjects.StartInfo.boosts.list.AddRange(EditorDebugParameters.Instance.GameParameters.playerTeamBoost);
        }
        matchObjects.StartInfo.boosts.list = matchObjects.StartInfo.boosts.list.Distinct().ToList();

        var teamSkillsLocalStats = matchObjects.StartInfo.LocalPlayerTeamData.SkillsInfo.skills;

        // The last argument is true only for PlayForCashEasy on the local team, while the rival
        // call below passes true only for PlayForCashHard.
        MatchGameManager.Instance.MatchSim.PlayerSimTeam.SetTeamData(
            matchObjects.StartInfo.LocalPlayerTeamData.Name,
            teamSkillsLocalStats,
            matchObjects.StartInfo.boosts.list,
			LevelLoader.Instance.MatchInitInfo.Type == MatchTypesEnum.PlayForCashEasy);

        string teamName;
        TeamSkills teamSkillsRivalStats;
        switch (LevelLoader.Instance.MatchInitInfo.Type)
        {
            case MatchTypesEnum.RuleTheCity:
                {
                    teamName = LevelLoader.Instance.MatchInitInfo.Gang.ToString();
                    teamSkillsRivalStats = RuleTheCityOppTeamInfo.stats;
                }                
                break;

			case MatchTypesEnum.PlayForCashEasy:
			case MatchTypesEnum.PlayForCashMedium:
			case MatchTypesEnum.PlayForCashHard:
                {
                    teamName = randomCpuTeamNames[UnityEngine.Random.Range(0, randomCpuTeamNames.Count)];
                    // Play-for-cash rivals get skills built from the local team's average points.
                    teamSkillsRivalStats = new TeamSkills(teamSkillsLocalStats.AveragePoints);
                }
                break;

            case MatchTypesEnum.PlayChallenge:
            case MatchTypesEnum.PlayerVsPlayer:
                {
                    teamName = ((MatchStartInfoAgainstPlayer)matchObjects.StartInfo).OpponentTeamData.Name;
                    teamSkillsRivalStats = ((MatchStartInfoAgainstPlayer)matchObjects.StartInfo).OpponentTeamData.SkillsInfo.skills;
                }
                break;

            // Any other match type falls back to the name "Rival Team" with default skills and
            // logs a warning.
            default:
                Debug.LogWarning("Using default data for rival team");
                teamName = "Rival Team";
                teamSkillsRivalStats = new TeamSkills();
                break;
        }

        MatchGameManager.Instance.MatchSim.RivalSimTeam.SetTeamData(
            teamName,
            teamSkillsRivalStats,
            new List<BoostType>(),
			LevelLoader.Instance.MatchInitInfo.Type == MatchTypesEnum.PlayForCashHard);
    }
}
