/*
 * Loads a team's name, badge, XP, PvP points, pending challenges and skills from a hashtable, then
 * rebuilds its member lists. Users and bots under "members" both go into TeamMembers, users first,
 * and "substitute" bots go into substituteBots. A creator object chosen for each kind turns every
 * entry into an AvatarInformation. Missing keys fall back to defaults.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class TeamInformation : BaseContainer
{
	public string Name = "My Team Name";
	public int Badge;
	public int XP = 1;
	public List<AvatarInformation> TeamMembers = new List<AvatarInformation>();
	public List<AvatarInformation> substituteBots = new List<AvatarInformation>();
	public SkillInformation SkillsInfo = new SkillInformation();
	public int pvp;
	public int pendingChallenges;
	
	public TournamentReward tournamentReward;
	
	private const string TEAM_MEMBERS_HASHTABLE_KEY = "members";
	
	
	
	
	
	public override void LoadFromHashtable( Hashtable table )
	{		
		pendingChallenges = 0;
		
		CreateBasicInformation(table);
		GetTeamMembersList(table);
		
	}
	
	
	
	
	
	private void CreateBasicInformation(Hashtable table)
	{
		// Numbers are unboxed as doubles and truncated, so a missing "xp" gives 1 and 12.7 gives
		// 12. The default name here is not the field initializer's.
		Name 		= (string)Helpers.ReturnHashtableValue( table, "teamname", "My Team" );
		Badge		= (int)(System.Double)Helpers.ReturnHashtableValue( table, "badge", 0d );
		XP 			= (int)(System.Double)Helpers.ReturnHashtableValue( table, "xp", 1d );
		pvp			= (int)(System.Double)Helpers.ReturnHashtableValue( table, "pvppoints", 0d );
		pendingChallenges = (int)(System.Double)Helpers.ReturnHashtableValue( table, "pendingchallenges", 0d );
		SkillsInfo.LoadFromHashtable( (Hashtable)Helpers.ReturnHashtableValue( table, "stats", new Hashtable() ) );
	}
	
	

	
	private void GetTeamMembersList(Hashtable table)
	{		
		// Without a "members" key both current lists are kept unchanged.
		if(table.ContainsKey(TEAM_MEMBERS_HASHTABLE_KEY))
		{		
			Hashtable teamTable = (Hashtable)Helpers.ReturnHashtableValue( table, TEAM_MEMBERS_HASHTABLE_KEY, new Hashtable() );
			// Both rosters are cleared before the new entries are added.
			TeamMembers.Clear();
			substituteBots.Clear();
			
			// Call order sets the roster order: all users first, then the team bots.
			AddUsersToTeam(teamTable);
			AddBotsToTeam(teamTable);
			AddBotsToSubstitutePosition(teamTable);
		}
	}
		
	
	
	
	private void AddUsersToTeam(Hashtable teamMembers)
	{
        ArrayList userTable = (ArrayList)Helpers.ReturnHashtableValue( teamMembers, "users", new ArrayList());
		AddMembersToList(userTable, new AvatarUserContainer(), TeamMembers);
	}
	

	
	private void AddBotsToTeam(Hashtable teamMembers)
	{
		ArrayList botsTable = (ArrayList)Helpers.ReturnHashtableValue( teamMembers, "bots", new ArrayList() );
		AddMembersToList(botsTable, new AvatarBotContainer(), TeamMembers);
	}		
	
	

	
	private void AddBotsToSubstitutePosition(Hashtable teamMembers)
	{
		ArrayList botsTable = (ArrayList)Helpers.ReturnHashtableValue(teamMembers, "substitute", new ArrayList());
		AddMembersToList(botsTable, new AvatarBotContainer(), substituteBots);
	}		
		



	private void AddMembersToList(ArrayList membersList, IAvatarCreator avatarCreatorInterface, List<AvatarInformation> listOfMembers)
	{
		// Every element must be a Hashtable; each becomes one avatar, appended in input order.
		foreach ( Hashtable item in membersList )
		{
            AvatarInformation avatar = avatarCreatorInterface.CreateAvatarInformation(item);
            listOfMembers.Add(avatar);
		}
	}
	

}
