/*
 * Shows a bot offered for recruitment as a thumbnail, with Active and Inactive switching between a
 * highlighted and a plain background. Pressing it raises SelectedBot with itself.
 */
using System;
using UnityEngine;

public class ThumnailInformationBot : MonoBehaviour
{
	[SerializeField]
	private SimpleSprite selectedBackground;
	
	[SerializeField]
	private SimpleSprite background;
	
	[SerializeField]
	private SimpleSprite thumbnail;
	
	[SerializeField]
	private UISSSButton selectItem;
	
	public BotBasicInfo BotInfo { get; set; }
	
	public Action<ThumnailInformationBot> SelectedBot;

	public void Active()
	{
		this.selectedBackground.Hide(false);
		this.background.Hide(true);
	}

	public void Inactive()
	{
		this.selectedBackground.Hide(true);
		this.background.Hide(false);
	}

	public void SetInfo(BotBasicInfo botInfo)
	{
		this.BotInfo = botInfo;
		// Assignment rather than +=, so refilling the thumbnail keeps a single press handler.
		this.selectItem.OnPressDelegate = this.SelectBotInfo;
		this.thumbnail.SetTexture(botInfo.Thumbnail);
		this.thumbnail.UpdateUVs();
	}

	private void SelectBotInfo()
	{
		if (this.SelectedBot != null)
		{
			this.SelectedBot(this);
		}
	}
}
