/*
 * Configures one day tile of a seven-day reward calendar. SetData compares the tile's day with the
 * current day and picks sizes for the check, the icon and the two backgrounds. It passes them to
 * SetImagesSizes, which also chooses the coin material, and then sets the amount text and the day
 * label. Sprites are hidden by shrinking them to zero size rather than by disabling them, and
 * every resize is followed by UpdateUVs.
 */
using System;
using UnityEngine;

public class DailyRewardItem : MonoBehaviour 
{
	#region CONSTANTS
	/// <summary>
	/// Day 7 gets special handling. While it is still ahead its amount is hidden, and its past and
	/// future images differ from those of the other days.
	/// </summary>
	private const int maxDay = 7;
	#endregion
	
	public string todayKey;
	public string yesterdayKey;
	public string tomorrowKey;

	#region IMAGES
	public TalvaniaSpriteText day;
	public SpriteText amount;
	public SimpleSprite amountLabelBg;
	public SimpleSprite checkIMG;
	public SimpleSprite iconIMG;
	public SimpleSprite bgActive;
	public SimpleSprite bgNormal;
	#endregion

	#region MATERIALS FOR IMAGES
	[SerializeField]
	private Material goldCoinMaterial;
	[SerializeField]
	private Material silverCoinMaterial;
	#endregion

	#region TEMPORARY INITIAL SIZES
	/// <summary>
	/// These sizes feed SetImagesSizes. Passing hideSize, which is zero by zero, is how any sprite
	/// is hidden.
	/// </summary>
	private Vector2 bgSize = new Vector2(219, 211.5f);
	private Vector2 iconSize = new Vector2(120, 120);
	private Vector2 checkSize = new Vector2(95, 78.5f);
	private Vector2 sorpriceSize = new Vector2(126.5f, 129);
	private Vector2 hideSize = new Vector2(0, 0);
	#endregion

	public void SetData(DailyReward _data, int _currentDay)
	{
		// Today shows the active background and the icon, without the check. Past days show the
		// check and hide the icon, except past day 7, which keeps its icon. Future days show the
		// icon, except future day 7, which shows the check sprite at sorpriceSize instead.
		if (_data.day == _currentDay)
		{	
			SetImagesSizes(
				hideSize, 
				iconSize, 
				bgSize, 
				hideSize, 
				_data.reward.currencyType);
		}
		else
		{
			Vector2 check = checkSize;
			Vector2 icon = iconSize;
			if (_data.day < _currentDay)
			{
				if (_data.day != maxDay)
				{
					icon = hideSize;
				}
				else
				//sorpirce day
				{
					check = hideSize;
				}
			}
			else
			{	
				if (_data.day != maxDay)
				{
					check = hideSize;
				}
				else
				//sorpirce day
				{
					check = sorpriceSize;
					icon = hideSize;
				}
			}
			
			SetImagesSizes(
				check, 
				icon, 
				hideSize, 
				bgSize, 
				_data.reward.currencyType);
		}

		// The amount is blanked only when the day 7 tile is shown on another current day. With
		// currentDay 3 and day 7 the flag is true, so no number appears. With currentDay 7 and day
		// 7 it is false, so the amount shows.
		SetAmountLabel(_currentDay != maxDay && _data.day == maxDay, _data.reward.amount);

		//This updates the Day Label
		string nameDay = SetDayLabel (_data.day, _currentDay);
		day.RefreshLocalizatedText (nameDay);
	}

	/// <summary>
	/// Returns a localization key for today, tomorrow or yesterday, and otherwise a weekday name.
	/// Tomorrow needs currentDay below 7, and yesterday needs currentDay above 1. For example,
	/// currentDay 1 and day 3 falls through to GetNameDay(2), which gives the weekday two days from
	/// today.
	/// </summary>
	private string SetDayLabel(int day, int currentDay)
	{
		if (day == currentDay)
		{
			return todayKey;
		}
		else if (day == currentDay + 1 && currentDay < maxDay)
		{
			return tomorrowKey; 
		}
		else if (day == currentDay - 1 && currentDay > 1)
		{
			return yesterdayKey; 
		}
		else 
		{
			return GetNameDay(day - currentDay);
		}
	}

	private void SetAmountLabel(bool isMaxDayAndNotCurrent, int cost)
	{
		amount.Text = isMaxDayAndNotCurrent ? string.Empty : cost.ToString ();
		
		// The label background is shrunk only when it is assigned and the amount is blanked.
		if (isMaxDayAndNotCurrent && amountLabelBg)
		{
			amountLabelBg.SetSize (0, 0);
			amountLabelBg.UpdateUVs ();
		}
	}

	private void SetImagesSizes(Vector2 checkSize, Vector2 iconSize, Vector2 bgSize, Vector2 bgNormalSize, CurrencyType _currencyType)
	{
		// Currencies other than silver or gold leave the icon's current material as it was.
		switch (_currencyType)
		{
			case CurrencyType.SilverCoins:
			iconIMG.SetMaterial(silverCoinMaterial);
			break;
			
			case CurrencyType.GoldCoins:
			iconIMG.SetMaterial(goldCoinMaterial);
			break;
		}
		
		checkIMG.SetSize(checkSize.x, checkSize.y);
		checkIMG.UpdateUVs();
		iconIMG.SetSize(iconSize.x, iconSize.y);
		iconIMG.UpdateUVs();
		bgActive.SetSize(bgSize.x, bgSize.y);
		bgActive.UpdateUVs();
		bgNormal.SetSize(bgNormalSize.x, bgNormalSize.y);
		bgNormal.UpdateUVs();
	}

    /// <summary>
    /// Returns the upper-case DayOfWeek enum name of the device's local date shifted by the given
    /// number of days. Negative offsets give past days.
    /// </summary>
    private string GetNameDay(int day)
    {
        DateTime today = DateTime.Today.AddDays(day);
        switch (today.DayOfWeek)
        {
            default:
                return today.DayOfWeek.ToString().ToUpper();
        }
    }
}
