/*
 * Holds the outcome of one finished challenge: whether it was won, the reward currency, both
 * scores and the opponent id, all read from one Hashtable.
 */
using UnityEngine;
using System.Collections;

public class ChallengeClaimedRewards : BaseContainer 
{	
	
	private const string WON_HASHTABLE_KEY = "won";
	private const string REWARDS_HASHTABLE_KEY = "rewards";
	private const string RESULTS_HASHTABLE_KEY = "result"; 
	private const string MY_SCORE_HASHTABLE_KEY = "myscore";
	private const string OPPONENT_SCORE_HASHTABLE_KEY = "opponentscore";
	private const string OPPONENT_ID_HASHTABLE_KEY = "opponentid";
	
	public bool wonGame;
	public CurrencyInfo  reward;
	public int myScore;
	public int opponentScore;
	public string opponentid;
	
	
	public ChallengeClaimedRewards() : base()
	{
		
	}
	
	public override void LoadFromHashtable(Hashtable table)
	{
		// The won value is unboxed straight to bool, so it must be stored as a boolean.
		wonGame = (bool) Helpers.ReturnHashtableValue(table, WON_HASHTABLE_KEY, false);
		
		reward = new CurrencyInfo();
        reward.LoadFromHashtable((Hashtable) Helpers.ReturnHashtableValue(table, REWARDS_HASHTABLE_KEY, new Hashtable()));
		
		Hashtable results = (Hashtable) Helpers.ReturnHashtableValue(table, RESULTS_HASHTABLE_KEY, new Hashtable());
		// Both scores come from the nested result table, and each falls back to 1 rather than 0.
		myScore = (int) (double) Helpers.ReturnHashtableValue(results, MY_SCORE_HASHTABLE_KEY, 1.0D);
		opponentScore = (int) (double) Helpers.ReturnHashtableValue(results, OPPONENT_SCORE_HASHTABLE_KEY, 1.0D);
		
		opponentid = (string) Helpers.ReturnHashtableValue(table, OPPONENT_ID_HASHTABLE_KEY, string.Empty);
	}
}
