/*
 * Holds AI tuning data: formation role counts and the distance, angle and timing settings read by
 * the team controller. Role counts become fractions of their total, which TeamController
 * multiplies by the team size and truncates, adding any leftover players as attackers or
 * defenders.
 */
using MelviNia.Maths;
using System;

namespace MelviNia.Config
{
	[Serializable]
	public class TeamFormationDefinition
	{
		public int numDefenders = 0;
		public int numMidfielders = 0;
		public int numAttackers = 0;

		/// <summary>
		/// Example: 2 defenders, 2 midfielders and 1 attacker give 0.4, 0.4 and 0.2; a four-player
		/// team truncates these to 1, 1 and 0 before adding leftovers.
		/// </summary>
		public float NormalizedNumDefenders { get { return (float)numDefenders / (float)(numDefenders + numMidfielders + numAttackers); } }

		public float NormalizedNumMidfielders { get { return (float)numMidfielders / (float)(numDefenders + numMidfielders + numAttackers); } }

		public float NormalizedNumAttackers { get { return (float)numAttackers / (float)(numDefenders + numMidfielders + numAttackers); } }
	}

	[Serializable]
	public class AIConfigs
	{
		public TeamFormationDefinition defensiveFormation;
		public TeamFormationDefinition offensiveFormation;

		/// <summary>
		/// Beyond this distance from the own goal, the shot interception point is placed this far
		/// along the line from goal to ball; any closer, it is the ball itself.
		/// </summary>
		public float CoveringGoalDistToGoal = 4.0f;
		public float ReachTargetDistanceCoveringGoal = 1.75f;
		public float ReachTargetDistanceCoveringRival = 0.5f;
		public float ReachTargetDistanceGoingToFormation = 2.0f;
		public float ReachTargetDistance = 1.04f;
		public float ReachTargetDistanceBlocking = 0.25f;

		public float TackleMaxDist = 2.08f;
		public float MaxBallHeightForBlocking = 3.25f;
		public float MaxPlayerDistToBallForBlocking = 2.5f;
		public float ShotBlockAngle = 60.0f;
		public float ShotBlockAngleGoalCoverer = 60.0f;
		public float PassBlockAngle = 35.0f;
		public float PassBlockAngleGoalCoverer = 35.0f;
		public float CoverRivalAreaRadius = 5.0f; // Distance to start covering an enemy (zone defence)
		public float CoverRivalDistance = 2.0f; // Distance between opponent and covering player
		public float FormationRandomOffsetRange = 6.0f;
		public float FormationRandomOffsetWaitTime = 0.5f;
		public float FormationPosXSize = 4.0f;
		public float FormationPosZSize = 8.0f;
		public float KickOffRandomPosRange = 4.0f;
		/// <summary>
		/// Time between automatic active-player reselections; after a manual change the value below
		/// is used instead.
		/// </summary>
		public float activePlayerAutoChangeInterval = 1.5f;
		public float activePlayerAutoChangeIntervalAfterManualChange = 4.0f;
	}
}
