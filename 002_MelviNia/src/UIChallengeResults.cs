/*
 * Shows a challenge result popup. OnInitialize fills in names and scores, applies the win, loss or
 * tie visuals and the currency reward, and brings the panel in. It then asks Facebook for the
 * opponent's name and starts the thumbnail downloads as coroutines. The opponent's name starts
 * empty; OnFacebookNameReceived fills it in and starts the opponent's picture download. The button
 * clears its own delegate, runs onPopupAction and dismisses the panel.
 */
using System;
using UnityEngine;
using System.Collections;

public class UIChallengeResults : MonoBehaviour {

        public string lostKey;
        public string winKey;
        public string tieKey;
	public UIPanel panel;
	public UISSSButton button;
	public TalvaniaSpriteText title;
	public TalvaniaSpriteText status;
	public TalvaniaSpriteText recieveText;
	public TalvaniaSpriteText totalScoreText;
	public SpriteText rewardGoldCoinsText;
	public SpriteText rewardSilverCoinsText;
	public SpriteText userScore;
	public SpriteText opponentScore;
	public SpriteText userName;
	public SpriteText opponentName;
	public SpriteText buttonLabel;
	public SimpleSprite loseUserIndicator;
	public SimpleSprite winUserIndicator;
    public SimpleSprite loseOpponentIndicator;
    public SimpleSprite winOpponentIndicator;
    public SimpleSprite userTiedBackground;
    public SimpleSprite userWinBackground;
    public SimpleSprite userLoseBackground;
    public SimpleSprite backgroundStatusIndicator;
	public SimpleSprite coinIcon;
	public SimpleSprite shineB1;
	public SimpleSprite shineB2;
	public SimpleSprite opponentThumbnail;
	public SimpleSprite userThumbnail;
	public Texture2D winCoinTexture;
	public Texture2D loseCoinTexture;
	public Color labelColorLose;
	public Color labelColorWin;
	public Color shineColorWin;
	public Color titleColorLose;
	public Color titleColorWin;
	public Color indicatorColorTied;
	public Action onPopupAction;
	
	private RotateShine shine1;
	private RotateShine shine2;
	private SpriteText[] texts;
	private SimpleSprite[] images;
	
	public void OnInitialize(ChallengeClaimedRewards item)
	{
		// SetState uses these shine components, so OnInitialize must run before SetState.
		shine1 = shineB1.GetComponent<RotateShine>();
		shine2 = shineB2.GetComponent<RotateShine>();
		
		userName.Text = SocialNetworkManager.Instance.Facebook.UserData.name;
		userScore.Text = item.myScore.ToString();
		opponentName.Text = string.Empty;
		opponentScore.Text = item.opponentScore.ToString();
		
		// Example: a 3 to 3 score gives hasWin false and hasTied true. SetState applies the loss
		// visuals with the win label color. The block below then shows the tie background and the
		// lose opponent indicator, hides the user lose background and the win opponent indicator,
		// and sets the tie title in labelColorLose.
		SetState(item.myScore > item.opponentScore, item.myScore == item.opponentScore);
		if(item.myScore == item.opponentScore)
		{
			userTiedBackground.Hide(false);
			loseOpponentIndicator.Hide(false);
			userLoseBackground.Hide(true);
			winOpponentIndicator.Hide(true);
			title.RefreshLocalizatedText( tieKey ); 
			title.SetColor(labelColorLose);
		}
		
		CurrencyReward(item.reward);
		
		button.OnPressDelegate = OnActionButtonPressed;
		panel.BringIn();
		
		// The handler replaces any previous one and is set before the request starts, so the reply
		// reaches this popup.
		SocialNetworkManager.Instance.Facebook.onUserNameReceivedEvent = OnFacebookNameReceived;
		StartCoroutine(SocialNetworkManager.Instance.Facebook.ObtainUserNameFromFacebookID(item.opponentid));
		StartCoroutine(DownloadTexture(SocialNetworkManager.Instance.Facebook.UserData.pictureUrl, userThumbnail));
	}
	
