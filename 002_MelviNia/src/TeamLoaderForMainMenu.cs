using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the user's team for the main menu and builds its avatars one after another: the
/// captain (the user) first, then each teammate on the field (a friend or an active bot).
/// </summary>
public class TeamLoaderForMainMenu
{
	public Action<TeamLoaderForMainMenu, MelviNia.GameSimulation.TeamSkills, int> SucceededEvent;

	private OnlineTeamInfoService teamInfoService;

	private TeamInformation team;

	private List<AvatarInformation> avatarsToCreate = new List<AvatarInformation>();

	private int createdAvatars;

	public MainMenuAvatars Avatars { get; private set; }

	public IEnumerable<AvatarInformation> TeamMembers
	{
		get
		{
			return team.TeamMembers;
		}
	}

	public TeamLoaderForMainMenu()
	{
		Avatars = new MainMenuAvatars();
	}

	public void Start(MonoBehaviour caller)
	{
		teamInfoService = new OnlineTeamInfoService();
		teamInfoService.SucceededEvent += OnTeamInfoReceived;
		teamInfoService.StartService(caller);
	}

	/// <summary>
	/// Lets go of the loading service and handlers; the team and avatars stay.
	/// </summary>
	public void Dispose()
	{
		if (teamInfoService != null)
		{
			teamInfoService.SucceededEvent -= OnTeamInfoReceived;
			teamInfoService = null;
		}
		if (AvatarFactory.Instance != null)
		{
			AvatarFactory.Instance.AvatarCreated -= OnAvatarCreated;
		}
	}

	public void AddTeamMember(AvatarInformation member)
	{
		team.TeamMembers.Add(member);
	}

	public void RemoveTeamMember(AvatarInformation member)
	{
		team.TeamMembers.RemoveAll(m => m.ID == member.ID);
	}

	/// <summary>
	/// Null when no member has this id.
	/// </summary>
	public AvatarInformation GetTeamMemberById(int id)
	{
		return team.TeamMembers.Find(m => m.ID == id.ToString());
	}

	public void ActiveAvatarInformation(AvatarInformation member)
	{
		SetActive(member, true);
	}

	public void DesactiveAvatarInformation(AvatarInformation member)
	{
		SetActive(member, false);
	}

	private void SetActive(AvatarInformation member, bool active)
	{
		if (member != null)
		{
			AvatarInformation teamMember = team.TeamMembers.Find(m => m.ID == member.ID);
			if (teamMember != null)
			{
				teamMember.isActive = active;
			}
		}
	}

	private void OnTeamInfoReceived()
	{
		teamInfoService.SucceededEvent -= OnTeamInfoReceived;
		team = (TeamInformation)teamInfoService.Info;
		// Benched bots are members too: the roster lists them to swap in or dismiss.
		team.TeamMembers.AddRange(team.substituteBots);

		AvatarInformation captain = team.TeamMembers.Find(m => m.ID == GlobalParams.Instance.UserID);
		if (captain == null && team.TeamMembers.Count > 0)
		{
			captain = team.TeamMembers[0];
		}
		if (captain != null)
		{
			avatarsToCreate.Add(captain);
		}
		foreach (AvatarInformation member in team.TeamMembers)
		{
			if (member != captain && (member.isActive || Helpers.IsValidId(member.facebookId)))
			{
				avatarsToCreate.Add(member);
			}
		}
		AvatarFactory.Instance.AvatarCreated += OnAvatarCreated;
		CreateNextAvatar();
	}

	private void CreateNextAvatar()
	{
		if (createdAvatars < avatarsToCreate.Count)
		{
			AvatarFactory.Instance.CreateAvatar(avatarsToCreate[createdAvatars], AvatarInitType.MainMenu);
			return;
		}
		AvatarFactory.Instance.AvatarCreated -= OnAvatarCreated;
		if (SucceededEvent != null)
		{
			SucceededEvent(this, team.SkillsInfo.skills, team.pendingChallenges);
		}
	}

	private void OnAvatarCreated(AvatarInformation info, GameObject avatarObject)
	{
		MainMenuAvatar avatar = avatarObject.GetComponent<MainMenuAvatar>();
		if (createdAvatars == 0)
		{
			Avatars.Captain = avatar;
		}
		else
		{
			Avatars.AddTeamMate(avatar);
		}
		createdAvatars++;
		CreateNextAvatar();
	}
}
