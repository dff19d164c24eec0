/*
 * Collects the possible costs of an energy recharge: one CurrencyInfo per Hashtable under the
 * energyrechargecost key, appended to the list. A missing key gives no entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class EnergyRechargeCost : BaseContainer 
{	
	private const string ENERGY_RECHARGE_COSTS = "energyrechargecost";
	
	public List<CurrencyInfo> energyRechargeCosts = new List<CurrencyInfo>();
	
	public EnergyRechargeCost() : base()
	{	
	}
	
	public override void LoadFromHashtable(Hashtable table)
	{
		ArrayList coinCostsArrayList = (ArrayList) Helpers.ReturnHashtableValue(table, ENERGY_RECHARGE_COSTS, new ArrayList());
		foreach (Hashtable tab in coinCostsArrayList)
		{
			CurrencyInfo currencyInfo = new CurrencyInfo();
			currencyInfo.LoadFromHashtable(tab);
			energyRechargeCosts.Add(currencyInfo);
		}    
	}
}
