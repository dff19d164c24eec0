/*
 * Pairs a CurrencyType with an amount, set either directly or from a Hashtable. For example, an
 * empty table gives SilverCoins with an amount of 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CurrencyInfo : BaseContainer
{
	private const string CURRENCY_NAME_HASHTABLE_KEY = "currencyname";
	private const string CURRENCY_AMOUNT_HASHTABLE_KEY = "amount";
	
	public CurrencyType currencyType;
	public int amount;
	
	public CurrencyInfo() : base()
	{
		
	}
	
	public CurrencyInfo(CurrencyType currencyType, int amount)
	{
		this.currencyType = currencyType;
		this.amount = amount;
	}
	
	public override void LoadFromHashtable(Hashtable table)
	{
		string currencyNameValue = (string) Helpers.ReturnHashtableValue(table, CURRENCY_NAME_HASHTABLE_KEY, "SilverCoins");
		object obj = Helpers.GetEnumMemberFromName(typeof(CurrencyType), currencyNameValue);
		// An unrecognised name only logs a warning and keeps the current currencyType.
		if (obj == null)
		{
			Debug.LogWarning("Unkown currency type: " + currencyNameValue);
		}
		else
		{
			currencyType = (CurrencyType) (int) obj;
		}
		
		amount = (int) (double) Helpers.ReturnHashtableValue(table, CURRENCY_AMOUNT_HASHTABLE_KEY, 0.0D);
	}
	
	//Get a single currency of a concrete type
	public static int GetCurrencyByType(CurrencyType type, List<CurrencyInfo> currencyList)
	{
		// Returns the amount of the first matching entry, or 0 when none matches, unlike
		// CurrencyInfoList, which returns -1.
		foreach (CurrencyInfo info in currencyList)
		{
			if (info.currencyType == type)
			{
				return info.amount;
			}
		}
		
		return 0;
	}
}
