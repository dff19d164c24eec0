/*
 * Removes a player of the opposing team from the game after two delays. Activation queues a
 * TakenInstance for the opposing team. Each step, while match time advances, Taken updates every
 * instance. The first delay ends by fixing the victim as that team's active player at that moment.
 * When the second delay ends, the victim is removed unless the team has only one member, and the
 * instance is dropped.
 */
using System.Collections.Generic;
using MelviNia.Config;
using MelviNia.Maths;
using MelviNia.Physics;
using MelviNia.Utils;
using UnityEngine;

namespace MelviNia.GameSimulation
{
	public enum TakenInstanceState
	{
		ChosingAffectedPlayer = 0,
		GoingForAffectedPlayer,
		Ended
	}

	public class TakenInstance
	{
		#region Properties

		public float TimeLeftBeforeChosingVictim { get; private set; }

		public float TimeLeftAfterChosingVictim { get; private set; }

		public SimTeam AffectedTeam { get; private set; }

		public SimPlayer AffectedPlayer { get; private set; }

		/// <summary>
		/// The state is derived from the two timers in order. For example, with 0 and 1.5 left, the
		/// victim has been chosen and the second wait is running. With both at 0 or below, the
		/// instance has ended.
		/// </summary>
		public TakenInstanceState State
		{
			get
			{
				if (TimeLeftBeforeChosingVictim > 0.0f)
					return TakenInstanceState.ChosingAffectedPlayer;
				else if (TimeLeftAfterChosingVictim > 0.0f)
					return TakenInstanceState.GoingForAffectedPlayer;
				else
					return TakenInstanceState.Ended;
			}
		}

		#endregion

		public TakenInstance(SimTeam affectedTeam, float timeLeftBeforeChosingVictim, float timeLeftAfterChosingVictim)
		{
			this.AffectedTeam = affectedTeam;
			this.TimeLeftBeforeChosingVictim = timeLeftBeforeChosingVictim;
			this.TimeLeftAfterChosingVictim = timeLeftAfterChosingVictim;
		}

		/// <summary>
		/// Only the current phase's timer is reduced per call. This method has no match-time check
		/// of its own, because the pause check happens in Taken.Step.
		/// </summary>
		public void Update(float dt)
		{
			TakenInstanceState old_state = State;

			switch (old_state)
			{
				case TakenInstanceState.ChosingAffectedPlayer:
					TimeLeftBeforeChosingVictim -= dt;
					break;

				case TakenInstanceState.GoingForAffectedPlayer:
					TimeLeftAfterChosingVictim -= dt;
					break;
			}

			TakenInstanceState new_state = State;
			if (new_state != old_state)
			{
				switch (new_state)
				{
					case TakenInstanceState.GoingForAffectedPlayer:
						// The victim is locked at the transition, so later changes of active
						// player do not change it.
						this.AffectedPlayer = AffectedTeam.TeamController.ActivePlayer;
						break;
				}
			}
		}
	}

	public class Taken : PowerUp
	{
		#region Variables

		/// <summary>
		/// One entry per activation, so several removals can be pending at once.
		/// </summary>
		public List<TakenInstance> instances = new List<TakenInstance>();

		#endregion

		public Taken(GameSimulator gameSim)
			: base(gameSim)
		{
			type = PowerUpType.Taken;
			userType = PowerUpUser.Nobody;
			spawnProbability = GameSim.Config.specialMoves.taken.spawnProbability;
		}

		protected override void OnActivated(SimPlayer player)
		{
			base.OnActivated(player);
			
			TakenInstance instance = new TakenInstance(player.SimTeam.OpponentTeam, GameSim.Config.specialMoves.taken.delayBeforeChosingVictim, GameSim.Config.specialMoves.taken.delayAfterChosingVictim);
			instances.Add(instance);
		}

		public override void Step(float dt)
		{
			base.Step(dt);

			if ((GameSim as MatchSimulator).IsMatchTimeAdvancing)
			{
				for (int i = 0; i < instances.Count; i++)
				{
					instances[i].Update(dt);
					if (instances[i].State == TakenInstanceState.Ended)
					{
						// The last remaining member is never removed, but the instance still ends.
						if (instances[i].AffectedTeam.Members.Count > 1)
							instances[i].AffectedPlayer.RemoveFromTeam();

						instances.RemoveAt(i);
						// Stepping the index back keeps the loop from skipping the next instance
						// after a removal.
						i--;
					}
				}
			}
		}
	}
}
