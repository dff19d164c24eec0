/*
 * Summarises a finished league: its start and end date strings, with placeholder text when
 * missing, and the local player's position, truncated from a boxed double with 1 as fallback.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LastLeagueData : BaseContainer 
{	
	#region HASHTABLE_KEYVALUES
	private const string START_DATE_HASHTABLE_KEY = "startdate";
	private const string END_DATE_HASHTABLE_KEY = "enddate";
	private const string LOCAL_PLAYER_POSITION_HASHTABLE_KEY = "position";
	#endregion
	
	#region VARIABLES
	public string StartDate;
	public string EndDate;
	public int localPlayerPosition;
	#endregion
	
	public LastLeagueData() : base()
	{
	}
	
	public override void LoadFromHashtable(Hashtable table)
	{
		StartDate = (string) Helpers.ReturnHashtableValue(table, START_DATE_HASHTABLE_KEY, "(NoStartDate)");
		EndDate = (string) Helpers.ReturnHashtableValue(table, END_DATE_HASHTABLE_KEY, "(NoEndDate)");
		localPlayerPosition = (int) (double) Helpers.ReturnHashtableValue(table, LOCAL_PLAYER_POSITION_HASHTABLE_KEY, 1.0D);
	}
}
