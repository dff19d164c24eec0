/*
 * Runs a match scene by stepping a MatchSimulator each frame and turning its state changes into
 * Unity-side effects. Awake registers the singleton Instance, finds the scene's manager components
 * and builds the simulator along with its two UnityTeam wrappers. RegisterObjects then collects
 * the players and the ball, and StartGame starts the countdown. Update steps the simulator and
 * calls OnGameSimulatorSynched, which compares the simulator's states with those seen last time
 * and dispatches to the start, goal, halftime and end handlers. Those handlers drive sounds, the
 * GUI through MatchGuiManager.SwitchContent, the goal cinematic and Time.timeScale for pauses and
 * slow motion.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using MelviNia.GameSimulation;

/// <summary>
/// Main Game Manager. This GameManager Implementation is used when game is match vs match.
/// </summary>
public class MatchGameManager  : SceneManagerBase
{
	#region public members	
	/* Prefabs */
    public GameObject ballBlobShadowPrefab;
    /// <summary>
    /// When assigned, Awake instantiates one copy per power-up box trigger in the simulator; when
    /// null, no PowerUpBox objects are created at all.
    /// </summary>
    public GameObject skillBoxPrefab;
    #endregion
    #region protected members
	
	/// <summary>
	/// Backing field for the GameState prop.
	/// </summary>
	protected GameManagerStates gameState;
	
	/// <summary>
	/// Backing field for the UnityBall prop.
	/// </summary>
	protected UnityBall ball;
	
	/// <summary>
	/// Backing field for the CameraManager prop .
	/// </summary>
	protected CameraManager cameraManager;
    #endregion

    /// <summary>
    /// Found in Awake with FindObjectOfType and exposed read-only through ResourcePool; if the
    /// scene has none, an error is logged and the field stays null.
    /// </summary>
    private ResourcePool resourcePool;
    /// <summary>
    /// Looked up the same way in Awake and exposed through IndicatorManager.
    /// </summary>
    private MatchIndicatorManager indicatorManager;
	
	/// <summary>
	/// Filled by RegisterObjects from every UnityPlayer in the scene and shrunk by
	/// RemovePlayerFromGame; FindPlayer and the goal cinematic walk this list.
	/// </summary>
	protected List<UnityPlayer> players = new List<UnityPlayer>();
	/// <summary>
	/// Created in Awake as a MatchSimulator; Update steps it, and every state the manager reacts to
	/// is read from it.
	/// </summary>
	protected MelviNia.GameSimulation.GameSimulator gameSim;
	protected MatchStartManager startManager;
	protected MatchGuiManager guiManager;
	protected MatchCheatsManager cheatManager;

    // Power-ups
    [NonSerialized]
    public List<UnityPowerUp> powerUps = new List<UnityPowerUp>();
    /// <summary>
    /// Holds one PowerUpBox per simulator trigger, created in Awake, each parented under a single
    /// "Power up boxes" object.
    /// </summary>
    protected List<PowerUpBox> powerUpBoxes = new List<PowerUpBox>();
		
	/// <summary>
	/// Last top-level simulator state seen by OnGameSimulatorSynched; starting at None means the
	/// first real state reported counts as a change.
	/// </summary>
	protected MelviNia.GameSimulation.BasicStates prevGameSimState = BasicStates.None;
	/// <summary>
	/// Last in-game sub-state seen by OnGameSimulatorSynched, so the Goal and HalfTime handlers run
	/// once per transition rather than every frame.
	/// </summary>
	protected MelviNia.GameSimulation.InGameStates prevGameSimMatchState;
	
	/// <summary>
	/// Bound to the simulator's player and rival teams in Awake; GetUnityTeam chooses between this
	/// and the rival wrapper.
	/// </summary>
	protected UnityTeam playerUnityTeam = new UnityTeam();
	protected UnityTeam rivalUnityTeam = new UnityTeam();
	
	protected MatchSimulator matchSimulator;
	
	#region Public Properties

	/// <summary>
	/// Instance of the Match Game Manager.
	/// Initialized when Level is started
	/// </summary>
	public static MatchGameManager Instance { get; private set; }
	
	/// <summary>
	/// Game sate prop. Get and Set:
	///     changes  <see cref="gameState"/>
	/// </summary>
	public GameManagerStates GameState
	{
		get { return this.gameState; }
		// Every assignment, even of the same value, logs and asks the GUI to switch content, so
		// setting GameState is what makes the screen follow the manager's state.
		set
		{
            UnityLogger.LogS("MatchGameManager state changed from " + this.gameState + " to " + value, MelviNia.Config.SupressedLogConfigKey.GameStates);
            this.gameState = value;
			
			if (this.guiManager != null)
			{
				this.guiManager.SwitchContent();
			}
		}
	}

	public MatchGuiManager GuiManager { get { return this.guiManager; } }
	
	public MatchCheatsManager CheatManager { get { return this.cheatManager; } }
	
	public MelviNia.GameSimulation.GameSimulator GameSim
	{
		get { return this.gameSim; }
	}
	
	public List<UnityPlayer> Players
	{
		get { return this.players; }
	}

    /// <summary>
    /// Ball game object prop.
    /// </summary>
    public UnityBall Ball
    {
        get { return this.ball; }
    }
	
	public UnityTeam PlayerUnityTeam
	{
		get { return this.playerUnityTeam; }
	}
	
	public UnityTeam RivalUnityTeam
	{
		get { return this.rivalUnityTeam; }
	}
	/// <summary>
	/// Start Manager prop.
	/// </summary>
	public MatchStartManager StartManager { get { return this.startManager; } }

    /// <summary>
    /// CameraManager prop.
    /// </summary>
	public CameraManager CameraManager { get { return this.cameraManager; } }

    /// <summary>
    /// SoundContainer
    /// </summary>
    public SoundContainer SoundContainer { get; private set; }

    public bool IsSimulationPaused { get; set; }
    private bool isGamePaused;
    public bool IsGamePaused
    {
        get
        {
            return isGamePaused;
        }
        set
        {
            isGamePaused = value;
            // Pausing freezes Time.timeScale. Unpausing goes through RestoreTimeScale, which sets
            // the scale to 1 rather than to the scale in effect before the pause, so a slow-motion
            // scale active at pause time is not brought back.
            if (value)
            {
                TimeScale = 0f;
            }
            else
            {
                RestoreTimeScale();
            }
        }
    }
    /// <summary>
    /// Indicates wheter the game replay is being recorded
    /// </summary>
    public bool IsRecordingGame { get; set; }
    
    public bool CanReplayVideo
    {
        get 
        {
            return false;
        }
    }

    /// <summary>
    /// Indicates whether the game is closed and the server message for the loser has been received.
    /// </summary>
    public bool HasQuitGame
    {
        set
        {
            // The assigned value is not read; any assignment stops recording and restarts the game
            // in the main menu.
            IsRecordingGame = false;
            LevelLoader.Instance.RestartGameInMainMenuLevel();
        }
    }

    /// <summary>
    /// Indicates whether the special kick time pause Fx is active (slow motion and especial camera)
    /// </summary>
    public bool IsSpecialKickTimePauseFXActive
    {
        // True only while the call that ends the special kick effect, scheduled by
        // StartSpecialKickTimePauseFx, is still pending.
        get { return IsInvoking(Helpers.NameOf(new Action(EndSpecialKickTimePauseFx))); }
    }

    public MatchIndicatorManager IndicatorManager
    {
        get { return indicatorManager; }
    }

    public ResourcePool ResourcePool
    {
        get { return resourcePool; }
    }

    /// <summary>
    /// Thin wrapper over Unity's global Time.timeScale, so any change here also slows or freezes
    /// Invoke delays and WaitForSeconds across the whole scene.
    /// </summary>
    public float TimeScale
    {
        get { return Time.timeScale; }
        set { Time.timeScale = value; }
    }

    /// <summary>
    /// AudioSource used for game event's sounds
    /// </summary>
    public AudioSource EventAudioSource { get; private set; }

    public MatchSimulator MatchSim
    {
        get
        {
            // Awake creates gameSim as a MatchSimulator, so this cast holds as long as gameSim is
            // not replaced by another simulator type.
            if (matchSimulator == null)
                matchSimulator = (MatchSimulator)gameSim;

            return (MatchSimulator)gameSim;
        }
    }

    public bool InGoalState
    {
        get
        {
            // The sub-state counts only together with the top-level InGame state; InMatchState and
            // InHalftimeState follow the same rule.
            return gameSim.GameState == BasicStates.InGame && MatchSim.InGameState == InGameStates.Goal;
        }
    }
    public bool InMatchState
    {
        get
        {
            return gameSim.GameState == BasicStates.InGame && MatchSim.InGameState == InGameStates.Match;
        }
    }
    public bool InHalftimeState
    {
        get
        {
            return gameSim.GameState == BasicStates.InGame && MatchSim.InGameState == InGameStates.HalfTime;
        }
    }

    public bool IsInGoalCelebrationCinematic { get; private set; }

    public List<PowerUpBox> PowerUpBoxes
    {
        get { return powerUpBoxes; }
    }

    public MatchResult MatchResult
    {
        get
        {
            // Compares the final scores: 3–1 gives PlayerWins, 2–2 gives Draw and 1–3 gives
            // PlayerLoses.
            if (MatchSim.PlayerSimTeam.Score > MatchSim.RivalSimTeam.Score)
            {
                return MatchResult.PlayerWins;
            }
            else if (MatchSim.PlayerSimTeam.Score == MatchSim.RivalSimTeam.Score)
                return MatchResult.Draw;

            return MatchResult.PlayerLoses;
        }
    }

    public GameObject OptionalSceneObjects { get; private set; }

    public bool IsInGamePlay
    {
        get
        {
            // True only while the manager is simulating and the simulator is InGame with the Match
            // sub-state, so goal celebrations, halftime and preparation all count as outside
            // gameplay.
            return Instance.GameState == GameManagerStates.Simulating
                && Instance.MatchSim.GameState == BasicStates.InGame
                && Instance.MatchSim.InGameState == InGameStates.Match;
        }
    }
    #endregion
	#region Monobehaviour Overrides
	
	/// <summary>
	/// Unity awake method implementation. Check <see href="http://unity3d.com/support/documentation/ScriptReference/MonoBehaviour.Awake.html"/>
	/// Performs basic initializations:
	///      - insures that the singleton is being satisfied;
	///      - gets reference to all manager components;
	///      - gets references to prefabs;
	/// </summary>
    protected virtual void Awake()
    {
		// Set before anything else so other scripts can reach the manager through Instance; a
		// second MatchGameManager would overwrite it.
		Instance = this;

        IsSimulationPaused = false;
        
        // Each manager is looked up once with FindObjectOfType; a missing one is only logged and
        // its field stays null.
        SoundContainer = (SoundContainer)FindObjectOfType(typeof(SoundContainer));
        if (SoundContainer == null)
            Debug.LogError("SoundContainer component not found");

		this.guiManager = (MatchGuiManager)FindObjectOfType(typeof(MatchGuiManager));
        if (this.guiManager == null)
            Debug.LogError("GUIManager component not found");

        this.indicatorManager = (MatchIndicatorManager)FindObjectOfType(typeof(MatchIndicatorManager));
        if (this.indicatorManager == null)
            Debug.LogError("indicatorManager component not found");

        this.resourcePool = (ResourcePool)FindObjectOfType(typeof(ResourcePool));
        if (this.resourcePool == null)
            Debug.LogError("resourcePool component not found");

        // Takes the AudioSource on this GameObject through the component shortcut property; a
        // missing one is only a warning.
        this.EventAudioSource = audio;
        if (this.EventAudioSource == null)
            Debug.LogWarning("EventAudioSource component not found");

        this.startManager = (MatchStartManager)FindObjectOfType(typeof(MatchStartManager));
        if (this.startManager == null)
            Debug.LogError("StartManager component not found");

        this.cheatManager = (MatchCheatsManager)FindObjectOfType(typeof(MatchCheatsManager));
        if (this.cheatManager == null)
            Debug.LogError("Cheats Manager component not found");

        this.cameraManager = (CameraManager)FindObjectOfType(typeof(CameraManager));
        if (this.cameraManager == null && Application.loadedLevelName != "FrontEnd") //Camera manager is not available in FrontEnd as sometimes there is no camera.
        {
            Debug.LogError("CameraManager component not found");
        }
        	
		// Built from the loaded configs and the match type chosen by LevelLoader, so
		// LevelLoader.Instance.MatchInitInfo must already be set when the scene starts.
		this.gameSim = new MatchSimulator(false, true, new UnityLogger(),  GlobalParams.Instance.ConfigManager.configs, LevelLoader.Instance.MatchInitInfo.Type);

		// Binding the Unity teams to the simulator's teams right after construction lets
		// team-level calls such as CancelActions and the AI debug string reach the simulation.
		this.playerUnityTeam.SimTeam = this.MatchSim.PlayerSimTeam;
        this.rivalUnityTeam.SimTeam = this.MatchSim.RivalSimTeam;

        OptionalSceneObjects = GameObject.Find("Hidden_FieldElements");
        // One box is created per simulator trigger and linked to it through Trigger, so Unity
        // boxes and simulation triggers stay paired one to one.
        if (skillBoxPrefab != null)
        {
            GameObject skillBoxes = new GameObject("Power up boxes");
            foreach (PowerUpBoxTrigger trigger in gameSim.PowerUpBoxTriggers)
            {
                PowerUpBox powerUpBox = (PowerUpBox)((GameObject)Instantiate(skillBoxPrefab)).GetComponent(typeof(PowerUpBox));
                powerUpBox.transform.parent = skillBoxes.transform;
                powerUpBox.Trigger = trigger;
                powerUpBoxes.Add(powerUpBox);
            }
        }
    }
	
	/// <summary>
	/// Unity Start method implementation: <see href="http://unity3d.com/support/documentation/ScriptReference/MonoBehaviour.Start.html"/>
	/// Hides celebration panels.
	/// </summary>
    protected virtual void Start()
    {
        // Starts with the panels hidden; StartCelebrationCinematic shows them and
        // EndCelebrationCinematic hides them again.
        foreach (GoalCelebrationPanel panel in goalCelebrationPanels)
            panel.gameObject.SetActive(false);
    }
	
	/// <summary>
	/// Unity Update method implementation: <see href="http://unity3d.com/support/documentation/ScriptReference/MonoBehaviour.Update.html"/>
	/// Steps the game simulation and handles its state changes.
	/// In match state, just before the end of the match, it repeatedly plays the time-up sound.
	/// </summary>
    protected virtual void Update()
    {
		// While the game is paused nothing here runs: the simulator isn't stepped, state changes
		// aren't dispatched and the time-up sound schedule is left as it is.
		if (!this.IsGamePaused)
		{
			//----------------------------------
			// update (and sync) game simulation
			//----------------------------------
			this.SimGameStep(Time.deltaTime);
			// Runs after every step so that a state change made by the step is handled in the same
			// frame.
			this.OnGameSimulatorSynched();

			//--------------
			// time for end game
			//--------------
			if (this.InMatchState && MatchSim.TimeLeft < 4900)
			{
                // The IsInvoking check stops the repeating call from being rescheduled every
                // frame. Once scheduled, the sound plays immediately and then once per scaled
                // second until the match leaves the Match sub-state or TimeLeft is no longer below
                // 4900.
                if (!IsInvoking(Helpers.NameOf(new Action(PlayTimeUpSound))))
                    InvokeRepeating(Helpers.NameOf(new Action(PlayTimeUpSound)), 0f, 1f);
            }
			else
			{
                CancelInvoke(Helpers.NameOf(new Action(PlayTimeUpSound)));
            }
        }
    }

    private void PlayTimeUpSound()
    {
        if (SoundContainer.timeUpSound != null)
        {
            // Stopping first cuts off whatever the event source is playing, including the previous
            // tick, before the next one starts.
            EventAudioSource.Stop();
            EventAudioSource.PlayOneShot(SoundContainer.timeUpSound);
        }
    }
	
	#endregion
	#region Public Api

	/// <summary>
	/// This method handles the start of the game simulation.
	/// </summary>
	protected virtual void OnGameSimulationStarted()
	{
        // A tutorial prefab named in the match info takes priority; the editor debug flag loads
        // the default in-game tutorial only when no name is given.
        if (LevelLoader.Instance.MatchInitInfo.TutorialPrefabName != null &&
            LevelLoader.Instance.MatchInitInfo.TutorialPrefabName != String.Empty)
        {
            Instantiate(Resources.Load(LevelLoader.Instance.MatchInitInfo.TutorialPrefabName));
        }
        else if (Application.isEditor && EditorDebugParameters.Instance.GameParameters.loadTutorial)
        {
            Instantiate(Resources.Load(LevelLoader.Instance.ingameTutorialPrefabName));
        }

        UnityLogger.LogS("Match Started", MelviNia.Config.SupressedLogConfigKey.GameStates);

		// Both checks only log warnings; the match proceeds even if Unity players and simulator
		// players don't line up.
		if (this.gameSim.AllPlayers.Count != this.players.Count)
		{
			Debug.LogWarning("Number of SimPlayers is not equal to Number of UnityPlayers");
		}
		
		foreach (UnityPlayer player in this.players)
		{
			if (player.SimPlayer == null)
			{
				Debug.LogWarning("Player does not have a simplayer attached");
			}
		}
		
	}

	/// <summary>
	/// This method handles the end of the game simulation.
	/// </summary>
	protected virtual void OnGameSimulationEnded()
    {
        // Runs once, when OnGameSimulatorSynched sees the simulator enter End.
        Instance.SoundContainer.applause.Play(EventAudioSource);
		
        // play winning / loosing music
        InGameMusic iMusic = (InGameMusic)FindObjectOfType(typeof(InGameMusic));

        if (iMusic != null)
        {
            // A draw falls into the else branch and plays the losing music.
            if (MatchResult == MatchResult.PlayerWins)
            {
                iMusic.Play(SoundContainer.winMatch, false);
            }
            else
            {
                iMusic.Play(SoundContainer.lostMatch, false);
            }
        }

        // Draws and losses both set TutorialLostFirstMatch, but only when the Gear tutorial is
        // done and at least one of the Upgrades or Training tutorials is not.
        if (MatchResult != MatchResult.PlayerWins)
        {
            if (!LocalStorage.IsTutorialCompleted(SequencialTutorialIds.Upgrades)
                || !LocalStorage.IsTutorialCompleted(SequencialTutorialIds.Training))
            {
                if (LocalStorage.IsTutorialCompleted(SequencialTutorialIds.Gear))
                {
                    GlobalParams.Instance.TutorialLostFirstMatch = true;
                }
            }
        }

        // Requires a margin of at least ten goals: 12–2 adds a repetition and 11–2 does not. The
        // null-conditional call skips the update when the achievement is not found.
        if (MatchSim.PlayerSimTeam.Score >= MatchSim.RivalSimTeam.Score + 10)
        {
            AchievementManager.Instance.GetAchievement(AchievementID.SSS_Merciless)?.AddRepetition();
        }
        
        IsRecordingGame = false;

        string match_type;
        string match_desc;

        // Maps the match type to metric labels; for example, a RuleTheCity match is described as
        // "RTC:" followed by the current gang and the gang match, joined by a colon.
        switch (MatchSim.MatchType)
        {
            case MelviNia.GameSimulation.MatchTypesEnum.PlayForCashEasy:
            case MelviNia.GameSimulation.MatchTypesEnum.PlayForCashMedium:
            case MelviNia.GameSimulation.MatchTypesEnum.PlayForCashHard:
                match_type = "Play For Cash";
                match_desc = MatchSim.MatchType.ToString();
                break;
            case MelviNia.GameSimulation.MatchTypesEnum.RuleTheCity:
                match_type = "Rule The City";
                match_desc = "RTC:" + GlobalParams.Instance.CurrentGang + ":" +
                            LevelLoader.Instance.MatchInitInfo.GangMatch;
            break;

            case MelviNia.GameSimulation.MatchTypesEnum.PlayChallenge:
                match_type = "Challenge";
                if (LevelLoader.Instance.MatchInitInfo.ChallengeData.isFirstMatch == true)
                {
                    match_desc = "Challenge:First Match";
                }
                else
                {
                    match_desc = "Challenge:Second Match";
                }
            break;

            default:
                match_type = "Undefined";
                match_desc = "Undefined";
            break;
        }

        Dictionary<string, object> _params = new Dictionary<string, object>();
        _params.Add("Match Type", match_type);
        _params.Add("Match Description", match_desc);
        _params.Add("Result", MatchResult.ToString());
        // Sponsor fields are added only when the match came with campaign data that carries a
        // bundle.
        if (LevelLoader.Instance.MatchInitInfo.CampaignData != null
            && LevelLoader.Instance.MatchInitInfo.CampaignData.CampaignBundle != null)
        {
            _params.Add("Sponsor Name", LevelLoader.Instance.MatchInitInfo.CampaignData.CampaignName);
            _params.Add("Campaign Id", LevelLoader.Instance.MatchInitInfo.CampaignData.CampaignID);
        }

        MetricHelpers.MatchPlayed(_params);
    }
	
    /// <summary>
    /// RuleTheCity matches go to their results scene with the win flag, and challenges always
    /// return to the Challenge menu section whatever panel was requested. Every other match type
    /// opens the main menu at _menuFirstPanel.
    /// </summary>
    void LoadNextLevel(MainMenuSections _menuFirstPanel)
    {
        if (LevelLoader.Instance.MatchInitInfo.Type == MelviNia.GameSimulation.MatchTypesEnum.RuleTheCity)
        {
            LevelLoader.Instance.LoadRuleTheCityResultsScene
                (new CinematicsResultsInitializationInfo(MatchResult == MatchResult.PlayerWins, _menuFirstPanel));
        }
        else if (LevelLoader.Instance.MatchInitInfo.Type == MelviNia.GameSimulation.MatchTypesEnum.PlayChallenge)
        {
            LevelLoader.Instance.LoadMainMenuLevel(new MenuInitializationInfo(MainMenuSections.Challenge));
        }
        else
        {
            LevelLoader.Instance.LoadMainMenuLevel(new MenuInitializationInfo(_menuFirstPanel));
        }
    }

    /// <summary>
    /// Called when all clients loaded the game scene
    /// </summary>
    public void OnAllClientsReady()
    {
        // Acts only while waiting for clients; the state moves to Simulating once the simulator
        // reports GamePreparation, and after that further calls do nothing.
        if (this.gameState == GameManagerStates.WaitingForOtherClients)
        {
            UnityLogger.LogS("All players ready.", MelviNia.Config.SupressedLogConfigKey.GameStates);

            this.StartGameSimulation();
        }
    }

	/// <summary>
	/// Starts the game simulation.
	/// </summary>
	protected virtual void StartGameSimulation()
	{
        // Only the countdown starts here; the switch to Simulating happens later, in
        // OnGameSimulatorSynched, when the simulator reports GamePreparation.
        MatchSim.StartCountdown();
	}
	
	/// <summary>
	/// Linear search over the registered players by simulator ID; returns null when no registered
	/// player has that ID.
	/// </summary>
	public UnityPlayer FindPlayer(int simPlayerID)
	{
		foreach(var player in this.players)
		{
			if (player.SimPlayer.ID == simPlayerID)
			{
				return player;
			}
		}
		
		return null;
	}

    /// <summary>
    /// Returns the first power-up whose skillType matches, or null if none does.
    /// </summary>
    public UnityPowerUp GetPowerUp(PowerUpType type)
    {
        foreach (UnityPowerUp powerup in this.powerUps)
        {
            if (powerup.skillType == type)
            {
                return powerup;
            }
        }

        return null;
    }

	#endregion
	#region Debug Related

	/// <summary>
	/// Each line starts with a newline so the string can be appended to other debug text.
	/// </summary>
	public virtual string GetStateDebugString()
	{
		var stateString = string.Empty;
		stateString += "\nGame manager state: " + this.GameState;
		stateString += "\nGame simulator state: " + this.gameSim.GameState;
		stateString += "\nMatch state: " + this.MatchSim.InGameState;
		return stateString;
	}

	public virtual string GetAIStateDebugString()
	{
		string aiDebugString = string.Empty;

		if (this.gameSim != null)
		{
			aiDebugString += "\n\nAI Controller";

			// Counts how many of the two teams have a controller built, so the value is 0, 1 or 2.
			int numBuildTeamControllers = 0;
			if (this.MatchSim.PlayerSimTeam.TeamController != null)
				numBuildTeamControllers++;
			if (this.MatchSim.RivalSimTeam.TeamController != null)
				numBuildTeamControllers++;
			aiDebugString += "\n" + numBuildTeamControllers + " Team Controllers built";
			if (this.gameSim.Ball.OwnerTeamSide != TeamSides.None)
			{
				aiDebugString += "\nTeam " + gameSim.Ball.OwnerTeamSide + " has Ball Posession";
			}
			else
			{
				aiDebugString += "\nNo team has Ball Posession";
			}

			aiDebugString += "\n";

			aiDebugString += this.PlayerUnityTeam.GetAIStateDebugString();

			aiDebugString += "\n";

			aiDebugString += this.RivalUnityTeam.GetAIStateDebugString();
		}
		else
		{
			aiDebugString += "\nAI manager not created (yet)";
		}

		return aiDebugString;
	}

    #endregion Debug

    /// <summary>
    /// Any side other than PlayerTeam, including None, resolves to the rival team.
    /// </summary>
    public virtual UnityTeam GetUnityTeam(TeamSides _side)
    {
        return _side == TeamSides.PlayerTeam ? playerUnityTeam : rivalUnityTeam;
    }

    /// <summary>
    /// Cancel the current match (and go back to main menu) by showing a warning message in the log (and maybe later by showing it to user).
    /// </summary>
    public void CancelCurrentMatch(string error)
    {
        // Only logs the reason; the user is sent back to the main menu without being shown a
        // message.
        Debug.LogWarning("Cancelling match: " + error);
        LevelLoader.Instance.RestartGameInMainMenuLevel();
    }


    /// <summary>
    /// Compares the simulator's current states with those seen on the previous call, so each
    /// transition triggers its handler once. Because only the latest state is compared, a state
    /// that changes and changes back between two calls goes unnoticed.
    /// </summary>
    protected virtual void OnGameSimulatorSynched()
	{
        if (this.gameSim.GameState != this.prevGameSimState)
		{
            UnityLogger.LogS("Simulator GameState changed from " + this.prevGameSimState + " to " + this.gameSim.GameState, MelviNia.Config.SupressedLogConfigKey.GameStates);
			this.prevGameSimState = this.gameSim.GameState;
			
			switch(this.gameSim.GameState)
			{
			// The first GamePreparation moves the manager into Simulating and runs the start
			// handler; later ones, after goals, refresh the GUI and end the goal cinematic.
			case BasicStates.GamePreparation:
				if (this.GameState == GameManagerStates.WaitingForOtherClients)
				{
					// Setting GameState also triggers a GUI switch through the property setter.
					this.GameState = GameManagerStates.Simulating;
					this.OnGameSimulationStarted();
				}
				else // if the state wasnt WaitingForClients it means its the game was already playing and its a new goal preparation state.
				{
                    GuiManager.SwitchContent();
					this.OnAfterGoalPreparationStarted();
				}
				break;
			case BasicStates.InGame:
                SoundContainer.toWhistleStartMatch.Play(EventAudioSource);
                break;
			case BasicStates.End:
                this.OnGameSimulationEnded();
				break;
			}
		}
        // The in-game sub-state is checked separately from the top-level state, so both can change
        // and be handled in the same call.
        if (this.MatchSim.InGameState != this.prevGameSimMatchState)
		{
            UnityLogger.LogS("Match state changed from " + this.prevGameSimMatchState + " to " + this.MatchSim.InGameState, MelviNia.Config.SupressedLogConfigKey.GameStates);
            this.prevGameSimMatchState = this.MatchSim.InGameState;
			
            switch (this.MatchSim.InGameState)
			{
                case InGameStates.Match:
				break;
				
                case InGameStates.Goal:
                StartGoalCelebration();
				break;
				
                case InGameStates.HalfTime:
                StartHalftime();
				break;
			}
		}
		
		this.prevGameSimState = this.gameSim.GameState;
	}

	/// <summary>
	/// Runs for each GamePreparation after the first and ends the goal cinematic before play
	/// resumes.
	/// </summary>
	protected virtual void OnAfterGoalPreparationStarted()
	{
        EndCelebrationCinematic();
    }
	
	/// <summary>
	/// IsSimulationPaused only stops stepping; Update still dispatches state changes and manages
	/// the time-up sound.
	/// </summary>
	protected void SimGameStep(float currentDeltaTime)
	{
		if (!this.IsSimulationPaused)
		{
			this.gameSim.Step(currentDeltaTime);
		}
	}

	/// <summary>
	/// The server data goes straight to the simulator without any conversion here.
	/// </summary>
	protected void SyncGameSimulatorWithServer(Hashtable data)
	{
		var kvpGameData = data;

		this.gameSim.SyncGameData(kvpGameData);
		this.OnGameSimulatorSynched(); // need to call this manually as its wasnt an autosimrun.
	}

    /// <summary>
    /// Panels shown during the goal cinematic; Start and EndCelebrationCinematic hide them.
    /// </summary>
    public GoalCelebrationPanel[] goalCelebrationPanels;

    public void StartSpecialKickTimePauseFx(String name)
    {
        // Invoke delays run on scaled time, so at a scale of 0.005 the 0.005-second delay lasts
        // about one real second before EndSpecialKickTimePauseFx restores the scale.
        TimeScale = 0.005f;

        Invoke(Helpers.NameOf(new Action(EndSpecialKickTimePauseFx)), 0.005f);
        cameraManager.SpecialKickCamera.StartSpecialGfx(name);
    }

    public void EndSpecialKickTimePauseFx()
    {
        RestoreTimeScale();
        cameraManager.SpecialKickCamera.End();
    }

    public void RestoreTimeScale()
    {
        // Always resets to normal speed and tells Energy the time changed, whatever scale was set
        // before.
        TimeScale = 1f;
        Energy.Instance.OnTimeChanged();
    }

    /// <summary>
    /// Cancels both teams' actions, puts the ball at the world origin and switches the GUI, which
    /// shows the halftime board and later restarts the countdown.
    /// </summary>
    void StartHalftime()
    {
        SoundContainer.toWhistleTheEndMatch.Play(EventAudioSource);

        UnityLogger.LogS("Auto cancel actions by Half End", MelviNia.Config.SupressedLogConfigKey.ActionCancels);
        playerUnityTeam.CancelActions();
        rivalUnityTeam.CancelActions();

        ball.transform.position = new Vector3(0f, 0f, 0f);
            
        GuiManager.SwitchContent();
    }

    public void LoadNextLevel()
    {
		this.LoadNextLevel(MainMenuSections.None);
    }

    /// <summary>
    /// Must run after the scene's players and ball exist and before the simulator reaches
    /// GamePreparation, where the player count is checked; each call appends the found players to
    /// the list.
    /// </summary>
    public void RegisterObjects()
    {
        UnityLogger.LogS("All assets downloaded and inserted into the scene.", MelviNia.Config.SupressedLogConfigKey.Download);

        UnityPlayer[] playerComponents = (UnityPlayer[])FindObjectsOfType(typeof(UnityPlayer));
        foreach (UnityPlayer player in playerComponents)
        {
            this.players.Add(player);
        }

        this.ball = (UnityBall)FindObjectOfType(typeof(UnityBall));
        if (this.ball != null)
        {
            // Binds the simulator's ball to the scene's UnityBall; StartHalftime and the goal
            // cinematic use this ball.
            this.ball.SetSimBall(this.gameSim.Ball);
        }
        else
        {
            Debug.LogError("Ball object not found!");
        }
	}

    /// <summary>
    /// Sets the waiting state, which also switches the GUI, turns recording on and immediately
    /// reports all clients ready, so the countdown starts within this call.
    /// </summary>
    public void StartGame()
    {
        UnityLogger.LogS("All assets downloaded and inserted into the scene.", MelviNia.Config.SupressedLogConfigKey.Download);
        this.GameState = GameManagerStates.WaitingForOtherClients;
        IsRecordingGame = true;
        this.OnAllClientsReady();
    }

    /// <summary>
    /// The sound, the action cancels and the GUI switch happen at once; the cinematic follows after
    /// 0.2 scaled seconds.
    /// </summary>
    void StartGoalCelebration()
    {
        Instance.SoundContainer.goalCelebration.Play(EventAudioSource);
        
        UnityLogger.LogS("Auto cancel actions by Goal", MelviNia.Config.SupressedLogConfigKey.ActionCancels);
        playerUnityTeam.CancelActions();
        rivalUnityTeam.CancelActions();
            
         GuiManager.SwitchContent();

         Invoke(Helpers.NameOf(new Action(StartCelebrationCinematic)), 0.2f);
    }

    void StartCelebrationCinematic()
    {
        UnityPlayer scorerPlayer;
        // The last ball owner counts as the scorer only if their team is the one credited with the
        // goal; otherwise the scoring team's Owner is used.
        if (ball.SimBall.LastOwner != null && ball.SimBall.LastOwner.SimTeam == MatchSim.LastGoalScorer)
        {
            scorerPlayer = FindPlayer(ball.SimBall.LastOwner.ID);
        }
        else //If own-goal or the ball was stolen, select the owner of the scoring team.
        {
            scorerPlayer = FindPlayer(MatchSim.LastGoalScorer.Owner.ID);
        }
        
        AnimationClip cameraClip = null;
        // Every player starts its cinematic, flagged true only for the scorer; if several return a
        // clip, the last one in list order drives the camera.
        foreach (UnityPlayer player in players)
        {
            AnimationClip clip = player.StartCelebrationCinematic(player == scorerPlayer);
            if (clip != null)
            {
                cameraClip = clip;
            }
        }

        for (int i = 0; i < goalCelebrationPanels.Length; i++)
        {
            goalCelebrationPanels[i].gameObject.SetActive(true);
        }

        AnimationClip ballClip = cameraManager.GoalCelebrationCamera.PlayAnimation(cameraClip);
        // The camera returns a clip whose length sets the delay before the goal state is ended in
        // the simulator.
        Invoke(Helpers.NameOf(new Action(OnCelebrationCameraAnimFinished)), ballClip.length);
        IsInGoalCelebrationCinematic = true;
    }

    void OnCelebrationCameraAnimFinished()
    {
        // Hands control back to the simulator by ending its goal state.
        Instance.MatchSim.EndGoalState();
    }

    void EndCelebrationCinematic()
    {
        foreach (UnityPlayer player in players)
        {
            player.EndCelebrationCinematic();
        }

        for (int i = 0; i < goalCelebrationPanels.Length; i++)
        {
            goalCelebrationPanels[i].gameObject.SetActive(false);
        }

        // Cancelling the pending callback keeps EndGoalState from firing later if the cinematic
        // ends before the camera clip finishes.
        CancelInvoke(Helpers.NameOf(new Action(OnCelebrationCameraAnimFinished)));
        IsInGoalCelebrationCinematic = false;
    }

    /// <summary>
    /// Removing a player that isn't registered leaves the list unchanged.
    /// </summary>
    public void RemovePlayerFromGame(UnityPlayer player)
    {
        players.Remove(player);
    }

    /// <summary>
    /// Stores the current scale, slow motion included, before freezing time, so OnGameResume can
    /// put it back.
    /// </summary>
    protected override void OnGamePaused()
    {
        gameTimeScale = TimeScale;
        Time.timeScale = 0;
    }

    protected override void OnGameResume()
    {
        // A match paused through IsGamePaused stays frozen when the application resumes.
        if(!IsGamePaused) Time.timeScale = gameTimeScale;
    }
}
