using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The roster list of the hired bots. Picking a row lets the header swap it onto the field; one
/// row at a time shows its back.
/// </summary>
public class UITeammate : MonoBehaviour
{
	[SerializeField]
	private UIScrollList list;

	[SerializeField]
	private ItemTeamRoaster itemPrefab;

	[SerializeField]
	private HeaderTeamRoaster header;

	[SerializeField]
	private UISSSButton recruitButton;

	private List<ItemTeamRoaster> items = new List<ItemTeamRoaster>();

	public Action<ItemTeamRoaster> Trained;

	public Action ShowRecruitPanel;

	private void Start()
	{
		recruitButton.OnPressDelegate = OnRecruitPressed;
	}

	/// <summary>
	/// Rebuilds the rows from the team's bots as they are now.
	/// </summary>
	public void Restart()
	{
		list.ClearList(true);
		items.Clear();
		header.HideButtonsThumbnails();
		foreach (BotBasicInfo bot in CreatorBot.Instance.ActiveBots)
		{
			ItemTeamRoaster item = Instantiate(itemPrefab) as ItemTeamRoaster;
			list.AddItem(item);
			item.Init(bot, MainMenuManager.Instance.TeamInfo);
			item.Selected = header.SetCurrentAvatar;
			item.Dismissed = OnDismissed;
			item.Trained = OnTrained;
			item.Flipped = OnFlipped;
			items.Add(item);
		}
	}

	private void OnDismissed(ItemTeamRoaster item)
	{
		items.Remove(item);
		list.RemoveItem(item.Index, true);
	}

	private void OnTrained(ItemTeamRoaster item)
	{
		if (Trained != null)
		{
			Trained(item);
		}
	}

	private void OnFlipped(ItemTeamRoaster item)
	{
		foreach (ItemTeamRoaster other in items)
		{
			if (other != item && other.IsFlipped)
			{
				other.Flip();
			}
		}
	}

	private void OnRecruitPressed()
	{
		if (ShowRecruitPanel != null)
		{
			ShowRecruitPanel();
		}
	}
}
