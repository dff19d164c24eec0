using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An encapsulating class for a list of leaderboard arraylists, which each
/// contains a hashtable
/// </summary>
[System.Serializable]
public class LeaderBoardInfoList : BaseContainer
{
	/// <summary>
	/// Loading appends to leaderBoardList without clearing it, so loading twice into the same
	/// instance doubles the entries.
	/// </summary>
	public int totalUsers = 0;
	public List<LeaderBoardInfo> leaderBoardList = new List<LeaderBoardInfo>();

	/// <summary>
	/// Load a list of leaderboard entries from a hashtable
	/// </summary>
	/// <param name="table">The hastable to load the list from</param>
	public override void LoadFromHashtable(Hashtable table)
	{
		// An absent "users" key gives an empty list, so the loop adds nothing and totalUsers may
		// still be non-zero.
		totalUsers 			= GetTotalUsers(table);
		ArrayList users 	= GetUsersList(table);

		// Each element must be a Hashtable; any other element type throws InvalidCastException in
		// the foreach cast.
		foreach (Hashtable user in users)
		{
			LeaderBoardInfo info = new LeaderBoardInfo();
			info.LoadFromHashtable(user);
			
			leaderBoardList.Add(info);
		}
	}

    /// <summary>
    /// Find leaderboard total users count
    /// </summary>
	private int GetTotalUsers(Hashtable results)
	{
		int totalUsers = 0;
		if (results.ContainsKey("total")) 
		{
			// The count arrives as a boxed double and must be unboxed as double before narrowing;
			// 1234.0 becomes 1234.
			double totalUsersDoubleConvertion = (double) Helpers.ReturnHashtableValue(results, "total", 0d);
			totalUsers = (int)totalUsersDoubleConvertion;
		}
		return totalUsers;
	}

    /// <summary>
    /// Find leaderboard ranking positions
    /// </summary>
	private ArrayList GetUsersList(Hashtable results)
	{
		if (results.ContainsKey("users"))
		{
			return (results["users"] as ArrayList);
		}
		return new ArrayList();
	}

    /// <summary>
    /// Finds the leaderboard entry with the given points
    /// </summary>
	public LeaderBoardInfo GetTeamInfo(string points)
	{
		foreach (LeaderBoardInfo info in leaderBoardList)
		{
			if (info.pvppoints.ToString() == points)
			{
				return info;
			}
		}
		return null;
	}

	

}


/// <summary>
/// This leaderboard information container class saves all the data needed for a leaderboard entry.
/// It also loads its information from the web server 
/// </summary>
[System.Serializable]
public class LeaderBoardInfo : BaseContainer
{
    public const string TEAM_HASHTABLE_KEY      = "teamname";
    public const string BADGE_HASHTABLE_KEY     = "badge";
    public const string PVPPOINTS_HASHTABLE_KEY = "pvppoints";
    public const string USERNAME_HASHTABLE_KEY  = "UserName";
    public const string INDEX_HASHTABLE_KEY     = "index";
    public const string TALVANIA_ID_HASHTABLE_KEY = "TalvaniaID";
    public const string USERS_HASHTABLE_KEY = "users";

    public int index = 0;
    public int pvppoints = 0;
    public int badge = 0;
    public string teamname;
    public string username;
    public string talvaniaId;

    /// <summary>
    /// Load a leaderboard entry from a hashtable
    /// </summary>
    /// <param name="table">The hastable to load the leaderboard entry from</param>
    public override void LoadFromHashtable(Hashtable table)
    {
        // These values arrive as strings, unlike most containers, so the defaults are strings too;
        // int.Parse throws FormatException on non-numeric text such as "".
        badge       = ToInt((string) Helpers.ReturnHashtableValue(table, BADGE_HASHTABLE_KEY, "0"));
        index       = ToInt((string) Helpers.ReturnHashtableValue(table, INDEX_HASHTABLE_KEY, "0"));
        pvppoints   = ToInt((string) Helpers.ReturnHashtableValue(table, PVPPOINTS_HASHTABLE_KEY, "0"));
        teamname    = (string) Helpers.ReturnHashtableValue(table, TEAM_HASHTABLE_KEY, "Team Name");
        username    = (string) Helpers.ReturnHashtableValue(table, USERNAME_HASHTABLE_KEY, "Player Name");
        talvaniaId    = (string) Helpers.ReturnHashtableValue(table, TALVANIA_ID_HASHTABLE_KEY, string.Empty);
        
    }

    private int ToInt(string number)
    {
        return int.Parse(number);
    }
}
