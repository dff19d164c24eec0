/*
 * Keeps a list of currencies that can be loaded from an ArrayList of Hashtables or from
 * PlayerPrefs, and saved back to PlayerPrefs. The gold and silver properties return -1 when that
 * currency is missing. Local storage uses the same -1 to mean absent, so a missing currency is
 * still missing after a save and reload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CurrencyInfoList : BaseContainer
{
	public List<CurrencyInfo> list;
	
	#region EXPOSED_METHODS
	public CurrencyInfoList() : base()
	{
	}
	
	public int GoldCoins
	{
		get
		{
			foreach (CurrencyInfo info in list)
			{
				if (info.currencyType == CurrencyType.GoldCoins)
				{
					return info.amount;
				}
			}
			
			// -1 signals absence: SaveToLocalStorage writes it and LoadFromLocalStorage skips it.
			return -1;
		}
	}
	
	public int SilverCoins
	{
		get
		{
			foreach (CurrencyInfo info in list)
			{
				if (info.currencyType == CurrencyType.SilverCoins)
				{
					return info.amount;
				}
			}
			
			return -1;
		}
	}
	
	public override void LoadFromArrayList(ArrayList arrayList)
	{
		list = new List<CurrencyInfo>();
		foreach (Hashtable table in arrayList)
		{
			CurrencyInfo info = new CurrencyInfo();
			info.LoadFromHashtable(table);
			list.Add(info);
		}
	}
	
	public override void LoadFromLocalStorage(string prefixKey)
	{
		list = new List<CurrencyInfo>();
		// Keys are the prefix plus _gold or _silver, so a prefix of user gives user_gold.
		int goldValue = PlayerPrefs.GetInt(prefixKey + "_gold", -1);
		if (goldValue != -1)
		{
			CurrencyInfo info = new CurrencyInfo();
			info.currencyType = CurrencyType.GoldCoins;
			info.amount = goldValue;
			list.Add(info);
		}
		
		int silverValue = PlayerPrefs.GetInt(prefixKey + "_silver", -1);
		if (silverValue != -1)
		{
			CurrencyInfo info = new CurrencyInfo();
			info.currencyType = CurrencyType.SilverCoins;
			info.amount = silverValue;
			list.Add(info);
		}
	}
	
	public override void SaveToLocalStorage(string prefixKey)
	{
		PlayerPrefs.SetInt(prefixKey + "_gold", GoldCoins);
		PlayerPrefs.SetInt(prefixKey + "_silver", SilverCoins);
	}
	#endregion
	
}