	private void OnFacebookNameReceived(string name, string id, string pictureUrl)
	{
		opponentName.Text = Helpers.ConvertToUTF8(name);
		StartCoroutine(DownloadTexture(pictureUrl, opponentThumbnail));
	}
	
	public void SetTextures(string userPictureURL, string opponentPictureURL)
	{
		StartCoroutine(DownloadTexture(opponentPictureURL, opponentThumbnail));
		StartCoroutine(DownloadTexture(userPictureURL, userThumbnail));
	}
		
	private void OnActionButtonPressed()
	{
		button.OnPressDelegate = null;
		if(onPopupAction != null)
		{
			onPopupAction();
		}
		panel.Dismiss();
	}

	private void SetState(bool hasWin, bool hasTied)
	{
		Texture2D currentCoinTex;
		if(hasWin)
		{
			currentCoinTex = winCoinTexture;
		}
		else
		{
			currentCoinTex = loseCoinTexture;
		}
		
		coinIcon.SetTexture(currentCoinTex);
		
		Color currentLabelColor;
		// On a tie the user's score and name keep the win color, while the coin, title, indicator
		// and shine follow the loss colors.
		if(hasWin || hasTied)
		{
			currentLabelColor = labelColorWin;
		}
		else
		{
			currentLabelColor = labelColorLose;
		}
		userScore.SetColor(currentLabelColor);
		userName.SetColor(currentLabelColor);
		
		Color currentIndicatorColor;
		if(hasWin)
		{
			currentIndicatorColor = titleColorWin;
		}
		else
		{
			currentIndicatorColor = titleColorLose;
		}
		backgroundStatusIndicator.SetColor(currentIndicatorColor);
		title.SetColor(currentIndicatorColor);
		if(hasWin)
		title.RefreshLocalizatedText( winKey ); 
		else
		title.RefreshLocalizatedText( lostKey );
		
		// Hide(hasWin) hides the loss items on a win, and Hide(!hasWin) below hides the win items
		// on a loss.
		rewardSilverCoinsText.Hide(hasWin);
		winOpponentIndicator.Hide(hasWin);
		loseUserIndicator.Hide(hasWin);
		// userTiedBackground ends up hidden for a win and a loss alike; OnInitialize shows it
		// again for a tie.
		userTiedBackground.Hide(hasWin);
		userLoseBackground.Hide(hasWin);
		rewardGoldCoinsText.Hide(!hasWin);
		loseOpponentIndicator.Hide(!hasWin);
		winUserIndicator.Hide(!hasWin);
		userWinBackground.Hide(!hasWin);
		userTiedBackground.Hide(true);
		
		
		Color shineColor;
		if(hasWin)
		{
			shineColor = shineColorWin;
		}
		else
		{
			shineColor = labelColorLose;
		}
		shine1.CurrentColor = shineColor;
		shine2.CurrentColor = shineColor;
	}
	
	public void CurrencyReward(CurrencyInfo _info)
	{
		// Any other currency type leaves both reward texts unchanged.
		if(_info.currencyType == CurrencyType.GoldCoins)
		{
			rewardGoldCoinsText.Text = _info.amount.ToString();
			rewardSilverCoinsText.Text = string.Empty;
		}
		else if(_info.currencyType == CurrencyType.SilverCoins)
		{
			rewardSilverCoinsText.Text = _info.amount.ToString();
			rewardGoldCoinsText.Text = string.Empty;
		}
	}
	
	private IEnumerator DownloadTexture(string url, SimpleSprite thumbnail)
	{
		WWW picture = new WWW(url);
		yield return picture;
		// A failed download leaves the old texture in place, and so does a thumbnail that is null.
		// Unity also reports destroyed objects as null.
		if(picture.error == null && thumbnail != null)
		{
			thumbnail.SetTexture(picture.texture);
			thumbnail.UpdateUVs();
		}
	}
}
