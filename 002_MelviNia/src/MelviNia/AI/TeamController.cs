using System;
using System.Collections.Generic;
using System.Linq;
using MelviNia.Maths;
using MelviNia.Config;
using MelviNia.GameSimulation;

namespace MelviNia.AI
{
	/// <summary>
	/// Controls the team behaviours and players behaviours when no human player is in control of them.
	/// </summary>
	[Serializable]
	public class TeamController
	{
		/// <summary>
		/// Not serialized, so a deserialized controller has a null team.
		/// </summary>
		[NonSerialized]
		private SimTeam simTeam;
		/// <summary>
		/// Cached per role and rebuilt only when the member count changes.
		/// </summary>
		private List<Vector> offensiveFormationPoints = new List<Vector>();
		private List<Vector> defensiveFormationPoints = new List<Vector>();
		
		/// <summary>
		/// The negative start forces a pick on the first step without a ball carrier.
		/// </summary>
		private float activePlayerAutoChangeTimeLeft = -1.0f;

		public TeamController(SimTeam _simTeam)
		{
			simTeam = _simTeam;
			simTeam.GameSim.Logger.Log("New Team Controller created for: " + simTeam.Side, Config.SupressedLogConfigKey.AI);
		}

		public SimTeam SimTeam { get { return simTeam; } }

		/// <summary>
		/// A loose ball decides by its half. A team whose goal is at the left (negative z, as the
		/// formation points place it) attacks when the ball is at positive z.
		/// </summary>
		public bool IsInAttackingRole {
			get { 
				if (simTeam.GameSim.Ball.OwnerTeamSide == TeamSides.None)
				{
					// Nobody has the ball: go to defensive or attacking role depending on the ball position
					if (simTeam.GameSim.Ball.Position.z > 0.0f)
						return simTeam.IsOwnGoalAtLeft;
					else
						return !simTeam.IsOwnGoalAtLeft;
				}

				// Somebody has the ball
				return simTeam.GameSim.Ball.OwnerTeamSide == simTeam.Side;
			}
		}

		/// <summary>
		/// First member moving to receive a pass, or null. The opposing controller reads this to
		/// decide whom to mark.
		/// </summary>
		public SimPlayer CurrentPassReceiver {
			get {
				foreach (var player in simTeam.Members)
				{
					if (player.BotController.MovementType == MovementType.TowardPointForReceivingPass)
						return player;
				}

				return null;
			}
		}

		public SimPlayer CurrentGoalCoverer {
			get {
				foreach (var player in simTeam.Members)
				{
					if (player.BotController.IsCoveringGoal)
						return player;
				}

				return null;
			}
		}

		public SimPlayer ActivePlayer { get; private set; }

		/// <summary>
		/// Ground point between own goal and ball, at most CoveringGoalDistToGoal from the goal.
		/// With 4 and the ball 10 away, it lies 4 units toward the ball; a nearer ball gives the
		/// ball position itself. Height is dropped.
		/// </summary>
		public Vector GetShotInterceptionPoint()
		{
			Vector2D ballPos2D = simTeam.GameSim.Ball.Position.ToVector2D();
			Vector2D goalPos2D = simTeam.OwnGoalPosition.ToVector2D();

			float distToGoalPos = Vector2D.Distance(goalPos2D, ballPos2D);

			if (distToGoalPos > simTeam.GameSim.Config.ai.CoveringGoalDistToGoal)
			{
				Vector2D dir = ballPos2D - goalPos2D;
				dir.Size = simTeam.GameSim.Config.ai.CoveringGoalDistToGoal;

				return (goalPos2D + dir).ToVector3D();
			}
			else
			{
				return ballPos2D.ToVector3D();
			}
		}

		public void Step(float deltaTime)
		{
			// The role is sampled once so all three updates agree within the step.
			bool _isInAttackingRole = IsInAttackingRole;
			
			// Update player to control
			UpdateActivePlayer(deltaTime);

			// Update behaviours
			AssignAutoMovementBehaviours(_isInAttackingRole); // Should always be called AFTER UpdateActivePlayer

			// Update intelligent formations
			UpdateFormationRoles(_isInAttackingRole); // Should always be called AFTER AssignAutoMovementBehaviours
		}

