/*
 * Runs the end-of-match screen, from reporting the result to loading the next level. Start applies
 * the team logos and hides every panel, AssignData fills in the scores and names, and
 * StartSequence shows the results panel, creates the report service and sends the match
 * statistics. When the report succeeds, ShowMatchResults shows any silver rewards and points the
 * continue button at ExitRewards. Continue presses then pass through an optional level-up popup,
 * then a Rule the City gold reward or a challenge popup, and finally EndMatch. All later steps
 * read matchResultsService.Info, so StartSequence must run first, and the popup field holds one
 * RewardsPopup that several steps reuse or destroy.
 */
using System.Collections.Generic;
using UnityEngine;
using MelviNia.GameSimulation;


public class FinalMatch : MonoBehaviour
{
	public string titleKey;
	public TalvaniaSpriteText title;
	public UIPanel resultsPanel;
	public UIPanel innerPanel;
	public UIPanel levelUpPanel;
	public RewardsPopup rewardsPopUp;
	public UIChallengeResults challengeResults;
	public GameObject ScoreTeamA;
	public GameObject ScoreTeamB;
	public SimpleSprite TeamALogo;
	public SimpleSprite TeamBLogo;
	public SysFontText teamAName;
	public SysFontText teamBName;
	public SilverRewards rewards;
	
	public UISSSButton continueBtn;
	/// <summary>
	/// Created fresh in StartSequence, so it is null before that call and every later step depends
	/// on it.
	/// </summary>
	public IReportMatchResultsService matchResultsService;
	
	public UISSSButton replayVideoButton;
	public UIPanel replayVideoPanel;
	
	/// <summary>
	/// Holds a prefab until a Rule the City report succeeds, when it is replaced by the
	/// instantiated copy.
	/// </summary>
	public UnlockPopup unlockPopup;
	
	/// <summary>
	/// The shared RewardsPopup instance, created by ExitLevelUp or ShowSpecialRewards and destroyed
	/// by ShowChallengeInitiatorMessage, ShowChallengeContenderMessage and EndMatch.
	/// </summary>
	private RewardsPopup popup;
		
	/// <summary>
	/// A logo is replaced only when MatchInitInfo supplies a texture, and CalcSize and UpdateUVs
	/// follow SetTexture so the sprite fits the new texture. Everything is hidden so that nothing
	/// appears before StartSequence.
	/// </summary>
	private void Start()
	{
		popup = null;
		
		if (LevelLoader.Instance.MatchInitInfo.TeamLogo != null)
		{
			TeamALogo.SetTexture(LevelLoader.Instance.MatchInitInfo.TeamLogo);
			TeamALogo.CalcSize();
			TeamALogo.UpdateUVs();
		}
		if (LevelLoader.Instance.MatchInitInfo.OpponentLogo != null)
		{
			TeamBLogo.SetTexture(LevelLoader.Instance.MatchInitInfo.OpponentLogo);
			TeamBLogo.CalcSize();
			TeamBLogo.UpdateUVs();
		}
		
		resultsPanel.Dismiss();
		levelUpPanel.Dismiss();
		continueBtn.gameObject.SetActive(false);
		innerPanel.Dismiss();
		replayVideoPanel.Dismiss();
	}
	
	/// <summary>
	/// Every widget is optional. For Rule the City matches the rival name is not written, so
	/// teamBName keeps the text it already has.
	/// </summary>
	public void AssignData()
	{
		if (title != null)
		{
			title.RefreshLocalizatedText(titleKey);
		}
		
		if (ScoreTeamA != null)
		{
			ScoreTeamA.GetComponent<SpriteText>().Text = MatchGameManager.Instance.MatchSim.PlayerSimTeam.Score.ToString();
		}
		if (ScoreTeamB != null)
		{
			ScoreTeamB.GetComponent<SpriteText>().Text = MatchGameManager.Instance.MatchSim.RivalSimTeam.Score.ToString();
		}
		
		if (teamAName != null)
		{
			teamAName.Text = GetTeamName();
		}
		if (teamBName != null && LevelLoader.Instance.MatchInitInfo.Type != MatchTypesEnum.RuleTheCity)
		{	
			teamBName.Text = MatchGameManager.Instance.MatchSim.RivalSimTeam.Name.ToUpper();
		}
	}
	
