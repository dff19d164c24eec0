using System.Collections.Generic;
using UnityEngine;
using MelviNia.GameSimulation;

/// <summary>
/// What the match scene needs to know about the match it starts. LevelLoader keeps it across the
/// scene loads, so it is built by one of the Create methods before LoadMatchLevel.
/// </summary>
public class MatchInitializationInfo
{
	public MatchTypesEnum Type { get; private set; }
	public List<BoostType> Boosts { get; private set; }
	public GangName Gang { get; private set; }
	/// <summary>
	/// 1-based match of the gang in Rule the City, 0 for any other match.
	/// </summary>
	public int GangMatch { get; private set; }
	/// <summary>
	/// Resources names. A non-empty TutorialPrefabName marks a tutorial match.
	/// </summary>
	public string TutorialPrefabName { get; private set; }
	public string TutorialEndPrefabName { get; private set; }
	public Texture2D TeamLogo { get; private set; }
	public Texture2D OpponentLogo { get; private set; }
	public string OpponentTalvaniaId { get; private set; }
	public string OpponentName { get; private set; }
	public string OpponentTeamName { get; private set; }
	/// <summary>
	/// Set only for challenge matches.
	/// </summary>
	public CurrentActiveChallengeInformation ChallengeData { get; private set; }
	/// <summary>
	/// Set only for a sponsored match.
	/// </summary>
	public CampaignInformation CampaignData { get; private set; }

	/// <summary>
	/// The computer plays the rival team: every type but challenges and player versus player.
	/// </summary>
	public bool IsAgainstCpu
	{
		get { return Type != MatchTypesEnum.PlayChallenge && Type != MatchTypesEnum.PlayerVsPlayer; }
	}

	public MatchInitializationInfo()
	{
		Boosts = new List<BoostType>();
		OpponentTalvaniaId = string.Empty;
		TutorialPrefabName = string.Empty;
		TutorialEndPrefabName = string.Empty;
	}

	public static MatchInitializationInfo CreateRuleTheCityMatchInfo(GangName gang, int match, MatchDificultyEnum difficulty, int silverReward, Texture2D logo, Texture2D icon, List<BoostType> boosts)
	{
		MatchInitializationInfo info = CreatePlayerMatchInfo(MatchTypesEnum.RuleTheCity, boosts);
		info.Gang = gang;
		info.GangMatch = match;
		info.OpponentLogo = logo;
		return info;
	}

	public static MatchInitializationInfo CreatePvPMatchInfo(CurrentActiveChallengeInformation opponent, List<BoostType> boosts)
	{
		MatchInitializationInfo info = CreatePlayerMatchInfo(MatchTypesEnum.PlayerVsPlayer, boosts);
		info.OpponentTalvaniaId = opponent.opponentTalvaniaID;
		info.OpponentName = opponent.opponentName;
		info.OpponentTeamName = opponent.opponentTeamName;
		info.OpponentLogo = GlobalParams.Instance.TeamBadges[opponent.opponentBadgeIndex].Logo;
		return info;
	}

	/// <summary>
	/// A play-for-cash match against the computer; the difficulty picks the type.
	/// </summary>
	public static MatchInitializationInfo CreateExhibitionMatchInfo(MatchDificultyEnum difficulty, CurrencyInfo bet, List<BoostType> boosts)
	{
		MatchTypesEnum type = MatchTypesEnum.PlayForCashHard;
		if (difficulty == MatchDificultyEnum.Easy)
		{
			type = MatchTypesEnum.PlayForCashEasy;
		}
		else if (difficulty == MatchDificultyEnum.Medium)
		{
			type = MatchTypesEnum.PlayForCashMedium;
		}
		return CreatePlayerMatchInfo(type, boosts);
	}

	public static MatchInitializationInfo CreateTutorialMatchInfo(string tutorialPrefabName, string tutorialEndPrefabName)
	{
		MatchInitializationInfo info = new MatchInitializationInfo();
		info.Type = MatchTypesEnum.TutorialMatch;
		info.TutorialPrefabName = tutorialPrefabName;
		info.TutorialEndPrefabName = tutorialEndPrefabName;
		return info;
	}

	private static MatchInitializationInfo CreatePlayerMatchInfo(MatchTypesEnum type, List<BoostType> boosts)
	{
		MatchInitializationInfo info = new MatchInitializationInfo();
		info.Type = type;
		info.Boosts = boosts;
		info.TeamLogo = GlobalParams.Instance.GetCurrentBadge();
		return info;
	}
}