		private void UpdateActivePlayer(float deltaTime)
		{
			// Our own ball carrier is always active; otherwise the choice is kept until the timer
			// runs out.
			SimPlayer forcedActivePlayer = GetForcedActivePlayer();

			if (forcedActivePlayer != null)
			{
				ActivePlayer = forcedActivePlayer;
			}
			else
			{
				activePlayerAutoChangeTimeLeft -= deltaTime;

				if (activePlayerAutoChangeTimeLeft < 0.0f || simTeam.HumanPlayerSimulator != null || ActivePlayer == null) // Human player simulator must be always active (pick-up and move support)
				{
					ActivePlayer = GetBestPlayerToBecomeActive(true);

					activePlayerAutoChangeTimeLeft = simTeam.GameSim.Config.ai.activePlayerAutoChangeInterval;
				}
			}
		}

		private SimPlayer GetForcedActivePlayer()
		{
			SimBall ball = simTeam.GameSim.Ball;

			if (ball.Owner != null && ball.Owner.SimTeam == simTeam)
			{
				return ball.Owner; // Has ball: forcing one to be active
			}

			return null;
		}

		/// <summary>
		/// When attacking, the target is the ball. When defending, it is a point 2 units from the
		/// ball toward our goal, or, once the ball is within 2 units of the goal, the available
		/// goal coverer or the goal itself.
		/// </summary>
		public SimPlayer GetBestPlayerToBecomeActive(bool preferTheCurrentActivePlayer)
		{
			SimBall ball = simTeam.GameSim.Ball;

			Vector targetPosition;
			
			if (!IsInAttackingRole)
			{
				// In defensive mode
				Vector goalPosition = simTeam.OwnGoalPosition;

				Vector vecToGoal = goalPosition - ball.Position;
				float distToGoal = vecToGoal.Size;

				if (distToGoal > 2.0f)
				{
					// Ball is in opponents side: try to block it
					vecToGoal /= distToGoal; // Normalize

					targetPosition = ball.Position + vecToGoal * 2.0f;
				}
				else
				{
					// Ball is in our side: try to cover the goal

					SimPlayer currentGoalCoverer = CurrentGoalCoverer;

					if (currentGoalCoverer != null && currentGoalCoverer.IsAvailable)
					{
						// There is a goal coverer available: take control of it
						return currentGoalCoverer;
					}

					targetPosition = goalPosition;
				}
			}
			else
			{
				// In attacking mode
				targetPosition = ball.Position;
			}

			// Pick the best or closest player for the target position
			float distance;

			SimPlayer bestAvailablePlayer = GetClosestPlayerToPoint(targetPosition, true, false, out distance);

			if (bestAvailablePlayer == null)
			{
				// Falls back to all members; null only for an empty team.
				bestAvailablePlayer = GetClosestPlayerToPoint(targetPosition, false, false, out distance); // If no player is available, get the closest player regardless of its availability
			}

			if (ActivePlayer == null || !ActivePlayer.IsAvailable || ActivePlayer == bestAvailablePlayer)
				return bestAvailablePlayer; // No previous player or it has already changed
			else
			{
				if (!preferTheCurrentActivePlayer)
					return bestAvailablePlayer; // Don't prefer it
				else
				{
					// Check if the previously active player is "close" to the target position
					float prevPlayerdistance = Vector.Distance2D(targetPosition, ActivePlayer.Position);

					// Hysteresis: the current player stays while it is no more than twice as far
					// as the best one. With the best at 3, a current player at 5.5 stays, while
					// one at 6.5 is replaced.
					if (prevPlayerdistance > distance * 2.0f)
						return bestAvailablePlayer; // It's not close: change it
					else
						return ActivePlayer; // It's close: keep it as the active player
				}
			}
		}

		/// <summary>
		/// Ignores non-members and the current player. A manual pick holds for
		/// activePlayerAutoChangeIntervalAfterManualChange, though a ball carrier still overrides
		/// it next step.
		/// </summary>
		public void TrySetPlayerAsActive(SimPlayer player)
		{
			if (simTeam.Members.Contains(player))
			{
				if (player != ActivePlayer)
				{
					this.ActivePlayer = player;

					this.activePlayerAutoChangeTimeLeft = simTeam.GameSim.Config.ai.activePlayerAutoChangeIntervalAfterManualChange;
				}
			}
		}

