using UnityEngine;
using System;
using System.Collections.Generic;
using MelviNia.GameSimulation;

/// <summary>
/// Head-to-head content. On enable it asks for the user state. State 0 shows the teams and wires
/// the buttons; any other state shows an alert instead.
/// </summary>
public class PvPContent : UISectionContentBase, IPlayModeContent
{
	/// <summary>
	/// list item of team player PVP
	/// </summary>
	[SerializeField]
	private ItemTeamInfoPvP teamPlayer;
		
	/// <summary>
	/// list item of team opponent PVP
	/// </summary>
	[SerializeField]
	private ItemTeamInfoPvP teamOpponent;
	
	/// <summary>
	/// Button for finding another opponent.
	/// </summary>
	[SerializeField]
	private UISSSButton findAnotherOpponentButton;

	/// <summary>
	/// Button for initialization of PVP match.
	/// </summary>
	[SerializeField]
	private UISSSButton playMatchButton;

	/// <summary>
	/// Button for PVP leaderboard
	/// </summary>
	[SerializeField]
	private UISSSButton leaderboardButton;

	/// <summary>
	/// The panel main.
	/// </summary>
	[SerializeField]
	private UIPanel mainPanel;

	/// <summary>
	/// The panel leaderboard.
	/// </summary>
	[SerializeField]
	private UIPanel leaderboardPanel;

	/// <summary>
	/// Life board object
	/// </summary>
	[SerializeField]
	private LeaderboardPVP leaderboard;

	/// <summary>
	/// Gets or sets the match info.
	/// </summary>
	/// <value>
	/// The match info.
	/// </value>
	private CurrentActiveChallengeInformation matchInfo;
	private OnlineGetBoostService getBoostService;
	private OnlineGetStateUserService getStateUserService;
	private int currentState;
	private bool hasBeenLoaded;
	
	/// <summary>
	/// Silver coins charged per skip. Checked before the request, and deducted only after the new
	/// opponent has loaded.
	/// </summary>
	private int costToFindOtherOpponent = 75;
	
	public event Action OnContinueButtonPressed;

	/// <summary>
	/// Gets or sets the match energy cost
	/// </summary>
	/// <value>
	/// The match energy cost.
	/// </value>
	public int EnergyCost {get; set;}
	
	/// <summary>
	/// Gets or sets the match difficulty
	/// </summary>
	/// <value>
	/// The match difficulty.
	/// </value>
	public MatchDificultyEnum Difficulty {get; set;}
	
	/// <summary>
	/// Gets or sets the match rewards.
	/// </summary>
	/// <value>
	/// The match rewards.
	/// </value>
	public List<CurrencyInfo> Rewards {get; set;}
		
	/// <summary>
	/// Gets or sets the boosts list for current mode.
	/// </summary>
	/// <value>
	/// The boosts list for the current mode..
	/// </value>
	public BoostInfoList BoostsList {get; set;}
	
	/// <summary>
	/// True only when both the player's and the opponent's items have loaded, so the screen waits
	/// for whichever request returns last.
	/// </summary>
	private bool HasLoadCompleted{
		get{ return teamPlayer.HasDataLoadCompleted && teamOpponent.HasDataLoadCompleted; }
	}

	/// <summary>
	/// Creates the match and initialize
	/// </summary>
	/// <param name="boost">
	/// Boost for play match
	/// </param>
	public void StartMatch(List<BoostInfo> boosts) {
		// An amount equal to the cost is enough: with cost 1 and 1 energy the match starts.
		if (EnergyCost > Energy.Instance.Amount)
		{
			Energy.Instance.ShowLowEnergyMessage();
		}
		else {
			List <BoostType> boostTypeList = Helpers.GetBoostTypeList(boosts);
			LevelLoader.Instance.LoadMatchLevel(MatchInitializationInfo.CreatePvPMatchInfo(matchInfo, boostTypeList));
		}
	}

	/// <summary>
	/// Initialize all information for PVP Match.
	/// </summary>
	public override void Initialize () {
		// the cost always will be 1 stamina point for PVP match
		this.EnergyCost = 1;
		
		// add the event call back for leaderboard
		leaderboard.OnClose += OnCloseLeaderboard;
		
		// initialize the panels
		mainPanel.BringIn();
		// hasBeenLoaded lets a resume from pause re-check the user state only after the screen was
		// set up.
		leaderboardPanel.Dismiss();
		hasBeenLoaded = true;
	}
	