	/// <summary>
	/// When IsBuildForChinese is set, the stored GlobalParams team name is used as it is, without
	/// upper-casing.
	/// </summary>
	private string GetTeamName()
	{
		if (GlobalParams.Instance.IsBuildForChinese)
		{
			return GlobalParams.Instance.TeamName;
		}
	
		return MatchGameManager.Instance.MatchSim.PlayerSimTeam.Name.ToUpper();
	}
		
	/// <summary>
	/// The rest of the flow continues asynchronously from OnReportMatchResultsSucceeded.
	/// </summary>
	public void StartSequence()
	{	
		resultsPanel.BringIn();
		continueBtn.gameObject.SetActive(true);
		
		matchResultsService = IReportMatchResultsService.CreateService();
		StartMatchResultsService();		
	}
	
	/// <summary>
	/// Runs only after a successful report, either directly or when the Rule the City unlock popup
	/// closes.
	/// </summary>
	private void ShowMatchResults()
	{			
		if (MatchGameManager.Instance.CanReplayVideo)
		{
			ReplayMatchVideo();
		}
		
		// Set only by a reward that gives silver and is neither a challenge reward nor a Rule the
		// City reward for a gang other than MatchInitInfo.Gang. For example, a single ChallengeWon
		// reward of 50 silver leaves this false, so the silver panel stays hidden.
		bool showSilver = false;		
		foreach(CurrencyReward reward in matchResultsService.Info.currencyRewards)
		{
			if (reward.type == CurrencyRewardType.ChallengeLost || reward.type == CurrencyRewardType.ChallengeWon)
			{
			}
			// Rule the city
			else if(reward.type == CurrencyRewardType.RuleTheCity && matchResultsService.Info.gang != LevelLoader.Instance.MatchInitInfo.Gang)
			{
			}
			else if (CurrencyInfo.GetCurrencyByType(CurrencyType.SilverCoins, reward.rewards) > 0 )
			{
				showSilver = true;
			}
		}
					
		if (showSilver)
		{
			innerPanel.BringIn();
			rewards.panel.BringIn();
			
			Debug.Log ("_______________devlog"+MatchGameManager.Instance.MatchSim.PlayerSimTeam.Score+":"+MatchGameManager.Instance.MatchSim.RivalSimTeam.Score);
			
			// Only a strict win passes true. A 2:2 draw passes false.
			if (MatchGameManager.Instance.MatchSim.PlayerSimTeam.Score > MatchGameManager.Instance.MatchSim.RivalSimTeam.Score)
			{
				rewards.IsShow(true);					
			}
			else
			{
				rewards.IsShow(false);
			}
         				
			// The second argument is true when DoubleXPAndSilver was among the boosts chosen at
			// match start.
			rewards.OnInitialize(matchResultsService.Info.currencyRewards, MatchGameManager.Instance.StartManager.MatchObjects.StartInfo.boosts.list.Contains(BoostType.DoubleXPAndSilver));
		}
		
		// From here on, the continue button drives the rest of the sequence.
		continueBtn.OnPressDelegate = ExitRewards;
		continueBtn.gameObject.SetActive(true);
	}
	
	private void ReplayMatchVideo()
	{
		replayVideoPanel.BringIn();
		
	}
	
	public void StopSequence()
	{
		resultsPanel.Dismiss();
		levelUpPanel.Dismiss();
		continueBtn.gameObject.SetActive(false);
	}
	