		/// <summary>
		/// Slides the formation point within its rectangle by where the ball lies across the field.
		/// With width 20 and the ball at x = 5, xPct is 0.75, so a 4-wide rectangle puts the point
		/// 1 unit right of centre. A ball beyond the field edges pushes the point outside the
		/// rectangle; y stays 0.
		/// </summary>
		public static Vector GetFormationPosition(Vector center, ConfigContainer config, Vector ballPosition)
		{
			Rect formationRect = GetFormationRectangle(center, config);

			float fieldWidth = config.field.FieldWidth;
			float fieldLength = config.field.FieldLength;

			float xPct = (ballPosition.x + fieldWidth * 0.5f) / fieldWidth;
			float zPct = (ballPosition.z + fieldLength * 0.5f) / fieldLength;

			return new Vector()
			{
				x = formationRect.MinPoint.x + (formationRect.MaxPoint.x - formationRect.MinPoint.x) * xPct,
				z = formationRect.MinPoint.y + (formationRect.MaxPoint.y - formationRect.MinPoint.y) * zPct
			};
		}

		public static Rect GetFormationRectangle(Vector center, ConfigContainer config)
		{
			float xSize = config.ai.FormationPosXSize;
			float zSize = config.ai.FormationPosZSize;

			// Rect stores the z axis as its y.
			return new Rect(center.x - xSize * 0.5f, center.z - zSize * 0.5f, xSize, zSize);
		}

