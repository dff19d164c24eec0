/*
 * Drops a timed slippery patch in the path of the opposing team's active player. Each activation
 * adds an OilSpotTrigger whose trigger box is registered with the physics simulator and subscribed
 * to touch events. The first player who touches a patch while able to start an animation slips and
 * loses any ball, and the patch is marked to expire. Step counts patches down only while match
 * time advances, then removes expired colliders from physics and from the list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using MelviNia.Maths;
using MelviNia.Physics;
using System;
using UnityEngine;

namespace MelviNia.GameSimulation
{
	/// <summary>
	/// Pairs a trigger box with its remaining lifetime in seconds. A negative lifetime means it is
	/// due for removal.
	/// </summary>
	public class OilSpotTrigger
	{
		public AABoxCollider trigger;
		public float timeLeft;
	}

	[System.Serializable]
	public class OilyMess : PowerUp
	{
		public List<OilSpotTrigger> spotTriggers = new List<OilSpotTrigger>();

		public OilyMess(GameSimulator gameSim)
			: base(gameSim)
		{
			type = PowerUpType.OilyMess;
			userType = PowerUpUser.Nobody;
			spawnProbability = GameSim.Config.specialMoves.oilyMess.spawnProbability;
		}

		protected override void OnActivated(SimPlayer player)
		{
			base.OnActivated(player);

			float spot_size = GameSim.Config.specialMoves.oilyMess.spotSize;
			SimPlayer ball_holder = player.SimTeam.OpponentTeam.TeamController.ActivePlayer;

			Vector dir_to_intercept;
			// The threshold on squared speed is 0.5, about 0.71 units per second. Faster players
			// are intercepted along their motion. Slower ones are intercepted along the line to
			// the goal they attack.
			if (ball_holder.Velocity.SizeSq > 0.5f)
				dir_to_intercept = ball_holder.Velocity;
			else
				dir_to_intercept = (ball_holder.SimTeam.OpponentTeam.OwnGoalPosition - ball_holder.BasePosition);

			dir_to_intercept.Normalize();
			Vector intercept_point = ball_holder.BasePosition + dir_to_intercept * GameSim.Config.specialMoves.oilyMess.distToVictim;
			// Centring the box at half its size puts its bottom on the ground. For example, a spot
			// size of 2 gives a box from y 0 to y 2.
			intercept_point.y = spot_size * 0.5f;

			OilSpotTrigger spot_trigger = new OilSpotTrigger();
			Vector half_size = new Vector(spot_size * 0.5f, spot_size * 0.5f, spot_size * 0.5f);
			spot_trigger.trigger = new AABoxCollider(intercept_point - half_size, intercept_point + half_size, true, ColliderMode.Trigger);
			GameSim.PhysicsSimulator.AddCollider(spot_trigger.trigger);
			spot_trigger.trigger.Touched += HandleTriggerTouched;

			spot_trigger.timeLeft = GameSim.Config.specialMoves.oilyMess.duration;
			spotTriggers.Add(spot_trigger);
		}

		/// <summary>
		/// Only a touch by a player who can start an animation triggers the slip. Other touches
		/// leave the patch in place.
		/// </summary>
		private void HandleTriggerTouched(BaseCollider touchedCollider, BaseCollider touchingCollider)
		{
			SimPlayer slipped_player = touchingCollider.SimData as SimPlayer;
			if ((slipped_player != null) && (slipped_player.CanStartAnimActionsNow))
			{
				if (slipped_player.HasBall)
					GameSim.Ball.DoRandomDivert();

				PlayerAnimAction anim_action;
				anim_action = new PlayerAnimAction();
				anim_action.action = PlayerAnimationActions.Slip;
				slipped_player.AnimAction = anim_action;

				for (int i = 0; i < spotTriggers.Count; i++)
					if (spotTriggers[i].trigger == touchedCollider)
					{
						// Setting -1 makes the next Step that advances match time remove this
						// patch, so each patch trips at most one player.
						spotTriggers[i].timeLeft = -1.0f;
						break;
					}
			}
		}

		public override void Step(float dt)
		{
			base.Step(dt);

			if ((GameSim as MatchSimulator).IsMatchTimeAdvancing)
				for (int i = 0; i < spotTriggers.Count; i++)
				{
					spotTriggers[i].timeLeft -= dt;
					// The removal happens from physics first and then from the list. Stepping the
					// index back prevents the following patch from being skipped.
					if (spotTriggers[i].timeLeft < 0.0f)
					{
						GameSim.PhysicsSimulator.RemoveCollider(spotTriggers[i].trigger);
						spotTriggers.RemoveAt(i);
						i--;
					}
				}
		}
	}
}
