/*
 * Fills a weekly tournament summary with win, loss and tie counts, a progress bar for each, the
 * player's name and badge, and a reward line. The button destroys the whole object.
 */
using UnityEngine;

public class UIWeeklyChallengeResults : MonoBehaviour
{
        public string winCoinsLabelKey;
        public string almostCoinsKey;
	public UISSSButton actionButton;
	public SpriteText title;
	public SpriteText status;
	public TalvaniaSpriteText recieveText;
	public SpriteText rewardText;
	public SpriteText playerName;
	public SimpleSprite playerImage;
	public SimpleSprite playerBadge;
	public SpriteText winScore;
	public SpriteText loseScore;
	public SpriteText tieScore;
	public UIProgressBar winBar;
	public UIProgressBar loseBar;
	public UIProgressBar tieBar;
	public SimpleSprite coinIcon;
	public SimpleSprite shineBg1;
	public SimpleSprite shineBg2;
	public Color colorWin;
	public Color colorLose;
	public Color colorTie;
	

	private void OnActionButtonPressed()
	{
		Destroy(this.gameObject);
	}

	public void OnInitialize(TournamentReward tournamentInfo)
	{
		actionButton.OnPressDelegate = OnActionButtonPressed;
		playerName.Text = SocialNetworkManager.Instance.Facebook.UserData.name;
		
		winScore.Text = tournamentInfo.wonChallenges.ToString();
		// Losses are derived from the other counts as played minus (won plus tied). For example,
		// 10 played, 4 won and 2 tied give 4 losses.
		loseScore.Text = ((tournamentInfo.playedChallenges) - (tournamentInfo.wonChallenges + tournamentInfo.tiedChallenges)) + "";
		tieScore.Text = tournamentInfo.tiedChallenges.ToString();
		
		// The concatenation puts each Color's ToString text in front of the bar label's existing
		// text.
		winBar.spriteText.Text = colorWin + winBar.spriteText.Text;
		loseBar.spriteText.Text = colorLose + loseBar.spriteText.Text;
		tieBar.spriteText.Text = colorTie + tieBar.spriteText.Text;
		
		
		playerBadge.SetTexture(GlobalParams.Instance.GetCurrentBadge());
		playerBadge.UpdateUVs();
		// Each bar shows a fraction of games played; for example, 4 won out of 10 gives 0.4. With
		// playedChallenges at 0, the float division yields NaN or infinity instead of throwing.
		winBar.Value = (float)tournamentInfo.wonChallenges/(float)tournamentInfo.playedChallenges;
		loseBar.Value = (float)(tournamentInfo.playedChallenges - (tournamentInfo.wonChallenges + tournamentInfo.tiedChallenges))/(float)tournamentInfo.playedChallenges;
		tieBar.Value = (float)tournamentInfo.tiedChallenges/(float)tournamentInfo.playedChallenges;
		
		// With no wins the almostCoinsKey text is shown, the reward text is emptied, and the coin
		// icon and both shines are hidden.
		if(tournamentInfo.wonChallenges > 0 )
		{
			recieveText.RefreshLocalizatedText( winCoinsLabelKey );
			rewardText.Text = tournamentInfo.reward.amount.ToString();
		}else
		{
			recieveText.RefreshLocalizatedText( almostCoinsKey );
			rewardText.Text = string.Empty;
			coinIcon.Hide(true);
			shineBg1.Hide(true);
			shineBg2.Hide(true);
		}
	}
	
	public void SetPlayerImage(Texture2D tex)
	{
		if(playerImage != null)
		playerImage.SetTexture(tex);
	}
}
