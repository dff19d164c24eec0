/*
 * Shows one bot's picture in a header slot, raising Selected with itself when its button is
 * pressed. HeaderTeamRoaster uses these events to pick the bot to swap out.
 */
using System;
using UnityEngine;

public class ThumbnailRoaster : MonoBehaviour
{
	[SerializeField]
	private int index;
	
	[SerializeField]
	private SimpleSprite thumbnail;
	
	[SerializeField]
	private UISSSButton button;

	public Action<ThumbnailRoaster> Selected;

	public BotBasicInfo Info { get; private set; }

	private void Start()
	{
		this.button.OnPressDelegate += this.OnSelectedThumbnail;
	}

	public void UpdateInfo(BotBasicInfo info)
	{
		this.Info = info;
		// Replacing Info also unhides the sprite and changes its texture, so the slot then shows
		// the new bot.
		this.SetTexture(info.Thumbnail);
	}

	public void HideButton()
	{
		this.button.HideAll();
	}

	public void ShowButton()
	{
		this.button.ShowAll();
	}

	private void Clear()
	{
		this.thumbnail.Hide(true);
	}

	private void OnSelectedThumbnail()
	{
		if (this.Selected != null)
		{
			this.Selected(this);
		}
	}

	private void SetTexture(Texture2D texture)
	{
		this.thumbnail.Hide(false);
		this.thumbnail.SetTexture(texture);
		this.thumbnail.UpdateUVs();
	}
}
