/*
 * Drives the in-match HUD: scores, team names, the timer, the selected power-up button, and
 * banners naming each power-up as it is used. Banners are queued per side, and one is shown at a
 * time for displayTimerForSMLabel seconds. A delayed Hide call dismisses the banner, and a
 * transition delegate then shows the next queued one. Update polls MatchGameManager every frame,
 * refreshing the HUD and clearing the banners outside normal play. It also opens the pause options
 * on Escape or Menu, or when the application is paused.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using MelviNia.GameSimulation;

public class InGamePanel : MonoBehaviour
{
	[SerializeField()]
	private Transform scoreBoard;
	public GetMoreCoins getMoreCoins;
	public InGameDescriptionTexts inGameDescriptionLabels;
	public string skipCelebrationKey;
	
	public SysFontText NameTeamA;
	public SpriteText teamAGoals;
	public SysFontText NameTeamB;
	public SpriteText teamBGoals;
	public SpriteText time;
	public SimpleSprite powerUpIcon;
	public SimpleSprite goldenGoalIcon;
	public SpriteText goldCoinsText;	
	public SpriteText silverCoinsText;
	public HudPowerUpButton skillButton;
	public HudGoldenGoalButton goldenGoalButton;
	
	public UIPanel skillDisplayPanel;
	public SpriteText skillDisplayLabel;
	private SimpleSprite currentSkillDisplayIcon;
	public Texture2D boostTransparentTexture;
	public List<SimpleSprite> boostIconsSpriteHolders;
	
	public List<HudDisplayPowerUpIcons> skillDisplayIcons;
	public UIPanel opponentSkillDisplayPanel;
	public SpriteText opponentSkillDisplayLabel;
	private SimpleSprite currentOpponentSkillDisplayIcon;
	public List<HudDisplayPowerUpIcons> opponentSkillDisplayIcons;
	public float displayTimerForSMLabel = 2.0f;
	private Queue<PowerUpDisplayQueue> specialMoveLabels = new Queue<PowerUpDisplayQueue>();
	private Queue<PowerUpDisplayQueue> opponentSpecialMoveLabels = new Queue<PowerUpDisplayQueue>();
	
	public TalvaniaSpriteText SkipLabel;
	public UISSSButton pauseBtn;
	public GamePlayOptions gamePlayOptions;
	
	public Color currentColor;
	
	/// <summary>
	/// True only once a power-up is chosen and its post-selection warm-up has ended;
	/// ManagePowerUpIcon uses it to enable the skill button.
	/// </summary>
	public bool HasSelectedPowerUp
	{
		get
		{
			return MatchGameManager.Instance.PlayerUnityTeam.SimTeam.SelectedPowerUp != null 
				&& !MatchGameManager.Instance.PlayerUnityTeam.SimTeam.IsInWarmUpAfterPowerUpSelection;
		}
	}
	
	void Start ()
	{
		// Tutorial matches hide and disable the pause button, so only non-tutorial matches wire it
		// to ShowOptions.
		if (LevelLoader.Instance.MatchInitInfo.TutorialPrefabName != null
			&& LevelLoader.Instance.MatchInitInfo.TutorialPrefabName != string.Empty)
		{
			pauseBtn.Hide(true);
			pauseBtn.controlIsEnabled = false;
		}
		else
		{
			pauseBtn.OnPressDelegate = ShowOptions;
		}

		// Banner icons are hidden by scaling them to zero; see SetIconAsVisible.
		foreach (HudDisplayPowerUpIcons item in skillDisplayIcons)
		{
			SetIconAsVisible(item.iconElement, false);
		}
		
		foreach (HudDisplayPowerUpIcons item in opponentSkillDisplayIcons)
		{
			SetIconAsVisible(item.iconElement, false);
		}
		
		skillDisplayPanel.Dismiss();
		powerUpIcon.enabled = false;
		opponentSkillDisplayPanel.Dismiss();
		SkipLabel.RefreshLocalizatedText(skipCelebrationKey);

		foreach (SimpleSprite sprite in boostIconsSpriteHolders)
		{
			sprite.SetTexture(boostTransparentTexture);
		}
		
		// The skill button stays disabled until ManagePowerUpIcon sees a selected power-up.
		skillButton.ControlIsEnabled = false;
	}

	void OnApplicationPause(bool paused)
	{
		// Pausing the app opens options only during gameplay and after the in-game tutorial is
		// completed.
		if (!MatchGameManager.Instance.IsInGamePlay || !LocalStorage.IsTutorialCompleted(SequencialTutorialIds.InGame))
		{
			return;
		}

		if (paused)
		{
			ShowOptions();
		}
	}
	
	private void ShowOptions()
	{
		// The Nd91 platform also gets a GamePause notification before the options panel appears.
		if (Helpers.GetPlatform() == IAPPlatformID.Nd91)
		{
			Nd91PlatformManager.GamePause();
		}
		
		gamePlayOptions.Show();
	}


	public void AddPowerUpToDisplay(string _name, PowerUpType _skillType, 
		TeamSides _side)
	{
		if (_side == TeamSides.PlayerTeam)
		{
			// Only the first icon whose type matches is queued. If no icon matches, the name is
			// not queued.
			foreach (HudDisplayPowerUpIcons item in skillDisplayIcons)
			{
				if (item.type == _skillType)
				{
					specialMoveLabels.Enqueue(
						new PowerUpDisplayQueue(_name, item.iconElement));
					break;
				}
			}
			ShowPowerUpDisplay();
		}
		else
		{
			foreach (HudDisplayPowerUpIcons item in opponentSkillDisplayIcons)
			{
				if (item.type == _skillType)
				{
					opponentSpecialMoveLabels.Enqueue(
						new PowerUpDisplayQueue(_name, item.iconElement));
					break;
				}
			}
			ShowOpponentPowerUpDisplay();
		}
	}
	
	private void ShowPowerUpDisplay()
	{
		// A pending HidePowerUpDisplay call means a banner is already on screen, so the new entry
		// waits in the queue. DismissQueuedPanel picks it up after the current banner's dismiss
		// transition.
		if (!IsInvoking(Helpers.NameOf(HidePowerUpDisplay)))
		{
			PowerUpDisplayQueue label = specialMoveLabels.Dequeue();
			skillDisplayLabel.Text = Language.Get(label.name).ToUpper();
		
			// The hide is scheduled through Invoke so that IsInvoking can serve as the "banner
			// showing" flag.
			Invoke(Helpers.NameOf(HidePowerUpDisplay), displayTimerForSMLabel);
		
			skillDisplayPanel.BringIn();
			currentSkillDisplayIcon = label.iconElement;
			SetIconAsVisible(currentSkillDisplayIcon, true);
		}
	}
	
	private void ShowOpponentPowerUpDisplay()
	{
		if (!IsInvoking(Helpers.NameOf(HideOpponentPowerUpDisplay)))
		{
			PowerUpDisplayQueue label = opponentSpecialMoveLabels.Dequeue();
			opponentSkillDisplayLabel.Text = Language.Get(label.name).ToUpper();
			Invoke(Helpers.NameOf(HideOpponentPowerUpDisplay), 
				displayTimerForSMLabel);
			
			opponentSkillDisplayPanel.BringIn();
			currentOpponentSkillDisplayIcon = label.iconElement;
			SetIconAsVisible(currentOpponentSkillDisplayIcon, true);
		}
	}
	
	private void HidePowerUpDisplay()
	{
		SetIconAsVisible(currentSkillDisplayIcon, false);
		// The delegate runs when the dismiss transition ends, which chains the next queued banner
		// after the panel has left.
		skillDisplayPanel.AddTempTransitionDelegate(DismissQueuedPanel);
		skillDisplayPanel.Dismiss();
	}
	
	private void HideOpponentPowerUpDisplay()
	{
		SetIconAsVisible(currentOpponentSkillDisplayIcon, false);
		opponentSkillDisplayPanel.AddTempTransitionDelegate(DismissOpponentQueuedPanel);
		opponentSkillDisplayPanel.Dismiss();
	}
	
	private void DismissQueuedPanel(UIPanelBase panel, EZTransition transition)
	{
		if (specialMoveLabels.Count > 0) 
		{
			ShowPowerUpDisplay();
		}
	}
	
	private void DismissOpponentQueuedPanel(UIPanelBase panel, EZTransition transition)
	{
		if (opponentSpecialMoveLabels.Count > 0) 
		{
			ShowOpponentPowerUpDisplay();
		}
	}
	
	/// <summary>
	/// Sets the scores and names once, skipping any label that is not assigned; Update only
	/// refreshes the scores and the timer after this.
	/// </summary>
	public void AssignData()
	{
		if (teamAGoals != null)
		{
			teamAGoals.Text = 
				MatchGameManager.Instance.MatchSim.PlayerSimTeam.Score.ToString();
		}
		
		if (teamBGoals != null)
		{
			teamBGoals.Text = 
				MatchGameManager.Instance.MatchSim.RivalSimTeam.Score.ToString();
		}
		
		if (NameTeamA != null)
		{
			NameTeamA.Text = GetTeamName();
		}
		
		if (NameTeamB != null)
		{
			NameTeamB.Text = 
				MatchGameManager.Instance.MatchSim.RivalSimTeam.Name.ToUpper();
		}
	}
	
	private string GetTeamName()
	{
		// Chinese builds show GlobalParams.TeamName as stored, while other builds upper-case the
		// simulated team's name.
		if (GlobalParams.Instance.IsBuildForChinese)
		{
			return GlobalParams.Instance.TeamName;
		}
		
		return MatchGameManager.Instance.MatchSim.PlayerSimTeam.Name.ToUpper();
	}
	
	private void Update()
	{
		// Uses Unity's object truth test, so the HUD does nothing while no manager instance
		// exists.
		if (!MatchGameManager.Instance)
		{
			return;
		}
		
		SetVisibilityToSkillIconsByGameState();
		
		// The timer uses the red/black colours only while simulating; in any other state SetTime
		// shows it in white.
		if (MatchGameManager.Instance.GameState == GameManagerStates.Simulating)
		{
			SetTextsOnHUD();
		}
		else
		{
			SetTime();
		}
		
		ManagePowerUpIcon();
        
		if (MatchGameManager.Instance.MatchSim.MatchType == MatchTypesEnum.TutorialMatch)
		{
			// Tutorial matches collapse the scoreboard by scaling it to zero, and this is done
			// again every frame.
			scoreBoard.localScale = Vector3.zero;
		}
		
		ShowOptionsOnAndroidKeysPressed();
	}

	private void SetTime()
	{
		time.Text = Helpers.FormatTime(MatchGameManager.Instance.MatchSim.TimeLeft);
		// Keeps the current alpha and changes only the RGB, so a running fade is not disturbed.
		Color newTimeColor = new Color(1, 1, 1, time.Color.a);
		
		if (time.Color != newTimeColor)
		{
			time.SetColor(newTimeColor);
		}
	}
	
	private void SetTextsOnHUD()
	{
	 	if (teamAGoals != null)
		{
			// Text is assigned only when it differs, which avoids rewriting the label every frame.
			if (teamAGoals.Text != 
				MatchGameManager.Instance.MatchSim.PlayerSimTeam.Score.ToString())
			{
				teamAGoals.Text = 
					MatchGameManager.Instance.MatchSim.PlayerSimTeam.Score.ToString();
			}
		}
		
	 	if (teamBGoals != null)
		{
			if (teamBGoals.Text != 
				MatchGameManager.Instance.MatchSim.RivalSimTeam.Score.ToString())
			{
				teamBGoals.Text = 
					MatchGameManager.Instance.MatchSim.RivalSimTeam.Score.ToString();
			}
		}
		
		// The clock advances on screen only during the InGame phase of an active match.
		if (MatchGameManager.Instance.InMatchState
			&& MatchGameManager.Instance.MatchSim.GameState == BasicStates.InGame)
		{
			string timeLeftString =
				Helpers.FormatTime(MatchGameManager.Instance.MatchSim.TimeLeft);
			
			if (time.Text != timeLeftString)
			{
				time.Text = timeLeftString;	
			}	
			
			// The timer turns red, with alpha kept, when TimeLeft is below 5000; otherwise it is
			// black.
			if (MatchGameManager.Instance.MatchSim.TimeLeft < 5000)
			{
				Color newTimeColor = new Color(1, 0, 0, time.Color.a);
				if (time.Color != newTimeColor)
				{
					time.SetColor(newTimeColor);
				}
			}
			else
			{
				if (time.Color != Color.black)
				{
					time.SetColor(Color.black);
				}
			}
		}
	}
	
	private void ManagePowerUpIcon()
	{
		if (HasSelectedPowerUp)
		{
			// Enables the button once per selection; later frames skip this because
			// ControlIsEnabled is already true.
			if (!skillButton.ControlIsEnabled)
			{
				EnablePowerUpButton(MatchGameManager.Instance.PlayerUnityTeam.SimTeam.SelectedPowerUp);
			}
		}
		else
		{
			// Disables the icon and button once the selection is gone or in warm-up; the
			// powerUpIcon check stops this from repeating each frame.
			if (powerUpIcon.enabled)
			{
				powerUpIcon.enabled = false;
				skillButton.ControlIsEnabled = false;
			}
		}
	}
	
	private void SetVisibilityToSkillIconsByGameState()
	{
		// Outside the Match sub-state of live play, any visible banner icons are hidden and both
		// queues are emptied, so banners left over from before are not shown later.
		if (MatchGameManager.Instance.GameSim.GameState == BasicStates.InGame
			&& MatchGameManager.Instance.MatchSim.InGameState != InGameStates.Match)
		{
			if (currentSkillDisplayIcon != null)
			{
				SetIconAsVisible(currentSkillDisplayIcon, false);
			}
			
			if (currentOpponentSkillDisplayIcon != null)
			{
				SetIconAsVisible(currentOpponentSkillDisplayIcon, false);
			}
				
			if (specialMoveLabels.Count > 0)
			{
				specialMoveLabels.Clear();
			}
				
			if (opponentSpecialMoveLabels.Count > 0)
			{
				opponentSpecialMoveLabels.Clear();
			}
		}
	}
	
	private void ShowOptionsOnAndroidKeysPressed()
	{
		// Skipped entirely on the Nd91 IAP platform.
		if (IAPManager.Instance.IAPPlatform.ID == IAPPlatformID.Nd91)
		{
			return;
		}
		
		if (!MatchGameManager.Instance.IsInGamePlay)
		{
			return;
		}
		
		// While the pause menu is open, Escape and Menu close it with a button sound. Escape is
		// ignored in PlayChallenge matches.
		if (gamePlayOptions.IsPauseActive)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (LevelLoader.Instance.MatchInitInfo.Type == MatchTypesEnum.PlayChallenge)
				{
					// IN MATCH CHALLENGE WILL GIVE UP				
					return;
				}
				
				Helpers.PlayCommonButtonSound();
				gamePlayOptions.IsPauseActive = false;
			}
			else if (Input.GetKeyDown(KeyCode.Menu))
			{
				Helpers.PlayCommonButtonSound();
				gamePlayOptions.IsPauseActive = false;				
			}
		}
		else if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
		{
			// When the pause menu is closed, the key is ignored while an alert is visible, during
			// a tutorial, or while an enabled Loader exists.
			if (AlertMessage.Instance != null && AlertMessage.Instance.IsVisible)
			{
				return;
			}
			
			if (LevelLoader.Instance.MatchInitInfo.TutorialPrefabName != null
				&& LevelLoader.Instance.MatchInitInfo.TutorialPrefabName != string.Empty)
			{
				return;
			}

			var loader = FindObjectOfType(typeof(Loader)) as Loader;			
			if (loader == null || !loader.enabled)
			{
				// An open pop-up is closed first; the options open only if Helpers.ClosePopUp
				// reports that nothing was closed.
				if (!Helpers.ClosePopUp())
				{		
					Helpers.PlayCommonButtonSound();
					ShowOptions();
				}
			}
		}
	}
	
	private void EnablePowerUpButton(PowerUp selected)
	{
		skillButton.ControlIsEnabled = true;
		// The icon texture comes from the UnityPowerUp that the manager returns for the selected
		// power-up's type.
		UnityPowerUp powerUp = MatchGameManager.Instance.GetPowerUp(selected.Type);		
		powerUpIcon.enabled = true;
		powerUpIcon.SetTexture(powerUp.skillIcon);
	}
	
    public void UpdateCoins()
    {        
		goldCoinsText.Text = GlobalParams.Instance.GoldCoins.ToString();
		silverCoinsText.Text = GlobalParams.Instance.SilverCoins.ToString();
    }

	/// <summary>
	/// Visibility is controlled by scale (one or zero) instead of enabling or disabling the sprite.
	/// </summary>
	private void SetIconAsVisible(SimpleSprite sprite, bool visible)
	{
		if (visible)
		{
			sprite.transform.localScale = Vector3.one;
		}
		else
		{
			sprite.transform.localScale = Vector3.zero;
		}
	}
}
