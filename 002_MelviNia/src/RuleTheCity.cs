using System;
using System.Collections.Generic;
using UnityEngine;
using MelviNia.GameSimulation;

[Serializable]
public class MatchIntroText
{
	public string match1;
	public string match2;
	public string match3;
	public string match4;
	public string match5;
	public string match6;
}

[Serializable]
public class MatchFinishedText
{
	public string whenLost;
	public string whenWon;
}

[Serializable]
public class GangInfo {
	public GangName gangName;
	public string description;
}

[Serializable]
public class GangInfoCinematics
{
	public GangName gangName;
	public MatchIntroText introLabels;
	public List<MatchFinishedText> labels;
	public string courtName; 
	public string outfitName; 
}

/// <summary>
/// Story mode content. It loads story progress, validates it, then draws the map, difficulty,
/// rewards and energy cost.
/// </summary>
[AddComponentMenu("Talvania/UI/Section Content - Rule the City")]
public class RuleTheCityContent : UISectionContentBase, IPlayModeContent{
	// Rule The City Labels
	[SerializeField] public SpriteText xpReceived;
	[SerializeField] private string matchesPlayedLocalizated;
	public string easyTextLocalizated;
	public string mediumTextLocalizated;
	public string hardTextLocalizated;
	
	public SimpleSprite icon;
	public SimpleSprite warningIcon;
	public TalvaniaSpriteText description;
	public SpriteText energyCost;
	public TalvaniaSpriteText difficultyLabel;
	public TalvaniaSpriteText difficultyText;
	[SerializeField] private TalvaniaSpriteText matchesPlayedLabel;
	public UIPanel silverRewardsPanel;
	public SpriteText silverRewardsText;
	
	public UIPanel goldRewardsPanel;
	public SpriteText goldRewardsText;
	
	public UISSSButton playButton;

	public GangInfo[] gangsInfo;
	
	public SimpleSprite[] unlockTowns;
	public SimpleSprite[] activeTowns;
	public SimpleSprite[] padlocks;
	public SimpleSprite[] indicators;
	public SimpleSprite[] logos;
	public SimpleSprite[] bigLogos;
	public Texture2D[] warningIcons;
	public UIButtonMash skillsBtn;

	private Texture2D currentLogo;
	private Texture2D currentIcon;
	private IStoryProgressService storyProgressService;
		
	public event Action OnRuleTheCityValidationFailed;
	public event Action OnContinueButtonPressed;
	
	public MatchDificultyEnum Difficulty{get; set;}
	public int EnergyCost{get; set;}
	public List<CurrencyInfo> Rewards{get; set;}
	public BoostInfoList BoostsList{get; set;}
	
	public StoryProgressInformation StoryModeInfo {
		get {
			return (StoryProgressInformation) storyProgressService.Info;
		}
	}
	
	/// <summary>
	/// Loading Rule The City informations
	/// </summary>
	public override void Load() {
		silverRewardsPanel.Dismiss();
		goldRewardsPanel.Dismiss();
		// Both reward panels are hidden before the request, so only currencies present in the
		// rewards reappear.
		storyProgressService = IStoryProgressService.CreateService();
		storyProgressService.SucceededEvent += OnRuleTheCityServiceSucceed;
		storyProgressService.StartService(MainMenuManager.Instance);
	}
	
	/// <summary>
	/// Initialize all components of Rule The City UI
	/// </summary>
	public override void Initialize() {
		IsVisible = true;
		playButton.OnPressDelegate = PlayButtonPressed;
		skillsBtn.OnPressDelegate = MainMenuManager.Instance.OpenSkillsSection;
		HideMapData();
		SetInfoData();
		MetricHelpers.TrackPageView("Rule The City");
	}

	/// <summary>
	/// Hide all labels and map elements
	/// </summary>
	private void HideMapData() {
		HideSpritesByArray(unlockTowns, true);
		HideSpritesByArray(activeTowns, true);
		HideSpritesByArray(padlocks, true);
		HideSpritesByArray(indicators, true);
		HideSpritesByArray(logos, true);
		HideSpritesByArray(bigLogos, true);
	}

	/// <summary>
	/// when finish the Online get rule the city, validate the informations from service
	/// </summary>
	private void OnRuleTheCityServiceSucceed() {
		storyProgressService.SucceededEvent -= OnRuleTheCityServiceSucceed;
		// The boost list is taken before validation, so it is set even when validation fails.
		this.BoostsList = StoryModeInfo.boostInfoList;
		if (ValidateStoryModeProgress()) {
			Initialize();
		}
		else {
			if (OnRuleTheCityValidationFailed != null) {
				OnRuleTheCityValidationFailed();
			}
		}
	}
	
