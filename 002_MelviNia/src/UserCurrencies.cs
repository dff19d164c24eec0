/*
 * Serializable holder for a currency list that starts empty.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UserCurrencies : BaseContainer 
{
	public List<CurrencyInfo> currencyAfterUpgrade = new List<CurrencyInfo>();
	
	public UserCurrencies() : base()
	{
		
	}
}
