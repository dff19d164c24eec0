/*
 * Loads a gang's story-mode progress: current match, total matches, energy cost, finished flag,
 * currency rewards and boosts. The reward list and the boost list are created again on every load,
 * so a reload replaces earlier data instead of adding to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StoryProgressInformation : BaseContainer
{
	private const string BOOST_HASTTABLE_KEY 			= "boosts";
	
    public GangName gang;
    public int match = 0;
    public int totalmatches = 0;
    public int energycost = 0;
    public List<CurrencyInfo> rewards;
    public int trainedMatches;
    public bool finished = false;
	public BoostInfoList boostInfoList;

    /// <summary>
    /// Load a story progress information from a hashtable
    /// </summary>
    /// <param name="table">The hastable to load the story progress information from</param>
    public override void LoadFromHashtable(Hashtable table)
    {
        // Missing values fall back to gang value 1, match 0, 6 total matches and an energy cost of
        // 1.
        gang            		= (GangName)(int)(double) Helpers.ReturnHashtableValue(table, "gangid", 1d);
        match   				= (int) (double) Helpers.ReturnHashtableValue(table, "match", 0d);
        totalmatches  			= (int) (double) Helpers.ReturnHashtableValue(table, "totalmatches", 6d);
        energycost      		= (int) (double) Helpers.ReturnHashtableValue(table, "energycost", 1d);
        finished        		= (bool) Helpers.ReturnHashtableValue(table, "finished", false);

        rewards = new List<CurrencyInfo>();
        ArrayList rewardlist    = (ArrayList)Helpers.ReturnHashtableValue(table, "rewards", new ArrayList());
        // Every reward element must be a Hashtable, or the foreach cast throws.
        foreach (Hashtable currenty in rewardlist)
        {
            CurrencyInfo info = new CurrencyInfo();
            info.LoadFromHashtable(currenty);

            rewards.Add(info);
        }
        
        // When the response has no boosts array, boostInfoList is loaded from an empty ArrayList,
        // so it is never null after loading.
        boostInfoList = new BoostInfoList();
        boostInfoList.LoadFromArrayList((ArrayList) Helpers.ReturnHashtableValue(table, BOOST_HASTTABLE_KEY, new ArrayList()));
    }
}
