/*
 * Shows the team's active bots in a row of thumbnails and lets the player swap one of them for a
 * bot picked from the roster. A roster item is first stored with SetCurrentAvatar, which shows the
 * thumbnail buttons. Pressing a thumbnail then activates the stored item's bot and deactivates the
 * bot in that thumbnail. It then puts the item's bot into that thumbnail and clears CurrentItem,
 * so each swap needs a fresh SetCurrentAvatar call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeaderTeamRoaster : MonoBehaviour
{
	[SerializeField]
	private TalvaniaSysFont description;
	
	[SerializeField]
	private List<ThumbnailRoaster> thumbnails;
	
	public ItemTeamRoaster CurrentItem { get; private set; }
	
	public void Start()
	{
		// The "{x}" placeholder becomes the thumbnail count, for example 3 with three slots.
		this.description.Text = this.description.Text.Replace("{x}", this.thumbnails.Count.ToString());
		this.CreateThumbnails();
	}
	
	private void CreateThumbnails()
	{
		int slot = 0;
		// Inactive bots are skipped, so active bots fill the slots in list order from slot 0.
		foreach (BotBasicInfo current in CreatorBot.Instance.ActiveBots)
		{
			if (current.IsActive)
			{
				this.thumbnails[slot].UpdateInfo(current);
				this.thumbnails[slot].Selected = this.Selected;
				slot++;
			}
		}
	}
	
	public void SetCurrentAvatar(ItemTeamRoaster item)
	{
		this.CurrentItem = item;
		this.ShowButtonsThumbnails();
	}
	
	private void ShowButtonsThumbnails()
	{
		foreach (ThumbnailRoaster current in this.thumbnails)
		{
			current.ShowButton();
		}
	}
	
	public void HideButtonsThumbnails()
	{
		foreach (ThumbnailRoaster current in this.thumbnails)
		{
			current.HideButton();
		}
	}
	
	private void Selected(ThumbnailRoaster thumbnail)
	{
		// A press before any roster item is stored does nothing.
		if (thumbnail == null || this.CurrentItem == null)
		{
			return;
		}
		this.HideButtonsThumbnails();
		this.CurrentItem.ActiveCurrentAvatar();
		this.CurrentItem.DesactiveCurrentAvatar(thumbnail.Info);
		thumbnail.UpdateInfo(this.CurrentItem.BotBasicInfo);
		this.CurrentItem = null;
	}
}