		/// <summary>
		/// Only members whose MovementType is Auto get new behaviours; others keep what they are
		/// doing.
		/// </summary>
		private void AssignAutoMovementBehaviours(bool isAttaking)
		{
			if (isAttaking)
			{
				SimPlayer playerToGoTowardsBall = null;

				if (simTeam.GameSim.Ball.Owner == null)
				{
					// Nobody has ball: let a player go to it
					float minDist = 999.0f;

					// The 999 start caps the search, so a ball farther than that from every Auto
					// member is chased by nobody.
					foreach (SimPlayer player in simTeam.Members)
					{
						if (player.BotController.MovementType == MovementType.Auto) // Don't pick players who are already rushing somewhere
						{
							float distToBall = (simTeam.GameSim.Ball.Position - player.Position).Size;
							if (distToBall < minDist)
							{
								minDist = distToBall;
								playerToGoTowardsBall = player;
							}
						}
						else if (player.BotController.MovementType == MovementType.TowardPointForReceivingPass)
						{
							playerToGoTowardsBall = player;

							break; // Pass receiver has always preference walking towards the ball
						}
					}
				}
				else
				{
					playerToGoTowardsBall = simTeam.GameSim.Ball.Owner;
				}

				foreach (SimPlayer player in simTeam.Members)
				{
					if (player.BotController.MovementType == MovementType.Auto)
					{
						if (player == playerToGoTowardsBall)
						{
							if (!player.HasBall) // Do not move toward ball if player has it
							{
								player.BotController.AutoMoveBehavior = AutoMovementBehavior.ChasingBall; // Associate the ball
							}
						}
						else
						{
							player.BotController.AutoMoveBehavior = AutoMovementBehavior.MovingInFormationRolePosition;
						}
					}
				}
			}
			else
			{
				// Defensive mode

				// 1) Interception point position
				Vector shotInterceptionPointPos = GetShotInterceptionPoint();

				// 2) Which one is covering the goal?
				SimPlayer playerToCoverGoal = GetClosestPlayerToPoint(shotInterceptionPointPos, true, true);

				// 3) First player to support the tackle
				SimPlayer playerToSupportTackle = null;
				// The goal coverer excludes unavailable members and those movement-blocked for
				// over 3.
				SimPlayer playerToTakePass = null; // Cover in case there is a pass

				SimPlayer opponentWithBall = null;

				// 4) Find the opponent with the ball
				if (simTeam.GameSim.Ball.Owner != null)
				{
					opponentWithBall = simTeam.GameSim.Ball.Owner;
				}
				else
				{
					// A loose ball heading to a rival receiver is treated as his.
					opponentWithBall = simTeam.OpponentTeam.TeamController.CurrentPassReceiver;
				}
					
				if (opponentWithBall != null)
				{
					// Tackle support is the available member nearest the ball, other than the goal
					// coverer.
					float closerDistToOwnerSq = float.MaxValue;

					foreach (SimPlayer player in simTeam.Members)
					{
						if (player.IsAvailable && player != playerToCoverGoal)
						{
							float distToOwnerSq = (simTeam.GameSim.Ball.Position - player.Position).SizeSq;

							if (distToOwnerSq < closerDistToOwnerSq)
							{
								closerDistToOwnerSq = distToOwnerSq;

								playerToSupportTackle = player;
							}
						}
					}
				}

				// 5) Find another player to cover a pass
				if (playerToSupportTackle == null)
				{
					// Reached when no rival holds or is receiving the ball, or no member besides
					// the goal coverer is available.
					float closerDistToBallSq = float.MaxValue;

					foreach (SimPlayer player in simTeam.Members)
					{
						if (player.IsAvailable && player != playerToCoverGoal)
						{
							float distToBallSq = (simTeam.GameSim.Ball.Position - player.Position).SizeSq;

							if (distToBallSq < closerDistToBallSq)
							{
								closerDistToBallSq = distToBallSq;

								playerToTakePass = player;
							}
						}
					}
				}

				foreach (SimPlayer player in simTeam.Members)
				{
					if (player.BotController.MovementType == MovementType.Auto)
					{
						if (player == playerToCoverGoal)
						{
							player.BotController.AutoMoveBehavior = AutoMovementBehavior.CoveringOwnGoal;
						}
						else if (player == playerToSupportTackle)
						{
							player.BotController.CoverNearbyRival(opponentWithBall); // Cover him just in case he wants to shoot again
						}
						else if (player == playerToTakePass)
						{
							player.BotController.AutoMoveBehavior = AutoMovementBehavior.ChasingBall;
						}
						else
						{
							Vector formationPositionCenter = GetFormationPosition(player.BotController.FormationPositionCenter, player.GameSim.Config, player.GameSim.Ball.Position);

							float distTogetherRivalDef;
							SimPlayer opponentToCover = player.SimTeam.OpponentTeam.TeamController.GetClosestPlayerToPoint(formationPositionCenter, false, false, out distTogetherRivalDef); // Check if there is an opponent close to us (to play zone defense)

							// Zone defence: mark the nearest rival within CoverRivalAreaRadius of
							// this member's formation point; an existing marking is not restarted.
							if (opponentToCover != null && distTogetherRivalDef < simTeam.GameSim.Config.ai.CoverRivalAreaRadius)
							{
								if (player.BotController.AutoMoveBehavior != AutoMovementBehavior.CoveringNearbyRival)
								{
									player.BotController.CoverNearbyRival(opponentToCover);
								}
							}
							else
							{
								player.BotController.AutoMoveBehavior = AutoMovementBehavior.MovingInFormationRolePosition;
							}
						}
					}
				}
			}
		}

		public SimPlayer GetClosestPlayerToPoint(Vector point, bool onlyAvailablePlayers, bool ignoreMovementBlockedPlayers)
		{
			float distance;
			return GetClosestPlayerToPoint(point, onlyAvailablePlayers, ignoreMovementBlockedPlayers, false, out distance);
		}

		public SimPlayer GetClosestPlayerToPoint(Vector point, bool onlyAvailablePlayers, bool ignoreMovementBlockedPlayers, out float distance)
		{
			return GetClosestPlayerToPoint(point, onlyAvailablePlayers, ignoreMovementBlockedPlayers, false, out distance);
		}

		public SimPlayer GetClosestPlayerToPoint(Vector point, bool onlyAvailablePlayers, bool ignoreMovementBlockedPlayers, bool onlyPlayersWhoCanStartActions)
		{
			float distance;
			return GetClosestPlayerToPoint(point, onlyAvailablePlayers, ignoreMovementBlockedPlayers, onlyPlayersWhoCanStartActions, out distance);
		}

