/*
 * Holds a tournament reward. LoadFromHashtable creates the reward currency only when the reward
 * key exists; otherwise reward keeps its earlier value, which is null on a fresh object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TournamentReward : BaseContainer 
{
	private const string REWARD_HASHTABLE_KEY = "reward";
	
	public int playedChallenges;
	public int wonChallenges;
	public int tiedChallenges;
	public CurrencyInfo reward;
	public TournamentReward() : base()
	{
	}
	
	public override void LoadFromHashtable(Hashtable table)
	{
		if (table.ContainsKey(REWARD_HASHTABLE_KEY))
		{
			reward = new CurrencyInfo();
			reward.LoadFromHashtable((Hashtable) Helpers.ReturnHashtableValue(table, REWARD_HASHTABLE_KEY, new Hashtable()));
		}
	}
}
