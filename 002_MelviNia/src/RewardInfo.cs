/*
 * Holds one reward as a currency name and an amount, and maps the name to a label key.
 */
using System.Collections.Generic;
using UnityEngine;


public class RewardInfo
{
	static Dictionary<string,int> s_currencyTypeToRefreshAction;

	public string CurrencyName { get; set; }
	public int	  Amount 	   { get; set; }

	public string getCurrencyDisplayName( ref int refreshType )
	{
		// refreshType stays -1 unless the currency is "Exp". An unrecognised name returns an empty
		// string.
		refreshType = -1;
		string result = string.Empty;
		switch (CurrencyName) {
						case "Exp":
					result  = "EXPERIENCE_LABEL";
						refreshType = (int)Refreshable.REFRESH_TYPE.EXPERIENCE;
							break;
						case "SilverCoins":
					result  = "GET_MORE_COINS_TAB_SILVER";
							break;
						case "GoldCoins":
					result  = "GET_MORE_COINS_TAB_GOLD";
							break;
				}
		return result;
	}
}