	/// <summary>
	/// Validates the story mode progress, if everything is ok, continue to Initialize method
	/// </summary>
	private bool ValidateStoryModeProgress() {
		// GetGangInfoByType returns null for a gang missing from gangsInfo; gangName would then
		// throw.
		GangInfo gangInfo = GetGangInfoByType(StoryModeInfo.gang);
		// Fails only for the Pros gang at its last match once finished is set. Then the failure
		// event is raised and Initialize is skipped.
		if (gangInfo.gangName == GangName.Pros && StoryModeInfo.totalmatches == StoryModeInfo.match) {
			return !StoryModeInfo.finished;
		}
		return true;
	}

	/// <summary>
	/// Sets the labels and callings the actions of map icons
	/// </summary>
	private void SetInfoData() {
		GangInfo gangInfo = GetGangInfoByType(StoryModeInfo.gang);
		// The gang's enum value is a 1-based index into the map arrays: value 1 uses index 0.
		int currentGang =  (int)gangInfo.gangName;
		// These calls only unhide sprites, so HideMapData must run first.
		SetCurrentTown(currentGang);
		SetCurrentPadLock(currentGang);
		SetCurrentGangLogo(currentGang);
		SetMatchesPlayed(gangInfo);
		// Sets Difficulty, which GetXpToWinMatch reads below, so it must come first.
		SetDifficultyGang(gangInfo);
		GetCurrencyRewards();
		EnergyCost = StoryModeInfo.energycost;
		energyCost.Text = EnergyCost.ToString();
		xpReceived.Text = GetXpToWinMatch(Difficulty);
	}

	/// <summary>
	/// Gets the xp the user has received when finished a match.
	/// </summary>
	/// <returns>The xp to win match.</returns>
	/// <param name="difficulty">Difficulty of the match</param>
	private string GetXpToWinMatch(MatchDificultyEnum difficulty) {
		return Helpers.GetXpForDifficulty(difficulty).ToString();
	}
	/// <summary>
	/// Sets the difficulty, icon and label of match 
	/// </summary>
	/// <param name="_gangInfo">_gang info.</param>
	private void SetDifficultyGang(GangInfo _gangInfo) {
		TeamSkills opponentStats = GetOpponentStats(_gangInfo);
		Difficulty = Helpers.CalculateMatchDifficulty(MainMenuManager.Instance.TeamSkills, opponentStats);
		string currentDifficulty = GetCurrentDifficulty(opponentStats, Difficulty);
		difficultyText.RefreshLocalizatedText(currentDifficulty);
	}

	/// <summary>
	/// Gets the the reawards of a winned match
	/// </summary>
	private void GetCurrencyRewards () {
		Rewards = new List<CurrencyInfo>();
		foreach(CurrencyInfo reward in StoryModeInfo.rewards) {
			if(reward.currencyType == CurrencyType.SilverCoins) {
				Rewards.Add(reward);
				silverRewardsPanel.BringIn();
				// The label shows the total looked up over the whole reward list, while each
				// matching entry is still added to Rewards.
				silverRewardsText.Text = CurrencyInfo.GetCurrencyByType(CurrencyType.SilverCoins, StoryModeInfo.rewards).ToString();
			}
			else if (reward.currencyType == CurrencyType.GoldCoins){
				Rewards.Add(reward);
				goldRewardsPanel.BringIn();
				goldRewardsText.Text = CurrencyInfo.GetCurrencyByType(CurrencyType.GoldCoins, StoryModeInfo.rewards).ToString();
			}
		}
	}

	/// <summary>
	/// Gets the opponent statistcs from Prefab. As the Rule The City used a specific json for this stats. we use this solution
	/// </summary>
	/// <returns>The opponent stats.</returns>
	/// <param name="_gangInfo">_gang info.</param>
	private TeamSkills GetOpponentStats(GangInfo _gangInfo) {
		// The match number is clamped to 1..6; for example gang Pros at match 9 loads "Pros/Team
		// 6".
		string currentTeam = _gangInfo.gangName.ToString() + "/Team " + Mathf.Clamp(StoryModeInfo.match, 1, 6);
		// Instantiated only to read the stats, then destroyed. The prefab must carry an
		// OpponentTeam component.
		GameObject currentTeamInstance = (GameObject)Instantiate(Resources.Load(currentTeam));
		TeamSkills opponentStats = ((OpponentTeam)currentTeamInstance.GetComponent(typeof(OpponentTeam))).stats;
		Destroy(currentTeamInstance);
		return opponentStats;
	}