		/// <summary>
		/// Returns null with distance float.MaxValue when no member passes the filters. Ties keep
		/// the earlier member, and distance is 3D.
		/// </summary>
		public SimPlayer GetClosestPlayerToPoint(Vector point, bool onlyAvailablePlayers, bool ignoreMovementBlockedPlayers, bool onlyPlayersWhoCanStartActions, out float distance)
		{
			distance = float.MaxValue;

			SimPlayer bestPlayer = null;

			foreach (SimPlayer player in simTeam.Members)
			{
				if (onlyAvailablePlayers && !player.IsAvailable)
				{
					continue;
				}

				if (onlyPlayersWhoCanStartActions && !player.CanStartAnimActionsNow)
				{
					continue;
				}

				if (ignoreMovementBlockedPlayers && player.MovementBlockedTime > 3.0f)
				{
					continue;
				}

				float playerDist = (point - player.Position).Size;

				if (distance > playerDist)
				{
					bestPlayer = player;
					distance = playerDist;
				}
			}

			return bestPlayer;
		}

		/// <summary>
		/// Role counts are truncated from the configured ratios, and the remainder goes to
		/// attackers (offensive) or defenders. For example, 5 members with a 2/1/1 defence truncate
		/// 2.5/1.25/1.25 to 2/1/1, and the spare makes 3 defenders.
		/// </summary>
		private List<Vector> CalcFormationPoints(bool offensive)
		{
			// Configured positions are supposed to be for one team (left side); instead we should use the normalized positions for each team side
			int numDefenders = 0;
			int numMidfielders = 0;
			int numAttackers = 0;

			if (offensive)
			{
				TeamFormationDefinition def = simTeam.GameSim.Config.ai.offensiveFormation;

				numDefenders = (int)(simTeam.Members.Count * def.NormalizedNumDefenders);
				numMidfielders = (int)(simTeam.Members.Count * def.NormalizedNumMidfielders);
				numAttackers = (int)(simTeam.Members.Count * def.NormalizedNumAttackers);

				while (numDefenders + numMidfielders + numAttackers < simTeam.Members.Count)
				{
					numAttackers++; // Add remaining players as attackers
				}
			}
			else
			{
				TeamFormationDefinition def = simTeam.GameSim.Config.ai.defensiveFormation;

				numDefenders = (int)(simTeam.Members.Count * def.NormalizedNumDefenders);
				numMidfielders = (int)(simTeam.Members.Count * def.NormalizedNumMidfielders);
				numAttackers = (int)(simTeam.Members.Count * def.NormalizedNumAttackers);

				while (numDefenders + numMidfielders + numAttackers < simTeam.Members.Count)
				{
					numDefenders++; // Add remaining players as defenders
				}
			}

			float fieldWidth = simTeam.GameSim.Config.field.FieldWidth;
			float fieldLength = simTeam.GameSim.Config.field.FieldLength;

			List<Vector> playerPosList = new List<Vector>();

			// Each line spaces its players evenly across the width, so 3 on a 20-wide field sit at
			// x = -5, 0, 5. For a left-side team, lines are at z = -L/4, 0 and +L/4.
			for (int i = 0; i < numDefenders; i++)
			{
				Vector defPos = new Vector()
				{
					x = fieldWidth * -0.5f + fieldWidth / (numDefenders + 1) * (1 + i),
					z = fieldLength * (-0.5f + 1.0f * 0.25f/*1.0/4 = mid-way between 0 (mid) and -0.5 (goal) positions*/)
				};

				playerPosList.Add(defPos);
			}

			for (int i = 0; i < numMidfielders; i++)
			{
				Vector midPos = new Vector()
				{
					x = fieldWidth * -0.5f + fieldWidth / (numMidfielders + 1) * (1 + i),
					z = 0
				};

				playerPosList.Add(midPos);
			}

			for (int i = 0; i < numAttackers; i++)
			{
				Vector atkPos = new Vector()
				{
					x = fieldWidth * -0.5f + fieldWidth / (numAttackers + 1) * (1 + i),
					z = fieldLength * (-0.5f + 3.0f * 0.25f/*Mid-way between 0 (mid) and 0.5 (goal) positions*/)
				};

				playerPosList.Add(atkPos);
			}

			// Negating the whole vector mirrors x as well as z for the right-side team.
			if (!simTeam.IsOwnGoalAtLeft)
			{
				// Mirror positions
				for (int i = 0; i < playerPosList.Count; i++)
				{
					playerPosList[i] *= -1.0f;
				}
			}

			return playerPosList;
		}

