/*
 * Reads the daily reward state. The time left is always read, but the day and the reward list are
 * parsed, and hasGrantedReward is set, only when both keys are present. Otherwise dailyRewardList
 * stays null on a fresh object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class DailyRewardInfo : BaseContainer 
{
	public const string TIME_LEFT_HASHTABLE_KEY = "timeleft";
	public const string CURRENT_DAY_HASHTABLE_KEY = "currentday";
	public const string REWARD_LIST_HASHTABLE_KEY = "rewardlist";
	
	public int timeleft;
	public int currentDay;
	public List<DailyReward> dailyRewardList;
	public bool hasGrantedReward;
	
	public DailyRewardInfo() : base()
	{
		
	}
	
	public override void LoadFromHashtable(Hashtable table)
	{
		timeleft = (int) (double) Helpers.ReturnHashtableValue(table, TIME_LEFT_HASHTABLE_KEY, 0.0D);
		
		if (table.ContainsKey(CURRENT_DAY_HASHTABLE_KEY) && table.ContainsKey(REWARD_LIST_HASHTABLE_KEY))
		{
			// The presence of both keys is the only signal that a reward was granted.
			hasGrantedReward = true;
			currentDay = (int) (double) Helpers.ReturnHashtableValue(table, CURRENT_DAY_HASHTABLE_KEY, 0.0D);
			ArrayList rewardListArrayList = (ArrayList) Helpers.ReturnHashtableValue(table, REWARD_LIST_HASHTABLE_KEY, new ArrayList());
			dailyRewardList = new List<DailyReward>();
			foreach (Hashtable tab in rewardListArrayList)
			{
				DailyReward drObj = new DailyReward();
				drObj.LoadFromHashtable(tab);
				dailyRewardList.Add(drObj);
			}
			//Make sure the rewards are ordered by day from first to last.
			dailyRewardList.Sort(compareDailyRewardObj);
		}
	}
	
	private static int compareDailyRewardObj(DailyReward d1, DailyReward d2)
	{
		// Subtracting the days sorts in ascending order, so rewards for days 3, 1, 2 come out as
		// 1, 2, 3.
		return d1.day - d2.day;		
	}
}
