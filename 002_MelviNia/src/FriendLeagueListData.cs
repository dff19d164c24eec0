/*
 * Parses a friends league: the date strings, a fresh list of FriendDataForLeague rows built from
 * the league array, and an optional summary of the previous league.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class FriendLeagueListData : BaseContainer 
{
	private const string START_DATE_HASHTABLE_KEY = "startdate";
	private const string END_DATE_HASHTABLE_KEY = "enddate";
	private const string LAST_LEAGUE_DATA_HASHTABLE_KEY = "lastleague";
	private const string LEAGUE_HASHTABLE_KEY = "league";
	
	public LastLeagueData lastLeagueData;
	public List<FriendDataForLeague> friendList = new List<FriendDataForLeague>();
	public string StartDate = string.Empty;
	public string EndDate = string.Empty;
	
	public FriendLeagueListData() : base()
	{		
	}
	
	public override void LoadFromHashtable(Hashtable table)
	{
		StartDate = (string) Helpers.ReturnHashtableValue(table, START_DATE_HASHTABLE_KEY, "(NoStartDate)");
		EndDate = (string) Helpers.ReturnHashtableValue(table, END_DATE_HASHTABLE_KEY, "(NoEndDate)");

		// Recreating the list makes each load replace the rows rather than extend them.
		friendList = new List<FriendDataForLeague>();
		
		Hashtable challengesTable = (Hashtable)table;	
		// The league key is read by indexer with no fallback, so it must hold an ArrayList of
		// Hashtables.
		ArrayList friendsArrayList = (ArrayList) challengesTable[LEAGUE_HASHTABLE_KEY];
		foreach (Hashtable tab in friendsArrayList)
		{
			FriendDataForLeague friendObj = new FriendDataForLeague();
			friendObj.LoadFromHashtable(tab);
			friendList.Add(friendObj);
		}    

		if (table.ContainsKey(LAST_LEAGUE_DATA_HASHTABLE_KEY))
		{
			lastLeagueData = new LastLeagueData();
			lastLeagueData.LoadFromHashtable((Hashtable) table[LAST_LEAGUE_DATA_HASHTABLE_KEY]);
		}
		else
		{ 
			// Setting null here clears an earlier league summary when the table is reloaded
			// without one.
			lastLeagueData = null; 
		}
	}
}