		private void UpdateFormationRoles(bool isAttacking)
		{
			List<Vector> availablePosList = new List<Vector>();

			// Check for pos recalculation
			if (isAttacking)
			{
				if (simTeam.Members.Count != offensiveFormationPoints.Count)
				{
					offensiveFormationPoints = CalcFormationPoints(true);
				}

				availablePosList.AddRange(offensiveFormationPoints);
			}
			else
			{
				if (simTeam.Members.Count != defensiveFormationPoints.Count)
				{
					defensiveFormationPoints = CalcFormationPoints(false);
				}

				availablePosList.AddRange(defensiveFormationPoints);
			}

			// Create permutations of points
			List<List<Vector>> posPermutations = new List<List<Vector>>();

			// Four orderings are tried: as-is, reversed, reversed then rotated by one, and that
			// reversed. This needs at least one point, so a non-empty team.
			posPermutations.Add(new List<Vector>(availablePosList)); // Normal: closest position-player

			availablePosList.Reverse();
			posPermutations.Add(new List<Vector>(availablePosList)); // Reverse: farthest position-player

			// Rotate: last -> to first position
			Vector lastPos = availablePosList[0];
			availablePosList.RemoveAt(0);
			availablePosList.Add(lastPos);

			posPermutations.Add(new List<Vector>(availablePosList));

			// First -> to last (so first must be available now)
			availablePosList.Reverse();
			posPermutations.Add(new List<Vector>(availablePosList));

			// Check all permutations and pick the best
			float bestScore = float.MaxValue;
			int bestPermutationIndex = -1;

			for (int j = 0; j < posPermutations.Count; j++)
			{
				// Score is the sum of squared distances from each member's expected position to
				// its ball-shifted role position; the lowest wins, and the earlier ordering wins
				// ties.
				float currentScore = 0.0f;

				for (int i = 0; i < simTeam.Members.Count; i++)
				{
					// Estimate where the player will be
					Vector currentPos;
					if (simTeam.Members[i].BotController.MovementType == MovementType.Auto)
					{
						currentPos = simTeam.Members[i].BasePosition;
					}
					else
					{
						currentPos = simTeam.Members[i].BasePosition + (simTeam.Members[i].BotController.MovementTarget - simTeam.Members[i].BasePosition) * 0.8f; // Move as if it had already approached most of the way to its movement target
					}

					Vector posOfRole = GetFormationPosition(posPermutations[j][i], simTeam.GameSim.Config, SimTeam.GameSim.Ball.Position);

					currentScore += (currentPos - posOfRole).SizeSq;
				}

				if (currentScore < bestScore)
				{
					bestPermutationIndex = j;
					bestScore = currentScore;
				}
			}

			// Assign the role to each permutation
			if (bestPermutationIndex != -1)
			{
				for (int i = 0; i < simTeam.Members.Count; i++)
				{
					if (simTeam.Members[i].BotController.MovementType != MovementType.Auto || simTeam.Members[i].BotController.AutoMoveBehavior != AutoMovementBehavior.CoveringNearbyRival) // Do not change it if player is automatically covering a rival
					{
						simTeam.Members[i].BotController.FormationPositionCenter = posPermutations[bestPermutationIndex][i];
					}
				}
			}
		}

		/// <summary>
		/// Re-picks at once with no time elapsed so a removed player does not stay active.
		/// </summary>
		public void OnMemberRemoved(SimPlayer member)
		{
			if (member == this.ActivePlayer)
			{
				this.ActivePlayer = null;

				this.UpdateActivePlayer(0.0f);
			}
		}
	}
}
