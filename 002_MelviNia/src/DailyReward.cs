/*
 * One day's entry in a daily reward calendar: its day number, truncated from a boxed double with 0
 * as fallback, and the reward currency parsed from a nested table.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DailyReward : BaseContainer 
{
	public const string DAY_HASHTABLE_KEY = "day";
	public const string REWARD_HASHTABLE_KEY = "reward";
	
	public int day;
	public CurrencyInfo reward;
	
	public DailyReward() : base()
	{
	}
		
	public override void LoadFromHashtable(Hashtable table)
	{
		day = (int) (double) Helpers.ReturnHashtableValue(table, DAY_HASHTABLE_KEY, 0.0D);
		reward = new CurrencyInfo();		
		reward.LoadFromHashtable((Hashtable) Helpers.ReturnHashtableValue(table, REWARD_HASHTABLE_KEY, new Hashtable()));
	}
}
