/*
 * Holds one friend's row in a league table and derives the team level from up to three XP values.
 * LoadFromHashtable reads the match counts and goals, then gathers the friend's XP plus at most
 * two member XPs. It pads missing slots with the friend's XP, converts each XP to a level and
 * combines the levels with GameData.PlayerDataUtilities.ReturnTeamLevel.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FriendDataForLeague : BaseContainer
{
	#region HASHTABLE_KEYS
	private const string USER_ID_HASHTABLE_KEY = "userid";
	private const string TEAM_NAME_HASHTABLE_KEY = "squadname";
	private const string FRIEND_XP_HASHTABLE_KEY = "xp";
	private const string OTHER_MEMBER_XP_HASHTABLE_KEY = "membersxp";
	private const string WINS_HASHTABLE_KEY = "won";
	private const string DRAWS_HASHTABLE_KEY = "tied";
	private const string LOSES_HASHTABLE_KEY = "lost";
	private const string GOALS_FOR_HASHTABLE_KEY = "goalsfor";
	private const string GOALS_AGAINST_HASHTABLE_KEY = "goalsagainst";
	#endregion
	
	#region VARIABLES
	public string userId;
	public string teamName = string.Empty;
	public int teamLevel;
	public int wins;
	public int draws;
	public int loses;
	public int GF;
	public int GA;
	#endregion
	
	public int GoalDifference
	{
		// GF 10 and GA 7 give a goal difference of 3.
		get { return GF - GA;} 
	}
	public int Points
	{
		// Three points per win and one per draw, so 4 wins and 2 draws give 14.
		get { return  wins * 3 + draws;}
	}
	
	public FriendDataForLeague() : base()
	{
	}
	
	public override void LoadFromHashtable(Hashtable table)
	{
		userId = (string) Helpers.ReturnHashtableValue(table, USER_ID_HASHTABLE_KEY, "(NoUserID)");
	    teamName = (string) Helpers.ReturnHashtableValue(table, TEAM_NAME_HASHTABLE_KEY, "(NoTeamName)");
	    
	    wins = (int) (double) Helpers.ReturnHashtableValue(table, WINS_HASHTABLE_KEY, 0.0D);
	    draws = (int) (double) Helpers.ReturnHashtableValue(table, DRAWS_HASHTABLE_KEY, 0.0D);
	    loses = (int) (double) Helpers.ReturnHashtableValue(table, LOSES_HASHTABLE_KEY, 0.0D);
	    
	    GF = (int) (double) Helpers.ReturnHashtableValue(table, GOALS_FOR_HASHTABLE_KEY, 0.0D);
	    GA = (int) (double) Helpers.ReturnHashtableValue(table, GOALS_AGAINST_HASHTABLE_KEY, 0.0D);
		
		int[] teamXPs = new int[3];
		//First the selected item xp
		teamXPs[0] = (int) (double) Helpers.ReturnHashtableValue(table, FRIEND_XP_HASHTABLE_KEY, 0.0D);
		int initialIndex = 1;
		// Member XPs come from the values of a nested Hashtable, whose enumeration order is not
		// defined. When more than two exist, which two are used is arbitrary. Each value must be a
		// boxed double.
		if (table.Contains(OTHER_MEMBER_XP_HASHTABLE_KEY))
		{
			Hashtable otherMembers = (Hashtable) table[OTHER_MEMBER_XP_HASHTABLE_KEY];		
			foreach (double xp in otherMembers.Values)
			{
				teamXPs[initialIndex] = (int) xp;
				initialIndex ++;
				// Stopping at 3 keeps the writes inside the three-slot array.
				if (initialIndex >= 3)
				{
					//Make sure we don't consider more than 3 xps.
					break;
				}
			}
		}
		//Make sure we have 3 entries in the xp array.
		for (int i = initialIndex; i < 3; i++)
		{
			// For example, a friend XP of 500 with one member XP of 200 gives 500, 200, 500.
			teamXPs[i] = teamXPs[0];
		}
		//calculate the team level from the xps (it's got memembers level influence)
		int levelSum = GameData.PlayerDataUtilities.ReturnLevel(teamXPs[0]);
		//2 members influence
		int[] othersLevel = new int[2];
		othersLevel[0] = GameData.PlayerDataUtilities.ReturnLevel(teamXPs[1]);
		othersLevel[1] = GameData.PlayerDataUtilities.ReturnLevel(teamXPs[2]);
		
		teamLevel = GameData.PlayerDataUtilities.ReturnTeamLevel(levelSum, othersLevel);
	}
}