	#region Report Match Results
	/// <summary>
	/// The handler is subscribed before StartService, so even a success raised during that call
	/// reaches it.
	/// </summary>
	public void StartMatchResultsService()
	{
		matchResultsService.SucceededEvent += OnReportMatchResultsSucceeded;
		
		MatchResultServiceParameters parameters = new MatchResultServiceParameters();
		
		parameters.goalsPlayerTeam = MatchGameManager.Instance.MatchSim.PlayerSimTeam.Score;
		parameters.goalsRivalTeam = MatchGameManager.Instance.MatchSim.RivalSimTeam.Score;
		parameters.powerUpsUsedByPlayerTeam = MatchGameManager.Instance.MatchSim.PlayerSimTeam.ExecutedPowerUpCount;
		parameters.specialPowerUpsUsed = new List<SpecialPowerUpUsage>();
		parameters.boostTypesUsed = MatchGameManager.Instance.StartManager.MatchObjects.StartInfo.boosts.list;
		parameters.difficulty = GetDifficultyMatch();
		
		// Each purchased power-up except the golden goal becomes one entry with its purchase
		// count, so a power-up bought twice gives activationCount 2.
		foreach (UnityPowerUp p in MatchGameManager.Instance.powerUps)
		{
			if (p.PurchasedCount > 0 && !(p is UnityGoldenGoalSM))
			{
				SpecialPowerUpUsage special = new SpecialPowerUpUsage();
				special.specialPowerUp = p.PurchasableType;
				special.activationCount = p.PurchasedCount;
				parameters.specialPowerUpsUsed.Add(special);
			}
		}

		matchResultsService.StartService(this, parameters);
	}
	
	/// <summary>
	/// Compares the player's OriginalSkills with the rival's current Skills and sends the enum name
	/// as a string.
	/// </summary>
	private string GetDifficultyMatch()
	{
		
		TeamSkills playerSkills = MatchGameManager.Instance.MatchSim.PlayerSimTeam.OriginalSkills;
		TeamSkills challengerSkills = MatchGameManager.Instance.MatchSim.RivalSimTeam.Skills;
		MatchDificultyEnum dificulty = Helpers.CalculateMatchDifficulty(playerSkills, challengerSkills);
		
		return dificulty.ToString();
		
	}
	
	/// <summary>
	/// Unsubscribes first, so a later success event does not restart the screen.
	/// </summary>
	void OnReportMatchResultsSucceeded()
	{
		matchResultsService.SucceededEvent -= OnReportMatchResultsSucceeded;	
		
		if (MatchGameManager.Instance.MatchSim.MatchType == MatchTypesEnum.RuleTheCity) {
			MatchResultInformation matchResultInfo = matchResultsService.Info as MatchResultInformation;
			// The prefab field is overwritten by the instance, whose closing triggers
			// ShowMatchResults.
			unlockPopup = Instantiate(unlockPopup) as UnlockPopup;
			unlockPopup.textures = matchResultInfo.unlockedProducts;
			unlockPopup.onClosePopup = ShowMatchResults;
			unlockPopup.Init();
		}	
		else
		{
			ShowMatchResults();
		}		
	}
	
	#endregion
	
	#region Exit Rewards And Level Up
	/// <summary>
	/// Handles the first continue press after the results. A level-up switches to the level-up
	/// panel and routes the next press to ExitLevelUp. Otherwise the first reward in list order
	/// that is Rule the City with gold, or a challenge outcome, picks the popup. Failing both, a
	/// match without ChallengeData ends; with ChallengeData it shows the initiator message only if
	/// ChallengeStartEndPopUp exists.
	/// </summary>
	private void ExitRewards()
	{		
		replayVideoPanel.Dismiss();		
		
		// Cleared before the next handler is chosen, so on paths that assign none the button stops
		// calling ExitRewards.
		continueBtn.OnPressDelegate = null;
		
		if (matchResultsService.Info.levelUpData != null)
		{
			continueBtn.OnPressDelegate = ExitLevelUp;
			
			resultsPanel.Dismiss();
			levelUpPanel.BringIn();
			UISoundAttributes.Instance.PlaySound(UISoundCategory.LevelUp);
			
			MetricHelpers.PlayerLevelUp(matchResultsService.Info.levelUpData.newLevel);
			
		}
		else
		{
			bool showRuleCityPopUp = false;
			foreach(CurrencyReward reward in matchResultsService.Info.currencyRewards)
			{
				if (reward.type == CurrencyRewardType.RuleTheCity && CurrencyInfo.GetCurrencyByType(CurrencyType.GoldCoins, reward.rewards) > 0 )
				{
					showRuleCityPopUp = true;
					ShowSpecialRewards(reward);
					break;
				} else if (reward.type == CurrencyRewardType.ChallengeLost || reward.type == CurrencyRewardType.ChallengeWon)
				{
					showRuleCityPopUp = true;
					ShowChallengeContenderMessage();
					break;
				}
			} 		
			
			if (!showRuleCityPopUp)
			{
				// Has Achieve Challenge
				if (LevelLoader.Instance.MatchInitInfo.ChallengeData == null)
				{
					EndMatch();
				}
				else
				{
					if (MatchGameManager.Instance.StartManager.ChallengeStartEndPopUp != null)
					{						
						ShowChallengeInitiatorMessage();
					}
				}
			}
		}			
	}
	