	/// <summary>
	/// Callback when the leaderboard is closed
	/// </summary>
	private void OnCloseLeaderboard() {
		// Unsubscribed first because Initialize subscribes again, which keeps a single handler.
		leaderboard.OnClose -= OnCloseLeaderboard;
		Initialize();
	}

	/// <summary>
	/// Gets the boost from service.
	/// </summary>
	private void GetBoostFromService() {
		getBoostService = new OnlineGetBoostService();
		getBoostService.SucceededEvent += OnGetBoostService;
		getBoostService.StartService(MainMenuManager.Instance);
	}
	
	private void GetStateUserFromService () {
		getStateUserService = new OnlineGetStateUserService();
		getStateUserService.SucceededEvent += OnGetStateUserService;
		getStateUserService.StartService(MainMenuManager.Instance);
	}
	
	/// <summary>
	/// Raises the get state user service event.
	/// </summary>
	private void OnGetStateUserService() {
		getStateUserService.SucceededEvent -= OnGetStateUserService;
		// If Info is not a UserStateInfo, the as cast yields null and reading state throws.
		UserStateInfo stateInfo = getStateUserService.Info as UserStateInfo;
		currentState = stateInfo.state;
		CheckIfCanShowPvPInformation();
	}
	
	/// <summary>
	/// verify if the player can play PVP mode else show dialog explaining the situation
	/// </summary>
	private void CheckIfCanShowPvPInformation() {
		// Only state 0 allows a head-to-head match.
		if (currentState == 0) {
			// show the PVP informations
			CreatePvPInformation();
		} else {
			// show the dialog
			AlertMessage.Instance.Show(AlertMessage.Instance.canNotPlayPvPMatch);
			// Accepting the alert restarts the game in the main menu level rather than just
			// closing the dialog.
			AlertMessage.Instance.canNotPlayPvPMatch.buttonAccept.TempPressDelegate = OnClosePvPSection;
		}
	}
	
	/// <summary>
	/// Shows the PVP information
	/// </summary>
	private void CreatePvPInformation() {
		Initialize();
		// Adds des delegates to the buttons of PVP information, removing them first so a resume
		// that runs this again leaves one of each
		findAnotherOpponentButton.OnPressDelegate -= OnFindAnhotherOpponent;
		playMatchButton.OnPressDelegate -= OnPlayToStartMatch;
		leaderboardButton.OnPressDelegate -= OnShowLeaderboard;
		findAnotherOpponentButton.OnPressDelegate += OnFindAnhotherOpponent;
		playMatchButton.OnPressDelegate += OnPlayToStartMatch;
		leaderboardButton.OnPressDelegate += OnShowLeaderboard;	
	}
	
	private void OnClosePvPSection() {
		LevelLoader.Instance.RestartGameInMainMenuLevel();
	}

	/// <summary>
	/// Raised when the get boost service.
	/// </summary>
	private void OnGetBoostService() {
		// One-shot subscription. A new service object is created on each request.
		getBoostService.SucceededEvent -= OnGetBoostService;
		this.BoostsList = getBoostService.Info as BoostInfoList;
	}
	
	/// <summary>
	/// Raised when application back from pause mode (press silver or green button i.e.)
	/// </summary>
	/// <param name="isPause">
	/// If set to <c>true</c> is pause.
	/// </param>
	private void OnApplicationPause(bool isPause) {
		// get the user state if already started
		if (!isPause && hasBeenLoaded) GetStateUserFromService();
	}

	/// <summary>
	/// The user state is fetched again every time this content is enabled.
	/// </summary>
	void OnEnable() {
		// get user state from service
		GetStateUserFromService();
	}
	
	void OnDisable() {
		// Cleared so a resume from pause does not fetch the state while this content is disabled.
		hasBeenLoaded = false;
		// clear the delegates
		leaderboard.OnClose -= OnCloseLeaderboard;
		findAnotherOpponentButton.OnPressDelegate -= OnFindAnhotherOpponent;
		playMatchButton.OnPressDelegate -= OnPlayToStartMatch;
		leaderboardButton.OnPressDelegate -= OnShowLeaderboard;
	}

	/// <summary>
	/// show the leaderboard
	/// </summary>
	private void OnShowLeaderboard() {
		leaderboardPanel.BringIn();
		mainPanel.Dismiss();
	}

	/// <summary>
	/// Load other PVP opponent.
	/// </summary>
	private void OnFindAnhotherOpponent() {
		// check if the cost value is less or equals of user in game
		if (costToFindOtherOpponent > GlobalParams.Instance.SilverCoins) {
			AlertMessage.Instance.Show(AlertMessage.Instance.notEnoguthCashToLoadOtherOpponent);
		} else {
			// set the amount of cost for retrieve other oponnent
			teamOpponent.AmountToSkipOpponent = costToFindOtherOpponent;

			// try to get another opponent
			StartServiceGetOpponent(OnSelectOtherOpponentFinished);
		}
	}

