/*
 * Plain data holders for a challenge: the current opponent and score details, a friend entry
 * pairing a social-network record with an in-game one, and a skill type bound to its progress bar.
 */
using UnityEngine;
using System;
using MelviNia.GameSimulation;

[Serializable]
public class CurrentActiveChallengeInformation
{      
	public string opponentTalvaniaID;
	public string opponentUserID;
	public string opponentName;
	public string opponentTeamName;
	public string opponentFbPhotoUrl;
	public int opponentBadgeIndex;
	public TeamSkills opponentStats;
	public int myCurrentScore;
	public int opponentCurrentScore;
	public bool isFirstMatch;
}

public class ChallengeFriendsInformation
{
	public SocialNetworkFriend	socialNetworkFriendInfo;
	public ChallengeInformation	gameFriendInfo;
	/// <summary>
	/// Starts true, so an entry counts as a stranger until something sets it false.
	/// </summary>
	public bool 				isStranger = true;
}

[Serializable]
public class ChallengeSkills
{
	public SkillType type;
	public UIProgressBar progressBar;
}