	/// <summary>
	/// Gets the current difficulty in string format.
	/// </summary>
	/// <returns>The current difficulty in string.</returns>
	/// <param name="opponentStats">Opponent stats.</param>
	/// <param name="difficulty">Difficulty Enum.</param>
	private string GetCurrentDifficulty(TeamSkills opponentStats, MatchDificultyEnum difficulty) {
		// Any other value keeps the easy text and leaves the icon unchanged. warningIcons needs
		// three entries, ordered easy, medium, hard.
		string labelCurrentDifficulty = easyTextLocalizated;
		switch (difficulty)
		{
		case MatchDificultyEnum.Easy:
			labelCurrentDifficulty = easyTextLocalizated;
			warningIcon.SetTexture(warningIcons[0]);
			break;
		case MatchDificultyEnum.Medium:
			labelCurrentDifficulty = mediumTextLocalizated;
			warningIcon.SetTexture(warningIcons[1]);
			break;
		case MatchDificultyEnum.Hard:
			labelCurrentDifficulty = hardTextLocalizated;
			warningIcon.SetTexture(warningIcons[2]);
			break;
		}
		return labelCurrentDifficulty;
	}

	/// <summary>
	/// Unlocks the current town.
	/// </summary>
	/// <param name="unlock">Unlock.</param>
	private void SetCurrentTown(int unlock) {
		// unlock is 1-based, as in SetInfoData.
		activeTowns[unlock - 1].Hide(false);
		bigLogos[unlock - 1].Hide(false);
		logos[unlock - 1].Hide(false);
		indicators[unlock - 1].Hide(false);
	}

	/// <summary>
	/// Sets the current gang logo.
	/// </summary>
	/// <param name="unlock">Unlock.</param>
	private void SetCurrentGangLogo(int unlock) {
		currentLogo = bigLogos[unlock - 1].renderer.material.mainTexture as Texture2D;
		currentIcon = logos[unlock - 1].renderer.material.mainTexture as Texture2D;
	}

	/// <summary>
	/// Sets the current pad lock. Unlock the previous locks and puts padlock in the next.
	/// </summary>
	/// <param name="unlock">Unlock.</param>
	private void SetCurrentPadLock(int unlock)
	{
		// Towns before the current one show as unlocked, the current one is left to
		// SetCurrentTown, and later ones get a padlock. With unlock 3: indices 0–1 unlocked, 2
		// current, 3 and up padlocked.
		for (int i = 0; i < padlocks.Length; i++)
		{
			if (i < unlock - 1){
				indicators[i].Hide(false);
				unlockTowns[i].Hide(false);
				logos[i].Hide(false);
			}
			else if (i != unlock - 1){
				padlocks[i].Hide(false);
			}
		}
	}

	/// <summary>
	/// Sets the matches played and gang description.
	/// </summary>
	/// <param name="_gangInfo">_gang info.</param>
	private void SetMatchesPlayed(GangInfo _gangInfo) {
		string matchString = Language.Get(matchesPlayedLocalizated).ToUpper();
		// match is the match about to be played, so match 3 of 6 shows "2/6".
		string matchesplayed = (StoryModeInfo.match - 1) + "/" + StoryModeInfo.totalmatches;
		matchesPlayedLabel.Text = matchString + " " + matchesplayed;
		description.RefreshLocalizatedText(_gangInfo.description);
	}

	private void PlayButtonPressed() {
		if (OnContinueButtonPressed != null) {
			OnContinueButtonPressed();
		}
	}

	private void HideSpritesByArray(SimpleSprite[] sprites, bool tf) {
		foreach (SimpleSprite sprite in sprites)
		{
			sprite.Hide(tf);
		}
	}

	private GangInfo GetGangInfoByType (GangName gangName) {
		GangInfo gangTemp = null;
		foreach (GangInfo t in gangsInfo)
		{
			if (t.gangName == gangName)
			{
				gangTemp = t;
				break;
			}
		}
		return gangTemp;
	}
	
	protected override void SetupAvatars ()
	{
		base.SetupAvatars ();
		// Cleared after the base setup so no avatar preview shows in this content.
		MainMenuManager.Instance.Avatars.Preview = null;
	}

	/// <summary>
	/// Function to Start a Story mode match
	/// </summary>
	/// <param name="boosts">selected boosts.</param>
	public void StartMatch(List<BoostInfo> boosts) {
		if (EnergyCost > Energy.Instance.Amount)
		{
			Energy.Instance.ShowLowEnergyMessage();
		}
		else {
			int silverRewardsValue = CurrencyInfo.GetCurrencyByType(CurrencyType.SilverCoins, Rewards);
			List <BoostType> boostTypeList = Helpers.GetBoostTypeList(boosts);
			LevelLoader.Instance.LoadMatchLevel(MatchInitializationInfo.CreateRuleTheCityMatchInfo(StoryModeInfo.gang, StoryModeInfo.match, Difficulty, silverRewardsValue, currentLogo, currentIcon, boostTypeList));
		}
	}
}