	/// <summary>
	/// Raised when select other opponent finished.
	/// Clear the events and remove the coins from the account of user
	/// </summary>
	private void OnSelectOtherOpponentFinished() {
		// remove the coins to the user
		GlobalParams.Instance.SilverCoins -= costToFindOtherOpponent;
		// Only this one-shot callback is removed. Coins were taken once the new opponent finished
		// loading, not when the button was pressed.
		FinishGetOpponent(OnSelectOtherOpponentFinished);
	}

	/// <summary>
	/// Load this instance.
	/// </summary>
	public override void Load()
	{
		// get the boost list from the service
		GetBoostFromService();

		// Opponent and player loads run side by side. Visibility waits for both.
		CreateButtonsTeamInfo();

		// The head-to-head reward is fixed at 200 silver coins and rebuilt on each Load.
		Rewards = new List<CurrencyInfo>();
		Rewards.Add(new CurrencyInfo(CurrencyType.SilverCoins, 200));
	}

	/// <summary>
	/// Instantiate team player and opponent item and initialize the buttons
	/// </summary>
	private void CreateButtonsTeamInfo() {
		// Call back whenever the service finished
		teamPlayer.ItemDataLoadCompleted += OnItemDataLoadCompleted;

		// set the cost for retrieve other opponent is 0
		teamOpponent.AmountToSkipOpponent = 0;
		// start the call to service for opponent
		StartServiceGetOpponent(OnItemDataLoadCompleted);

		// start the call to service for team player
		teamPlayer.StartService();
	}
	
	/// <summary>
	/// Start the service for get after the opponent.
	/// </summary>
	/// <param name="callback">
	/// Whenever the service finish execution 
	/// </param>
	private void StartServiceGetOpponent(System.Action callback) {
		// The callback stays attached until the same delegate is passed to FinishGetOpponent.
		teamOpponent.ItemDataLoadCompleted += callback;
		teamOpponent.StartService();
	}

	/// <summary>
	/// Functions called at the end of the load of player and opponent data
	/// </summary>
	private void OnItemDataLoadCompleted () {
		// Runs once for each item that completes. It acts only when both are done, so the first
		// return does nothing.
		if (HasLoadCompleted)
		{
			IsVisible = true;
			teamPlayer.ItemDataLoadCompleted -= OnItemDataLoadCompleted;
			FinishGetOpponent(OnItemDataLoadCompleted);
		}
	}
	
	/// <summary>
	/// Finish the get opponent execution. clear all events that are passed as parameter
	/// </summary>
	/// <param name="callback">Removes tje callback of the event</param>
	private void FinishGetOpponent(System.Action callback) {
		teamOpponent.ItemDataLoadCompleted -= callback;
	}
	
	/// <summary>
	/// Create a match information and callback the content to change the tab
	/// </summary>
	private void OnPlayToStartMatch() {
		// Built on press, so it reflects the opponent shown at that moment, including after a
		// skip. Difficulty is set before the event because the listener reads it.
		matchInfo = GetMatchInformationPVP();
		Difficulty = Helpers.CalculateMatchDifficulty(MainMenuManager.Instance.TeamSkills, matchInfo.opponentStats);
		
		if (OnContinueButtonPressed != null)
		{
			OnContinueButtonPressed();
		}
	}

	/// <summary>
	/// Gets the match information PVP.
	/// </summary>
	/// <returns>
	/// The match information PVP.
	/// </returns>
	private CurrentActiveChallengeInformation GetMatchInformationPVP () {
		CurrentActiveChallengeInformation cInfo = new CurrentActiveChallengeInformation();
		TeamInformation oppInfo = teamOpponent.TeamInfo;
		cInfo.opponentBadgeIndex = oppInfo.Badge;
		// The opponent team must have at least one member. The first member's ID becomes the
		// opponent ID.
		cInfo.opponentTalvaniaID = oppInfo.TeamMembers[0].ID;
		cInfo.opponentStats = oppInfo.SkillsInfo.skills;
		cInfo.opponentTeamName = oppInfo.Name;
		// The team name doubles as the opponent name. User ID, photo URL and scores are left unset
		// here.
		cInfo.opponentName = cInfo.opponentTeamName;
		return cInfo;
	}
}
