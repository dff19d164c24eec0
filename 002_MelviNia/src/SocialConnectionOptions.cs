/*
 * Options panel for the Facebook connection. Initialize checks the session. If it is valid, the
 * button logs out and reloads the main menu, and the player panel shows the names and images.
 * Otherwise the button starts a connection attempt and the player panel is dismissed. A successful
 * connection detaches its handlers and runs Initialize again to switch to the logged-in layout.
 */
using UnityEngine;
using System;

public class SocialConnectionOptions : GameOptionsBase
{
	//Graphical components
	public SpriteText		playerName;
	public SpriteText		teamName;
	public SimpleSprite		playerImg;
	public SimpleSprite		teamBadge;
	public SimpleSprite gameCenterActiveIcon;
	public SimpleSprite gameCenterDisableIcon;
	public SimpleSprite gameCenterActiveLabelBg;
	public SimpleSprite gameCenterLine;
	public string logoutFromFbLabelKey;
	public string logInToFbLabelKey;
	public SpriteText	logoutFromFbLabel;
	public SpriteText gameCenterLabel;
	public SpriteText gameCenterDisableLabel;
	public UIPanel			playerDataPanel;
	
	public UISSSButton		logoutFbButton;
	public UISSSButton gameCenterButton;
	public string gameCenterLabelKey;
	public string gameCenterDisableLabelKey;
	private ConnectToFacebookHelper connection;
	
	public override void Initialize ()
	{
		if(SocialNetworkManager.Instance.Facebook.IsSessionValid == true)
		{
			logoutFbButton.OnPressDelegate = () => {
				// After logging out, the main menu is reloaded with no section selected.
				SocialNetworkManager.Instance.Facebook.Logout();
				LevelLoader.Instance.LoadMainMenuLevel(new MenuInitializationInfo(MainMenuSections.None));
			};
			
			logoutFromFbLabel.Text	= Language.Get(logoutFromFbLabelKey);		
			playerDataPanel.BringIn();			
			
			playerName.Text						= SocialNetworkManager.Instance.Facebook.UserData.name.ToUpper();
			teamName.Text						= GlobalParams.Instance.TeamName.ToUpper();		
			playerImg.SetTexture(GlobalParams.Instance.UserImage);					
			teamBadge.SetTexture(GlobalParams.Instance.GetCurrentBadge());
		}
		else 		
		{			
			logoutFbButton.OnPressDelegate = () => {
				// A new helper is created on each press; its handlers are detached in both the
				// success and the failure callbacks.
				connection = new ConnectToFacebookHelper();
				connection.SucceededEvent += OnConnectionToFacebookSucceeded;
				connection.FailedEvent += OnConnectionToFacebookFailed;
				connection.Connect(this);
			};
			
			logoutFromFbLabel.Text	= Language.Get(logInToFbLabelKey);		
			playerDataPanel.Dismiss();			
		}
		// This runs after either branch, so the Game Center icons, line and labels are always
		// hidden by zero size and empty text.
		gameCenterActiveIcon.SetSize(0f, 0f);
		gameCenterActiveLabelBg.SetSize(0f, 0f);
		gameCenterLine.SetSize(0f, 0f);
		gameCenterLabel.Text = string.Empty;
		gameCenterDisableIcon.SetSize(0f, 0f);
		gameCenterDisableLabel.Text = string.Empty;
	}
	
	private void OnConnectionToFacebookSucceeded(){				
		connection.SucceededEvent -= OnConnectionToFacebookSucceeded;
		connection.FailedEvent -= OnConnectionToFacebookFailed;
		Initialize();
	}
	
	private void OnConnectionToFacebookFailed(string error){		
		connection.SucceededEvent -= OnConnectionToFacebookSucceeded;
		connection.FailedEvent -= OnConnectionToFacebookFailed;
	}
	
	private void OnGameCenterButtonPressed()
	{
		AchievementManager.Instance.Platform.ShowAchievementListUI();
		
	}
}
