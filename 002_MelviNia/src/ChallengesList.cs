/*
 * Parses the challenges screen payload into nested containers. Friends' challenges are always
 * read, with an empty list as fallback. Strangers' challenges, previous rewards and the random
 * opponent are built only when their keys exist; otherwise those fields keep their earlier values.
 * The boost list and the won-reward currency are always created fresh, so they are never null
 * after a load. Each challenge Hashtable goes to ChallengeInformation.LoadFromHashtable, which
 * sets the per-challenge turn flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ChallengesList : BaseContainer
{	
	#region HASTTABLE_KEY_VALUES
	private const string CHALLENGES_HASHTABLE_KEY = "friendschallenges";
	private const string STRANGER_CHALLENGES_HASHTABLE_KEY = "strangerschallenges";	
	private const string REMAINING_TIME_HASHTABLE_KEY = "remainingtime";
	private const string PREVIOUS_TOURNAMENT_REWARD_HASHTABLE_KEY = "prevtournamentreward";
	private const string BOOST_HASTTABLE_KEY =  "boosts"; 
	private const string PREVIOUS_CHALLENGE_REWARDS = "previouschallengerewards"; 
	private const string ENERGY_COST_HASHTABLE_KEY = "energycost";
	private const string REWARDS_HASHTABLE_KEY = "rewards";
	private const string RANDOM_OPPONENT_HASHTABLE_KEY = "randomopponent";
	#endregion
	
	#region VARIABLES
	public int remainingTime;
	public TournamentReward tournamentReward;
	public ChallengeRewardsList previousChallengeRewards;
	public BoostInfoList boostInfoList;
	public int energyCost;
	public CurrencyInfo challengeWonReward;
	public List<ChallengeInformation> challenges = new List<ChallengeInformation>();
	public List<ChallengeInformation> strangerschallenges = new List<ChallengeInformation>();
	public TeamInformation RandomOpponent;
	#endregion
	
	public ChallengesList() : base()
	{
	}
	
	public override void LoadFromHashtable(Hashtable table)
	{        
		// Remaining time arrives as a boxed double and is truncated, so 3599.9 becomes 3599.
		remainingTime = (int) (double) Helpers.ReturnHashtableValue(table, REMAINING_TIME_HASHTABLE_KEY, 0.0D);
        
		ArrayList challengesArrayList = (ArrayList) Helpers.ReturnHashtableValue(table, CHALLENGES_HASHTABLE_KEY, new ArrayList());
		// Entries are appended to any already in the list.
		foreach (Hashtable tab in challengesArrayList)
		{
			ChallengeInformation challenge = new ChallengeInformation();
			challenge.LoadFromHashtable(tab);			
			challenges.Add(challenge);
		}
		
		if (table.ContainsKey(STRANGER_CHALLENGES_HASHTABLE_KEY))
		{
			ArrayList challengesArrayListStrangers = (ArrayList) Helpers.ReturnHashtableValue(table, STRANGER_CHALLENGES_HASHTABLE_KEY, new ArrayList());
			foreach (Hashtable tab in challengesArrayListStrangers)
			{
			    ChallengeInformation challenge = new ChallengeInformation();
			    challenge.LoadFromHashtable(tab);			
			    strangerschallenges.Add(challenge);
			}
		}
		
		
		// Without this key, previousChallengeRewards stays null on a fresh object, so readers must
		// check it.
		if (table.ContainsKey(PREVIOUS_CHALLENGE_REWARDS))
		{
			previousChallengeRewards = new ChallengeRewardsList();
			previousChallengeRewards.LoadFromArrayList ((ArrayList) Helpers.ReturnHashtableValue(table, PREVIOUS_CHALLENGE_REWARDS, new ArrayList()));
		}
		
		boostInfoList = new BoostInfoList();
		// BoostInfoList drops boosts whose name does not resolve, so boostList can be shorter than
		// the payload array.
		boostInfoList.LoadFromArrayList((ArrayList) Helpers.ReturnHashtableValue(table, BOOST_HASTTABLE_KEY, new ArrayList()));
		
		energyCost = (int) (double) Helpers.ReturnHashtableValue(table, ENERGY_COST_HASHTABLE_KEY, 0.0D);
		
		challengeWonReward = new CurrencyInfo();
		challengeWonReward.LoadFromHashtable((Hashtable) Helpers.ReturnHashtableValue(table, REWARDS_HASHTABLE_KEY, new Hashtable()));
		
		// RandomOpponent is created only when the payload names one; otherwise it keeps its
		// earlier value.
		if (table.ContainsKey(RANDOM_OPPONENT_HASHTABLE_KEY))
		{		
			RandomOpponent = new TeamInformation();
			RandomOpponent.LoadFromHashtable((Hashtable) Helpers.ReturnHashtableValue(table, RANDOM_OPPONENT_HASHTABLE_KEY, new Hashtable()));
		}
	}
}
