/*
 * Runs a delayed knockdown against the team opposing the user. Activation queues a
 * DrivenByInstance aimed at the opposing team. Each step, DrivenBy updates every instance. An
 * instance counts down its entrance time, then its shooting time, and knocks down one player when
 * it passes from Entering to Shooting. Instances are dropped once they reach Leaving or Cancelled.
 * A single step taken while match time is not advancing cancels every live instance.
 */
using System.Collections.Generic;
using MelviNia.Config;
using MelviNia.Maths;
using MelviNia.Physics;
using MelviNia.Utils;
using UnityEngine;

namespace MelviNia.GameSimulation
{
	public enum DrivenByInstanceState
	{
		Entering = 0,
		Shooting,
		Leaving,
		Cancelled
	}

	public class DrivenByInstance
	{
		private bool wasCancelled;

		#region Properties

		public float TimeLeftForEntrance { get; private set; }

		public float TimeLeftForShooting { get; private set; }

		public SimTeam AffectedTeam { get; private set; }

		public SimPlayer AffectedPlayer { get; private set; }

		/// <summary>
		/// The state is derived from the timers rather than stored. Cancellation wins over
		/// everything else, and the entrance timer is checked before the shooting timer. For
		/// example, with entrance 0 and shooting 1.2 the state is Shooting, and with both at 0 it
		/// is Leaving.
		/// </summary>
		public DrivenByInstanceState State
		{
			get
			{
				if (wasCancelled)
					return DrivenByInstanceState.Cancelled;
				else if (TimeLeftForEntrance > 0.0f)
					return DrivenByInstanceState.Entering;
				else if (TimeLeftForShooting > 0.0f)
					return DrivenByInstanceState.Shooting;
				else
					return DrivenByInstanceState.Leaving;
			}
		}

		#endregion

		public DrivenByInstance(SimTeam affectedTeam, float timeLeftForEntrance, float timeLeftForShooting)
		{
			AffectedTeam = affectedTeam;
			TimeLeftForEntrance = timeLeftForEntrance;
			TimeLeftForShooting = timeLeftForShooting;
		}

		/// <summary>
		/// Only the current phase's timer is reduced, so time left over in a step does not carry
		/// into the next phase. If the shooting duration is 0 or less, Entering goes straight to
		/// Leaving and nobody is knocked.
		/// </summary>
		public void Update(float dt)
		{
			MatchSimulator match_sim = AffectedTeam.GameSim as MatchSimulator;
			if (match_sim.IsMatchTimeAdvancing)
			{
				// The state is captured before the timers change, so the block below reacts only
				// to a real transition and runs once per instance.
				DrivenByInstanceState old_state = State;

				switch (old_state)
				{
					case DrivenByInstanceState.Entering:
						TimeLeftForEntrance -= dt;
						break;

					case DrivenByInstanceState.Shooting:
						TimeLeftForShooting -= dt;
						break;
				}

				DrivenByInstanceState new_state = State;
				if (new_state != old_state)
				{
					switch (new_state)
					{
						case DrivenByInstanceState.Shooting:
							// The victim is the player closest to the active player's base
							// position at the moment shooting starts. Anyone holding the ball
							// loses it to a random divert.
							Vector active_player_position = AffectedTeam.TeamController.ActivePlayer.BasePosition;
							AffectedPlayer = AffectedTeam.TeamController.GetClosestPlayerToPoint(active_player_position, false, false, true);

							if (AffectedPlayer != null)
							{
								if (AffectedPlayer.HasBall)
									AffectedPlayer.GameSim.Ball.DoRandomDivert();

								PlayerAnimAction anim_action = new PlayerAnimAction();
								anim_action.action = PlayerAnimationActions.Knocked;
								AffectedPlayer.AnimAction = anim_action;
							}
							else
								AffectedTeam.GameSim.Logger.Log("WARNING: didn't find a player to receive Driven By skill.");

							break;
					}
				}
			}
			else
				wasCancelled = true;
		}
	}

	public class DrivenBy : PowerUp
	{
		#region Variables

		/// <summary>
		/// Several instances can run at once, one per activation.
		/// </summary>
		public List<DrivenByInstance> instances = new List<DrivenByInstance>();

		#endregion

		public DrivenBy(GameSimulator gameSim)
			: base(gameSim)
		{
			type = PowerUpType.DrivenBy;
			userType = PowerUpUser.Nobody;
			spawnProbability = GameSim.Config.specialMoves.drivenBy.spawnProbability;
		}

		protected override void OnActivated(SimPlayer player)
		{
			base.OnActivated(player);

			// The opposing team is the one affected, and both durations are read from config at
			// activation time.
			DrivenByInstance instance = new DrivenByInstance(player.SimTeam.OpponentTeam, GameSim.Config.specialMoves.drivenBy.entranceDuration, GameSim.Config.specialMoves.drivenBy.shootDuration);
			instances.Add(instance);
		}

		public override void Step(float dt)
		{
			base.Step(dt);

			for (int i = 0; i < instances.Count; i++)
			{
				instances[i].Update(dt);
				if (instances[i].State == DrivenByInstanceState.Leaving
				    || instances[i].State == DrivenByInstanceState.Cancelled)
				{
					// Stepping the index back keeps the next instance from being skipped after a
					// removal.
					instances.RemoveAt(i);
					i--;
				}
			}
		}
	}
}
