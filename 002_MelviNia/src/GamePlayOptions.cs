/*
 * Runs the in-match pause menu. Setting IsPauseActive mirrors the value into
 * MatchGameManager.IsGamePaused and shows or hides the panel. Show pauses only during match play
 * without the special camera. Continue unpauses, while quit raises HasQuitGame except in challenge
 * matches.
 */
using UnityEngine;
using MelviNia.GameSimulation;


public class GamePlayOptions : MonoBehaviour
{
	public UIPanel panel;
	public UISSSButton continueBtn;
	public UISSSButton quitBtn;
	public SimpleSprite quitBtnIcon;
	
	private bool isPauseActive = false;
    public bool IsPauseActive
    {
        get
        {
            return isPauseActive;
        }
        set
        {
            isPauseActive = value;
			MatchGameManager.Instance.IsGamePaused = isPauseActive;
				
			if (isPauseActive)
			{
				panel.BringIn();
			}    	
			else
			{
				panel.Dismiss();	
			}	
        }
    }


	private void Start()
	{
		panel.Dismiss();

		continueBtn.OnPressDelegate = delegate {
			IsPauseActive = false;
		};
		
		if (LevelLoader.Instance.MatchInitInfo.Type != MatchTypesEnum.PlayChallenge)
		{
			quitBtn.OnPressDelegate = delegate{ MatchGameManager.Instance.HasQuitGame = true; };
		}
		else
		{
			// In challenge matches quit is disabled and dimmed to 0.35 alpha, with the icon also
			// forced to white.
			quitBtn.controlIsEnabled = false;
			Color colorBtn = quitBtn.spriteText.Color;
			colorBtn.a = 0.35f;
			quitBtn.spriteText.SetColor(colorBtn);
			colorBtn.r = 1.0f;
			colorBtn.g = 1.0f;
			colorBtn.b = 1.0f;
			colorBtn.a = 0.35f;
			quitBtnIcon.SetColor(colorBtn);
		}		
	}
	
	public void Show()
	{
		if (MatchGameManager.Instance.InMatchState && !MatchGameManager.Instance.MatchSim.IsGameUsingSpecialCamera)
		{
			IsPauseActive = true;
		}
	}
}