	/// <summary>
	/// Clears the screen and hands control to the challenge start/end popup, whose action button
	/// leads to EndMatch.
	/// </summary>
	private void ShowChallengeInitiatorMessage()
	{	
		continueBtn.gameObject.SetActive(false);
		
		if (popup != null)
		{
			Destroy(popup.gameObject);	
		}
		innerPanel.Dismiss();
		resultsPanel.Dismiss();
		levelUpPanel.Dismiss();
		
		MatchGameManager.Instance.StartManager.ChallengeStartEndPopUp.SetData(false);
		MatchGameManager.Instance.StartManager.ChallengeStartEndPopUp.BringIn();
		MatchGameManager.Instance.StartManager.ChallengeStartEndPopUp.onActionButtonPressed = EndMatch;
	}
	
	/// <summary>
	/// Progress now comes from the popup's action, CheckMoreSpecialRewards, so the continue button
	/// is hidden.
	/// </summary>
	private void ExitLevelUp()
	{		
		GlobalParams.Instance.TutorialLevelUp = true;
		popup = Instantiate(rewardsPopUp) as RewardsPopup;
		popup.OnPopupAction = CheckMoreSpecialRewards;
		popup.OnLevelUpCall();
		
		continueBtn.OnPressDelegate = null;						
		continueBtn.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Makes the same reward decision as ExitRewards once the level-up popup is done. The popup
	/// still exists here, so ShowSpecialRewards reuses it.
	/// </summary>
	void CheckMoreSpecialRewards()
	{
		bool showRuleCityPopUp = false;
		Debug.Log ("_________________ devlog  match end" +matchResultsService.Info.currencyRewards.Count);
		foreach(CurrencyReward reward in matchResultsService.Info.currencyRewards)
		{
			if (reward.type == CurrencyRewardType.RuleTheCity && CurrencyInfo.GetCurrencyByType(CurrencyType.GoldCoins, reward.rewards) > 0 )				
			{
				showRuleCityPopUp = true;
				ShowSpecialRewards(reward);
				break;
			}
			else if (reward.type == CurrencyRewardType.ChallengeLost || reward.type == CurrencyRewardType.ChallengeWon)
			{
				showRuleCityPopUp = true;
				ShowChallengeContenderMessage();
				break;
			}
		} 
	
		if (!showRuleCityPopUp)
		{
			// Has Achieve Challenge
			if (LevelLoader.Instance.MatchInitInfo.ChallengeData == null)
			{
				EndMatch();
			}
			else
			{
				if (MatchGameManager.Instance.StartManager.ChallengeStartEndPopUp != null)
				{					
					ShowChallengeInitiatorMessage();
				}
			}
		}	
	}
	
	/// <summary>
	/// Reuses the popup left by the level-up step when there is one. The action is set to EndMatch
	/// before the popup is initialised.
	/// </summary>
	private void ShowSpecialRewards(CurrencyReward currentReward)
	{
		if (popup == null)
		{
			popup = Instantiate(rewardsPopUp) as RewardsPopup;	
		}
		
		Debug.Log ("____________devlog____________"+CurrencyInfo.GetCurrencyByType(CurrencyType.SilverCoins, currentReward.rewards) +" :"+CurrencyInfo.GetCurrencyByType(CurrencyType.GoldCoins, currentReward.rewards));
		
		popup.OnPopupAction = EndMatch;		
		if (CurrencyInfo.GetCurrencyByType(CurrencyType.GoldCoins, currentReward.rewards) > 0)
		{
			Debug.Log ("devlog GoldCoins"+CurrencyInfo.GetCurrencyByType(CurrencyType.GoldCoins, currentReward.rewards).ToString());

			popup.OnRuleTheCityCall_1dao(LevelLoader.Instance.MatchInitInfo.Gang, CurrencyInfo.GetCurrencyByType(CurrencyType.GoldCoins, currentReward.rewards),CurrencyType.GoldCoins);
		}
		else
		{
			Debug.Log ("devlog SilverCoins"+CurrencyInfo.GetCurrencyByType(CurrencyType.SilverCoins, currentReward.rewards).ToString());

			popup.OnRuleTheCityCall_1dao(LevelLoader.Instance.MatchInitInfo.Gang, CurrencyInfo.GetCurrencyByType(CurrencyType.SilverCoins, currentReward.rewards),CurrencyType.SilverCoins);
		}
	}
	
	/// <summary>
	/// Needs at least one entry in previousChallengeRewards.challengeRewards, and shows only the
	/// first.
	/// </summary>
	private void ShowChallengeContenderMessage()
	{
		if (popup != null)
		{
			Destroy(popup.gameObject);	
		}
		innerPanel.Dismiss();
		resultsPanel.Dismiss();
		levelUpPanel.Dismiss();
		
		UIChallengeResults popupChallengeResults = Instantiate(challengeResults) as UIChallengeResults;
		popupChallengeResults.onPopupAction = EndMatch;
		popupChallengeResults.OnInitialize(matchResultsService.Info.challengeResults.previousChallengeRewards.challengeRewards[0]);
	}
	
	/// <summary>
	/// Because &amp;&amp; binds tighter than ||, the rate prompt is considered in two cases. One is
	/// Rule the City with the player's gang Piranhas and the result gang Fatales. The other is a
	/// PlayChallenge with challenge results that the player won. The prompt appears only while no
	/// RateThisGame preference key exists, and both of its buttons load the next level.
	/// </summary>
	private void EndMatch()
	{
		if (popup != null)
		{
			Destroy(popup.gameObject);	
		}		
		innerPanel.Dismiss();
		resultsPanel.Dismiss();
		levelUpPanel.Dismiss();
				
		if (LevelLoader.Instance.MatchInitInfo.Type == MatchTypesEnum.RuleTheCity && 
			LevelLoader.Instance.MatchInitInfo.Gang == GangName.Piranhas &&
		    matchResultsService.Info.gang == GangName.Fatales 
		|| 
			LevelLoader.Instance.MatchInitInfo.Type == MatchTypesEnum.PlayChallenge && 
			matchResultsService.Info.challengeResults != null && WonChallenge())
		{
			if (!PlayerPrefs.HasKey("RateThisGame"))
			{
				LocalStorage.RateThisGameMessage = true;
				AlertMessage.Instance.Show(AlertMessage.Instance.rateThisGamePopup);
				AlertMessage.Instance.rateThisGamePopup.buttonAccept.TempPressDelegate = delegate {
					string url = Helpers.GetRateAppUrl();
					
					// The store page opens only when Helpers returns a non-empty address.
					if(url != string.Empty)
					{
						Application.OpenURL(url);
					}
	
					MatchGameManager.Instance.LoadNextLevel();
				};
				
				AlertMessage.Instance.rateThisGamePopup.buttonClose.TempPressDelegate = delegate {
					MatchGameManager.Instance.LoadNextLevel();
				};
				
			}
			else
			{
				MatchGameManager.Instance.LoadNextLevel();
			}
			
		}
		else
		{
			MatchGameManager.Instance.LoadNextLevel();
		}
	}
	
	/// <summary>
	/// True when the user is home and Home won, or away and Away won. An away user with a Home
	/// winner gets false. EndMatch checks challengeResults for null before calling this.
	/// </summary>
	private bool WonChallenge()
	{
		if ((GlobalParams.Instance.UserID == matchResultsService.Info.challengeResults.homeUserID && matchResultsService.Info.challengeResults.winner == ChallengeResults.Winner.Home)
		||
		(GlobalParams.Instance.UserID == matchResultsService.Info.challengeResults.awayUserID && matchResultsService.Info.challengeResults.winner == ChallengeResults.Winner.Away))
		{
			return true;	
		}
		
		return false;	
	}
	
	#endregion
}
