/*
 * Describes one challenge against another player, as seen by the local user. LoadFromHashtable
 * always reads the ids, the active flag and the team data, and reads the two score snapshots only
 * when their keys exist. Ownership, win/loss counts, state and the turn flags are read only once a
 * state key has been seen. myTurn and isWhoStartedCurrentChallenge are computed from isOwner and
 * currentState, so they depend on the state parse just before them.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ChallengeInformation : BaseContainer
{	
	#region HASHTABLE_KEYVALUES
	private const string ACTIVE_HASHTABLE_KEY = "active";
	private const string BRAINZID_HASHTABLE_KEY = "brainzid";
	private const string SNUID_HASHTABLE_KEY = "snuid"; 
	private const string IS_OWNER_HASHTABLE_KEY = "isowner";
	private const string WON_CHALLENGES_HASHTABLE_KEY = "won";
	private const string LOST_CHALLENGES_HASHTABLE_KEY = "lost";
	private const string CHALLENGE_STATE_HASHTABLE_KEY = "state";
	private const string TEAM_DATA_HASHTABLE_KEY = "teamdata";
	private const string CHALLENGES_HASHTABLE_KEY = "challengescount";
	private const string LAST_CHALLENGE_SCORE = "lastchallengescore";
	private const string PREVIOUS_CHALLENGE_SCORE = "previouschallengescore";
	#endregion
	
	#region VARIABLES
	public bool isActive;
	public bool myTurn;
	public bool isWhoStartedCurrentChallenge;
	public string brainzid;
	public string userid;
	public bool isOwner;
	public bool hasChallengeStarted;
	public int won;
	public int lost;
	public int challengesCount;
	public ChallengeScore lastChallengeScore;
	public ChallengeScore previousChallengeScore;
	public TeamInformation userTeam = new TeamInformation();
	public ChallengeState currentState = ChallengeState.None;
	#endregion
	
	public ChallengeInformation() : base()
	{
		
	}
	
	public override void LoadFromHashtable(Hashtable table)
	{
		brainzid = (string) Helpers.ReturnHashtableValue(table, BRAINZID_HASHTABLE_KEY, string.Empty);
		userid = (string) Helpers.ReturnHashtableValue(table, SNUID_HASHTABLE_KEY, string.Empty);
		isActive = (bool) Helpers.ReturnHashtableValue(table, ACTIVE_HASHTABLE_KEY, false);
		
		userTeam.LoadFromHashtable((Hashtable) Helpers.ReturnHashtableValue(table, TEAM_DATA_HASHTABLE_KEY, new Hashtable()));
		
		if(table.ContainsKey(LAST_CHALLENGE_SCORE))
		{
			lastChallengeScore = new ChallengeScore();
			lastChallengeScore.LoadFromHashtable((Hashtable) Helpers.ReturnHashtableValue(table, LAST_CHALLENGE_SCORE, new Hashtable()));
		}
		
		if(table.ContainsKey(PREVIOUS_CHALLENGE_SCORE))
		{
			previousChallengeScore = new ChallengeScore();
			previousChallengeScore.LoadFromHashtable((Hashtable) Helpers.ReturnHashtableValue(table, PREVIOUS_CHALLENGE_SCORE, new Hashtable()));
		}
		
		// hasChallengeStarted is only ever set to true here and never reset. A later table without
		// a state key therefore keeps the earlier flag and the earlier values below.
		if (table.ContainsKey(CHALLENGE_STATE_HASHTABLE_KEY))
		{
			hasChallengeStarted = true;
		}
		
		if (hasChallengeStarted)
		{
			isOwner = (bool) Helpers.ReturnHashtableValue(table, IS_OWNER_HASHTABLE_KEY, false);		
			
			won = (int) (double) Helpers.ReturnHashtableValue(table, WON_CHALLENGES_HASHTABLE_KEY, 0.0D);
			lost = (int) (double) Helpers.ReturnHashtableValue(table, LOST_CHALLENGES_HASHTABLE_KEY, 0.0D);
			
			challengesCount = (int) (double) Helpers.ReturnHashtableValue(table, CHALLENGES_HASHTABLE_KEY, 0.0D);
			
			
			//rival state parsing
			string rivalState = (string) Helpers.ReturnHashtableValue(table, CHALLENGE_STATE_HASHTABLE_KEY, string.Empty);
			object obj = Helpers.GetEnumMemberFromName(typeof(ChallengeState), rivalState);
			// On an unknown state name, currentState keeps its prior value. For a fresh object
			// that value is None, so neither turn flag becomes true.
			if (obj == null)
			{
				Debug.LogWarning("Unkown rival state type: " + rivalState);
			}
			else
			{
				currentState = (ChallengeState) (int) obj;
			}
			// The owner moves when the state is WaitingForAway or StuckAtAway, and the other side
			// moves on WaitingForHome or StuckAtHome. For example, isOwner true with StuckAtAway
			// sets both myTurn and isWhoStartedCurrentChallenge.
			myTurn = (isOwner && currentState == ChallengeState.WaitingForAway ||
			!isOwner && currentState == ChallengeState.WaitingForHome ||
			(isOwner && currentState == ChallengeState.StuckAtAway) ||
			(!isOwner && currentState == ChallengeState.StuckAtHome));        
         
         // Only the two Stuck states count here, so a Waiting state can give the turn without
         // marking who started.
         isWhoStartedCurrentChallenge = (isOwner && currentState == ChallengeState.StuckAtAway) ||
         			(!isOwner && currentState == ChallengeState.StuckAtHome);
		}
	}
}
