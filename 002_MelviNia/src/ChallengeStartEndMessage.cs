/*
 * Fills and shows a popup for the start or end of a challenge. SetData sets both badges and team
 * names, then picks the text key, the badge row position and the scores. BringIn and Dismiss keep
 * IsActive in step with the panel. The action button dismisses the popup before it invokes
 * onActionButtonPressed.
 */
using System;
using UnityEngine;

public class ChallengeStartEndMessage : MonoBehaviour
{
        public string fristPlayerEndLabelKey;
        public string challengeStartLabelKey;
	public Action onActionButtonPressed;
	
	public UIPanel panel;
	public GameObject badgeParentObj;
	public UISSSButton actionButton;
	public SpriteText titleText;
	public TalvaniaSpriteText contentText;
	public SimpleSprite playerBadge;
	public SimpleSprite oppponentBadge;
	public SpriteText playerTeamName;
	public SpriteText oppponentTeamName;
	public SimpleSprite playerScoreBg;
	public SimpleSprite oppponentScoreBg;

	public SpriteText playerScore;
	public SpriteText oppponentScore;

	public float startBadgeObjXPos = 65;
	public float endBadgeObjXPos = 25;

	
	public bool IsActive{ get; private set;}
	
	public void BringIn()
	{
		IsActive = true;
		panel.BringIn();
	}
	
	public void Dismiss()
	{
		IsActive = false;
		panel.Dismiss();
	}
	
	public void SetData(bool isStartMessage)
	{
		actionButton.OnPressDelegate = OnActionBtnPressed;
		playerBadge.SetTexture(LevelLoader.Instance.MatchInitInfo.TeamLogo);
		playerBadge.UpdateUVs();
		
		oppponentBadge.SetTexture(LevelLoader.Instance.MatchInitInfo.OpponentLogo);
		oppponentBadge.UpdateUVs();
		
		playerTeamName.Text = GlobalParams.Instance.TeamName;
		oppponentTeamName.Text = LevelLoader.Instance.MatchInitInfo.OpponentTeamName;
		
		// localPosition returns a struct copy, so changes to x reach the transform only through
		// the reassignments below.
		var badgeObjPos = badgeParentObj.transform.localPosition;
		// There are three layouts. The start of a first match hides both scores and moves the
		// badges to startBadgeObjXPos. The start of a later match shows the challenge's running
		// scores at endBadgeObjXPos. The end message shows the current match simulation's scores
		// at endBadgeObjXPos.
		if(isStartMessage)
		{
			contentText.RefreshLocalizatedText(challengeStartLabelKey);
			if(LevelLoader.Instance.MatchInitInfo.ChallengeData.isFirstMatch)
			{
				badgeObjPos.x = startBadgeObjXPos;
				badgeParentObj.transform.localPosition = badgeObjPos;
				playerScore.Text = string.Empty;
				oppponentScore.Text = string.Empty;
				
				playerScoreBg.Hide(true);
				oppponentScoreBg.Hide(true);
			}
			else
			{
				badgeObjPos.x = endBadgeObjXPos;
				badgeParentObj.transform.localPosition = badgeObjPos;
				playerScore.Text = LevelLoader.Instance.MatchInitInfo.ChallengeData.myCurrentScore.ToString();
				oppponentScore.Text = LevelLoader.Instance.MatchInitInfo.ChallengeData.opponentCurrentScore.ToString();
				
				playerScoreBg.Hide(false);
				oppponentScoreBg.Hide(false);
			}
		}
		else
		{
			contentText.RefreshLocalizatedText(fristPlayerEndLabelKey);
			badgeObjPos.x = endBadgeObjXPos;
			badgeParentObj.transform.localPosition = badgeObjPos;

			playerScore.Text = MatchGameManager.Instance.MatchSim.PlayerSimTeam.Score.ToString();
			oppponentScore.Text = MatchGameManager.Instance.MatchSim.RivalSimTeam.Score.ToString();

			playerScoreBg.Hide(false);
			oppponentScoreBg.Hide(false);
		}
		// This runs after the key refresh and swaps the <FriendName> token in the localized text
		// for the opponent's name. Text without the token is left unchanged.
		contentText.Text = contentText.Text.Replace("<FriendName>", LevelLoader.Instance.MatchInitInfo.OpponentName);
	}
	
	private void OnActionBtnPressed()
	{
		// The popup is dismissed first, so IsActive is already false when the callback runs.
		Dismiss();
			
		if(onActionButtonPressed != null)
		{
			onActionButtonPressed();
		}
	}
}
