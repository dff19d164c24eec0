/*
 * Fills a reward popup's status line, reward text, icon and shine color, and wires its button to
 * the OnPopupAction callback. Each public call loads localized texts and then replaces the
 * "@amount" token with the amount.
 */
using UnityEngine;

public class RewardsPopup : MonoBehaviour
{
	public string getStatusLevelUp;

	public string getGoldCoinsAmount;

	public string getGoldSilverAmount;

	public string getGoldcoinsAgainsAmount;

	public string wonLabel;

	public string loseLabel;

	public string coinsLabel;

	public string coinLabel;

	public System.Action OnPopupAction;

	public UISSSButton actionButton;

	public SimpleSprite icon;

	public TalvaniaSpriteText status;

	public TalvaniaSpriteText rewardsText;

	public SimpleSprite shine1;

	public SimpleSprite shine2;

	public Color goldShineColor;

	public Color silverShineColor;

	public Texture2D goldTexture;

	public Texture2D silverTexture;

	public string goldstr;

	public string silverstr;

	private Color currentColor;

	/// <summary>
	/// Setting the color also pushes it to the RotateShine component on both shine sprites, so both
	/// must carry one.
	/// </summary>
	private Color CurrentColor
	{
		get
		{
			return currentColor;
		}
		set
		{
			currentColor = value;
			shine1.GetComponent<RotateShine>().CurrentColor = currentColor;
			shine2.GetComponent<RotateShine>().CurrentColor = currentColor;
		}
	}

	private void ActionBtnHandler()
	{
		// With no callback assigned, pressing the button does nothing.
		if (OnPopupAction != null)
		{
			OnPopupAction();
		}
	}

	public void OnLevelUpCall()
	{
		status.RefreshLocalizatedText(getStatusLevelUp);
		rewardsText.RefreshLocalizatedText(getGoldCoinsAmount);
		// The localized text must be loaded before Replace runs, or there is no token to replace;
		// the level-up reward is always shown as 1.
		rewardsText.Text = rewardsText.Text.Replace("@amount", "1");
		CurrentColor = goldShineColor;
		icon.SetTexture(goldTexture);
		icon.UpdateUVs();
		actionButton.OnPressDelegate = ActionBtnHandler;
	}

	public void OnRuleTheCityCall(GangName _opponent, int coins)
	{
		status.RefreshLocalizatedText(getGoldcoinsAgainsAmount);
		rewardsText.RefreshLocalizatedText(getGoldCoinsAmount);
		// When coins is 250, the localized text has "250" in place of "@amount".
		rewardsText.Text = rewardsText.Text.Replace("@amount", coins.ToString());
		CurrentColor = goldShineColor;
		icon.SetTexture(silverTexture);
		icon.UpdateUVs();
		actionButton.OnPressDelegate = ActionBtnHandler;
	}

	public void OnRuleTheCityCall_1dao(GangName _opponent, int coins, CurrencyType type)
	{
		status.RefreshLocalizatedText(getGoldcoinsAgainsAmount);
		// Gold coins use the gold text key and texture; any other currency type uses the silver
		// key and texture.
		if (type == CurrencyType.GoldCoins)
		{
			rewardsText.RefreshLocalizatedText(getGoldCoinsAmount);
			icon.SetTexture(goldTexture);
		}
		else
		{
			rewardsText.RefreshLocalizatedText(getGoldSilverAmount);
			icon.SetTexture(silverTexture);
		}
		rewardsText.Text = rewardsText.Text.Replace("@amount", coins.ToString());
		icon.UpdateUVs();
		actionButton.OnPressDelegate = ActionBtnHandler;
	}
}
