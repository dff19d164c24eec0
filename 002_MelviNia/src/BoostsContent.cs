/*
 * Builds one list item for each boost in BoostsList and tracks which items the user picks. After
 * every pick it recomputes which items stay enabled from the user's coins minus the cost of the
 * picked boosts. Changes in picks are reported through OnBoostSelectedStateChanged. Play hands the
 * picked boosts to OnPlayButtonPressed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The boost step before a match: the mode's boosts to pick, their price set aside on the top bar,
/// and Play. A boost the coins left over cannot pay for is disabled.
/// </summary>
[AddComponentMenu("Talvania/UI/Section Content - Boosts")]
public class BoostsContent : UISectionContentBase
{
	public UIScrollList list;

	public UIBoostListItem itemPrefab;

	/// <summary>
	/// Each named after the boost it shows.
	/// </summary>
	public Texture2D[] icons;

	public UISSSButton playButton;

	public UIMatchInformation matchInformation;

	public UITooltip tooltip;

	public Action<List<BoostInfo>> OnPlayButtonPressed;

	public Action<BoostInfo, bool> OnBoostSelectedStateChanged;

	private List<UIBoostListItem> items = new List<UIBoostListItem>();

	/// <summary>
	/// Set this before Load or Initialize; a null list, or one with no boosts, gives an empty step.
	/// </summary>
	public BoostInfoList BoostsList { get; set; }

	/// <summary>
	/// Leaving the step gives back what the picked boosts had set aside.
	/// </summary>
	public override bool IsVisible
	{
		get
		{
			return base.IsVisible;
		}
		set
		{
			// Each picked item is deselected through SetSelected, so listeners hear of it before
			// the section hides.
			if (!value)
			{
				foreach (UIBoostListItem item in items)
				{
					if (item.IsSelected)
					{
						SetSelected(item, false);
					}
				}
			}
			base.IsVisible = value;
		}
	}

	public override void Load()
	{
		IsVisible = true;
		Initialize();
	}

	public override void Initialize()
	{
		playButton.OnPressDelegate = PlayButtonPressed;
		// The old entries are dropped first, so calling Initialize again does not duplicate items.
		list.ClearList(true);
		items.Clear();
		if (BoostsList != null && BoostsList.boostList != null)
		{
			foreach (BoostInfo boost in BoostsList.boostList)
			{
				UIBoostListItem item = Instantiate(itemPrefab) as UIBoostListItem;
				list.AddItem(item.GetComponent<UIListItemContainer>());
				item.SetUp(boost, GetIcon(boost));
				item.OnPress += OnItemPressed;
				item.OnInfoButtonPressed += OnItemInfoPressed;
				items.Add(item);
			}
		}
		RefreshEnabledItems();
	}

	private List<BoostInfo> SelectedBoosts
	{
		get
		{
			List<BoostInfo> selected = new List<BoostInfo>();
			foreach (UIBoostListItem item in items)
			{
				if (item.IsSelected)
				{
					selected.Add(item.info);
				}
			}
			return selected;
		}
	}

	/// <summary>
	/// An icon matches when the texture name equals the boost's name; the result is null when none
	/// matches.
	/// </summary>
	private Texture2D GetIcon(BoostInfo boost)
	{
		foreach (Texture2D icon in icons)
		{
			if (icon != null && icon.name == boost.name.ToString())
			{
				return icon;
			}
		}
		return null;
	}

	private void OnItemPressed(UIBoostListItem item)
	{
		SetSelected(item, !item.IsSelected);
		RefreshEnabledItems();
	}

	private void SetSelected(UIBoostListItem item, bool selected)
	{
		item.IsSelected = selected;
		if (OnBoostSelectedStateChanged != null)
		{
			OnBoostSelectedStateChanged(item.info, selected);
		}
	}

	private void RefreshEnabledItems()
	{
		foreach (UIBoostListItem item in items)
		{
			// Picked items stay enabled so they can be unpicked. For example, with 100 silver
			// coins and a 60-silver boost picked, 40 remain: a 50-silver boost is disabled and a
			// 30-silver one stays enabled.
			item.IsEnabled = item.IsSelected || item.info.cost.amount <= GetCoinsLeft(item.info.cost.currencyType);
		}
	}

	/// <summary>
	/// Only picked boosts paid in the same currency are subtracted.
	/// </summary>
	private int GetCoinsLeft(CurrencyType type)
	{
		int left = GlobalParams.Instance.GetUserCurrencyByType(type);
		foreach (BoostInfo boost in SelectedBoosts)
		{
			if (boost.cost.currencyType == type)
			{
				left -= boost.cost.amount;
			}
		}
		return left;
	}

	private void OnItemInfoPressed(UIBoostListItem item)
	{
		if (tooltip != null)
		{
			tooltip.Text = item.Tooltip;
			tooltip.TargetPosition = item.transform.position;
			tooltip.IsVisible = true;
		}
	}

	private void PlayButtonPressed()
	{
		if (OnPlayButtonPressed != null)
		{
			// The list is rebuilt from the items at each press.
			OnPlayButtonPressed(SelectedBoosts);
		}
	}
}
