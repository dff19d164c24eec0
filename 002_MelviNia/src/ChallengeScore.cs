/*
 * Stores a home and an away goal count, read from a Hashtable as boxed doubles that each fall back
 * to 0; LOCAL_GOALS holds the away key.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ChallengeScore : BaseContainer
{
	private const string HOME_GOALS = "homegoals";
	private const string LOCAL_GOALS = "awaygoals";
	public  int homeGoals;
	public  int awayGoals;
	
	public ChallengeScore() : base()
	{
	}
	
	public override void LoadFromHashtable(Hashtable table)
	{
		homeGoals = (int) (double) Helpers.ReturnHashtableValue(table, HOME_GOALS, (double) 0);
		awayGoals = (int) (double) Helpers.ReturnHashtableValue(table, LOCAL_GOALS, (double) 0);
	}
}
