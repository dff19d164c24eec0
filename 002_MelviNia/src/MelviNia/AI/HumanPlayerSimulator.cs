/*
 * Drives one team's active player with simple scripted decisions while the match is not using a
 * special camera, standing in for a human controller. Each Step first counts down a single action
 * cooldown, then CheckCooldownEvents may restart it on possession changes or on reactivation. Only
 * when the cooldown has run out and the player can start an animation does Step try, in order, a
 * power-up, then a kick, a power-up box, a pass or a tackle. Each action sets the player's
 * AnimAction or a movement target, and the kick, pass, tackle and power-up actions also restart
 * the cooldown, which paces decisions.
 */
using MelviNia.Config;
using MelviNia.GameSimulation;
using MelviNia.Maths;
using System;

namespace MelviNia.AI
{
	/// <summary>
	/// Simulates one of the human players controlling a character at random, when no AI logic is active.
	/// </summary>
	public class HumanPlayerSimulator
	{
		private TeamController teamController;
		/// <summary>
		/// Counts down by each step's deltaTime and may go negative; any value at or below zero
		/// allows an action.
		/// </summary>
		private float actionCooldownTimeLeft = 0.0f;
		/// <summary>
		/// Remembers IsActive from the previous step so that becoming active again can be detected.
		/// </summary>
		private bool wasActiveLastStep = false;
		
		/// <summary>
		/// Starts at None, so the first possession of the match does not trigger the possession
		/// cooldown.
		/// </summary>
		private TeamSides lastBallTeamSide = TeamSides.None;

		public HumanPlayerSimulator(TeamController _teamController)
		{
			teamController = _teamController;

			MatchSim.Logger.Log("New AI Human Player Simulator created", Config.SupressedLogConfigKey.AI);
		}

		public MatchSimulator MatchSim { get { return (MatchSimulator)teamController.SimTeam.GameSim; } }

		public TeamController TeamController { get { return teamController; } }

		public bool InActionCooldown { get { return actionCooldownTimeLeft > 0.0f; } }

		public bool IsActive { get { return !MatchSim.IsGameUsingSpecialCamera; } }
		
		private void CheckCooldownEvents()
		{
			// A cooldown scaled by ballPosessionCooldownMultiplier starts when the ball leaves a
			// side's possession, either to the other side or to nobody. For example, Left then
			// None starts it, but None then Right does not.
			if (lastBallTeamSide != MatchSim.Ball.OwnerTeamSide)
			{
				if (lastBallTeamSide != TeamSides.None)
				{
					StartActionCooldown(MatchSim.Config.humanSim.ballPosessionCooldownMultiplier);
				}
			}

			lastBallTeamSide = MatchSim.Ball.OwnerTeamSide;

			// Uses the default multiplier of 1 when the simulator switches from inactive to
			// active.
			if (IsActive && !wasActiveLastStep)
			{
				StartActionCooldown();
			}

			wasActiveLastStep = IsActive;
		}

		public void Step(float deltaTime)
		{
			// Decremented before the event checks, so a cooldown started inside
			// CheckCooldownEvents keeps its full length for the next step.
			actionCooldownTimeLeft -= deltaTime;

			CheckCooldownEvents();

			if (IsActive)
			{
				SimPlayer activePlayer = (SimPlayer)teamController.ActivePlayer;

				if (activePlayer.CanStartAnimActionsNow)
				{
					if (!InActionCooldown)
					{
						// A successful power-up uses up the whole decision for this step.
						if (!TryExecutePowerUp(activePlayer))
						{
							SimBall ball = teamController.SimTeam.GameSim.Ball;

							if (teamController.IsInAttackingRole)
							{
								if (activePlayer.HasBall)
								{
									SimPlayer playerToPass;

									// The teammate nearest the own goal, regardless of
									// availability, is the pass partner. With a single member
									// there is none, so the pass-to-self branch cannot be taken.
									if (teamController.SimTeam.Members.Count > 1)
									{
										playerToPass = TeamController.GetClosestPlayerToPoint(TeamController.SimTeam.OwnGoalPosition, false, false);
									}
									else
									{
										playerToPass = null;
									}

									Vector passTarget;

									// The product of the z coordinates is negative only when the
									// player and the own goal lie on opposite sides of z = 0,
									// meaning the player is in the opponent half, e.g. 3 * -20 =
									// -60.
									if (MatchSim.TimeLeft < 5000 && activePlayer.Position.z * TeamController.SimTeam.OwnGoalPosition.z < 0.0f)
									{
										DoKick(activePlayer); // Last seconds at opponent side: just kick it
									}
									else if (activePlayer == playerToPass)
									{
										// Passer is the same as receiver, try to pass
										ShouldPass(activePlayer, out passTarget);

										// When the active player is itself the one nearest its own
										// goal, it passes to the target from ShouldPass whatever
										// that method returns.
										DoPass(activePlayer, passTarget);
									}
									else
									{
										// Try to kick first
										bool clearShoot;
										// An unblocked shot in range wins over going for a
										// power-up box or passing. A shot with one or two blockers
										// is tried only after both of those are rejected.
										bool shouldShootOnGoal = ShouldShootOnGoal(activePlayer, out clearShoot);

										if (clearShoot)
										{
											DoKick(activePlayer);
										}
										else
										{
											Vector powerUpBoxPos;

											if (ShouldGoForPowerUpBox(activePlayer, out powerUpBoxPos)) // Check before passing (power up levels are important)
											{
												activePlayer.BotController.GoTowardPoint(powerUpBoxPos);
											}
											else if (ShouldPass(activePlayer, out passTarget))
											{
												DoPass(activePlayer, passTarget);
											}
											else if (shouldShootOnGoal)
											{
												DoKick(activePlayer); // Normal kick
											}
										}
									}
								}
							}
							else if (ball.Owner != null && ball.TimeSinceLastGrabbed > 1.0f)
							{
								// Reached only when the team is not attacking and the owner has
								// held the ball for more than 1.0. If a tackle cannot start yet,
								// the player walks toward the owner's base position instead.
								if (ball.Owner.CanStartReceiveTackleAnimActionNow(activePlayer)) // Might happen when we are trying to support tackle
									DoTackle(activePlayer, ball.Owner);
								else
									activePlayer.BotController.GoTowardPoint(ball.Owner.BasePosition);
							}
						}
					}
					else if (activePlayer.HasBall)
					{
						// On action cooldown: go towards goal
						activePlayer.BotController.GoTowardPoint(activePlayer.SimTeam.AdjustedOpponentGoalPosition);
					}
				}
			}
		}

