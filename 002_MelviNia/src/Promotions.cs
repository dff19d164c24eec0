/*
 * Fills a promotion panel for a granted currency and wires the continue button to raise
 * onContinueEvent. It sets the shine colour and coin texture for gold or silver, a localized
 * free-coins label, the amount and an equivalent-value line. SetData must run before the button is
 * pressed, because it installs the press delegate.
 */
using System;
using UnityEngine;

public class Promotions : MonoBehaviour
{
	public string goldCoinsKey = "DUALITY_DETECTION_GOLD_LABEL";
	public string silverCoinsKey = "DUALITY_DETECTION_SILVER_LABEL";
	public string freeLabelKey = "FREE_LABEL_KEY";
	public string equivalentLabelKey = "A_US_VALUE_KEY";
	
	public Action onContinueEvent;
	public SpriteText amount;
	public SpriteText equivalentValueSprite;
	public SpriteText freeCoinsLabel;
	public SimpleSprite coinIcon;
	public SimpleSprite shine1;
	public SimpleSprite shine2;
	
	public Color goldShineColor;
	public Color silverShineColor;
	
	public UISSSButton onContinueBtn;
	
	public Texture2D goldTexture;
	public Texture2D silverTexture;

	private Color CurrentColor
	{
		// Write-only; pushes the colour to the RotateShine on both shine sprites.
		set{
			shine1.GetComponent<RotateShine>().CurrentColor = value;
			shine2.GetComponent<RotateShine>().CurrentColor = value;
		}
	}

	public void SetData (CurrencyInfo info, Texture2D promoTex)
	{
		if(info.currencyType == CurrencyType.GoldCoins)
		{
			CurrentColor = goldShineColor;
			coinIcon.SetTexture(goldTexture);
			coinIcon.UpdateUVs();
			
			switch(Language.CurrentLanguage())
			{
				case LanguageCode.PT:
					freeCoinsLabel.Text = Language.Get(freeLabelKey) + " " + Language.Get(goldCoinsKey).ToLower();
					break;
				// Spanish puts the currency word before the free label; Portuguese and other
				// languages put it after.
				case LanguageCode.ES:
					freeCoinsLabel.Text = Language.Get(goldCoinsKey).ToLower() + " " + Language.Get(freeLabelKey);
					break;
				default:
					freeCoinsLabel.Text = Language.Get(freeLabelKey) + " " + Language.Get(goldCoinsKey).ToLower();
					break;
			}
		}
		else
		{
			// Any currency type other than gold coins gets the silver look.
			CurrentColor = silverShineColor;
			coinIcon.SetTexture(silverTexture);
			coinIcon.UpdateUVs();
			
			switch(Language.CurrentLanguage())
			{
				case LanguageCode.PT:
					freeCoinsLabel.Text = Language.Get(freeLabelKey) + " " + Language.Get(silverCoinsKey).ToLower();
					break;
				case LanguageCode.ES:
					freeCoinsLabel.Text = Language.Get(silverCoinsKey).ToLower() + " " + Language.Get(freeLabelKey);
					break;
				default:
					freeCoinsLabel.Text = Language.Get(freeLabelKey) + " " + Language.Get(silverCoinsKey).ToLower();
					break;
			}
		}
		
		amount.Text = info.amount.ToString();
		// The @amount placeholder is always filled with 1, not with info.amount.
		equivalentValueSprite.Text = Language.Get(equivalentLabelKey).Replace("@amount",  "1");
		
		onContinueBtn.OnPressDelegate =
			()=>{
				OnContinueBtnPressed();
			};
		
		
	}
	
	private void OnContinueBtnPressed()
	{
		// Without a listener, the press does nothing.
		if(onContinueEvent != null){
			onContinueEvent();
		}
	}
}