		/// <summary>
		/// Each action helper builds a fresh PlayerAnimAction, hands it to the player and restarts
		/// the cooldown; kicks always aim at the opponent team's own goal position.
		/// </summary>
		private void DoKick(SimPlayer shooter)
		{
			PlayerAnimAction shootAction = new PlayerAnimAction();
			shootAction.action = PlayerAnimationActions.Kick;
			shootAction.kickTarget = TeamController.SimTeam.OpponentTeam.OwnGoalPosition;
			shooter.AnimAction = shootAction;

			StartActionCooldown();
		}

		private void DoPass(SimPlayer passer, Vector passTarget)
		{
			PlayerAnimAction passAction = new PlayerAnimAction();
			passAction.action = PlayerAnimationActions.Pass;
			passAction.passTarget = passTarget;
			passer.AnimAction = passAction;

			StartActionCooldown();
		}

		private void DoTackle(SimPlayer tackler, SimPlayer tackled)
		{
			PlayerAnimAction tackle = new PlayerAnimAction();
			// Only the tackle target is set here; the tackle kind stays undefined.
			tackle.action = PlayerAnimationActions.UndefinedTackle;
			tackle.tackleTarget = tackled;
			tackler.AnimAction = tackle;

			StartActionCooldown();
		}

		/// <summary>
		/// Returns false when the shooter is farther than KickMaxDistToGoalFieldPct of the field
		/// length from the opponent goal, or when more than two opponents can block. clearShoot is
		/// true only when no opponent can block. Example: a field length of 40 and a distance of 10
		/// give 0.25.
		/// </summary>
		private bool ShouldShootOnGoal(SimPlayer shooter, out bool clearShoot)
		{
			SimTeam opponentSimTeam = teamController.SimTeam.OpponentTeam;

			Vector shooterDistToGoal = shooter.Position - opponentSimTeam.OwnGoalPosition;

			// This is the ratio of 2D distance to field length, with no squaring applied.
			float squaredDistFieldPct = shooterDistToGoal.Size2D / MatchSim.Config.field.FieldLength;

			float maxKickDist = MatchSim.Config.humanSim.KickMaxDistToGoalFieldPct;

			if (squaredDistFieldPct > maxKickDist)
			{
				clearShoot = false;

				return false;
			}

			int blockersCount = 0;

			clearShoot = true;

			foreach (SimPlayer player in opponentSimTeam.Members)
			{
				Vector blockPos;

				if (player.CanBlockShot(shooter.BasePosition, opponentSimTeam.OwnGoalPosition, out blockPos))
				{
					blockersCount++;

					clearShoot = false;

					// The loop stops at the third blocker; one or two blockers still return true,
					// with clearShoot false.
					if (blockersCount > 2)
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Scores each teammate other than the passer by the sum of its distances to all opponents,
		/// times its 2D distance to the opponent goal as a fraction of field length. It picks the
		/// lowest score and returns true when that score is below 8. Example: opponent distances of
		/// 3 and 5 sum to 8, and at 0.25 the score is 2.
		/// </summary>
		private bool ShouldPass(SimPlayer passer, out Vector passTarget)
		{
			float bestWeightedDistRivalsToReceiver = float.MaxValue;
			SimPlayer bestReceiver = null;

			SimTeam opponentSimTeam = teamController.SimTeam.OpponentTeam;

			foreach (SimPlayer sender in teamController.SimTeam.Members)
			{
				if (sender != passer)
				{
					int blockersCount;

					// Check if pass is not intercepted
					blockersCount = 0;

					foreach (SimPlayer player in opponentSimTeam.Members)
					{
						Vector blockPos;

						if (player.CanBlockPass(passer.BasePosition, opponentSimTeam.OwnGoalPosition, out blockPos))
						{
							blockersCount++;

							if (blockersCount > 1)
							{
								break;
							}
						}
					}

					float weightedDistRivalsToReceiver = 0.0f;

					// Check if the receiver is the one that should receive the pass (no other rivals are in position to block the ball)
					foreach (SimPlayer player in opponentSimTeam.Members)
					{
						weightedDistRivalsToReceiver += Vector.Distance(player.Position, sender.Position);
					}

					float receiverWeight = (sender.Position - opponentSimTeam.OwnGoalPosition).Size2D / MatchSim.Config.field.FieldLength;

					weightedDistRivalsToReceiver *= receiverWeight;

					if (weightedDistRivalsToReceiver < bestWeightedDistRivalsToReceiver)
					{
						bestWeightedDistRivalsToReceiver = weightedDistRivalsToReceiver;
						bestReceiver = sender;
					}
				}
			}

			if (bestReceiver != null)
			{
				passTarget = bestReceiver.BasePosition;
			}
			else
			{
				// With no teammate the score stays float.MaxValue, so false is returned alongside
				// a default Vector.
				passTarget = new Vector();
			}

			return bestWeightedDistRivalsToReceiver < 8.0f;
		}

		/// <summary>
		/// Only runs while the team has no selected power-up. It picks the nearest available box
		/// whose squared distance is under DistToGoToSkillBox squared.
		/// </summary>
		private bool ShouldGoForPowerUpBox(SimPlayer player, out Vector target)
		{
			target = new Vector();

			if (player.SimTeam.SelectedPowerUp == null)
			{
				float bestDist = float.MaxValue;
				PowerUpBoxTrigger bestBox = null;

				foreach (PowerUpBoxTrigger powerUpBoxTrigger in player.GameSim.PowerUpBoxTriggers)
				{
					if (powerUpBoxTrigger.IsAvailable)
					{
						float squaredDist = Vector.DistanceSq(player.Position, powerUpBoxTrigger.Position);

						if (squaredDist < bestDist && squaredDist < MatchSim.Config.humanSim.DistToGoToSkillBox * MatchSim.Config.humanSim.DistToGoToSkillBox)
						{
							bestDist = squaredDist;
							bestBox = powerUpBoxTrigger;
						}
					}
				}

				if (bestBox != null)
				{
					target = bestBox.BasePosition;

					return true;
				}
			}

			return false;
		}

		private bool TryExecutePowerUp(SimPlayer executer)
		{
			if (MatchSim.CanPowerUpsBeExecutedNow)
			{
				PowerUp selectedPowerUp = teamController.SimTeam.SelectedPowerUp;

				// A newly selected power-up is held back until warmUpTimeAfterBreakingBox plus 1
				// has passed since selection.
				bool powerUpWarmingUp = teamController.SimTeam.TimeSinceLastPowerUpSelection < MatchSim.Config.specialMoves.warmUpTimeAfterBreakingBox + 1;

				if (selectedPowerUp != null && !powerUpWarmingUp && executer.CurrentPowerUp == null)
				{
					// The cooldown starts only on a reported success; otherwise Step goes on to
					// normal play.
					bool powerUpExecuted = teamController.SimTeam.TryExecutePowerUp();

					if (powerUpExecuted)
					{
						StartActionCooldown();

						return true;
					}
				}
			}

			return false;
		}

		protected void StartActionCooldown()
		{
			StartActionCooldown(1.0f);
		}

		/// <summary>
		/// The length comes from the actionCooldown curve at the team's average skill points, times
		/// the multiplier, times attackCooldownMultiplier while attacking. Example: 2 * 1.5 * 0.5 =
		/// 1.5.
		/// </summary>
		protected void StartActionCooldown(float multiplier)
		{
			float maxTime = MatchSim.Config.humanSim.actionCooldown.GetValueAtLevel(TeamController.SimTeam.Skills.AveragePoints);

			maxTime *= multiplier;

			if (teamController.IsInAttackingRole)
			{
				maxTime *= MatchSim.Config.humanSim.attackCooldownMultiplier;
			}

			actionCooldownTimeLeft = maxTime;

			MatchSim.Logger.Log("Action cooldown activated for " + actionCooldownTimeLeft + " seconds.", Config.SupressedLogConfigKey.AI);
		}
	}
}
