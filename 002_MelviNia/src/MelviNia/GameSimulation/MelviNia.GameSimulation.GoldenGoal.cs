/*
 * Lets one player take an uninterrupted shot at the opposing goal. While it runs, the clock is
 * paused and the ball is handed to the user. Any active wall in front of that goal is removed, and
 * the shooter is pulled back if too close. The shot is set to full strength with no block and no
 * error. Step releases the pause once the executing player no longer carries this power-up.
 * ExecutingPlayer then returns to null, so a new use is allowed.
 */
using System.Xml.Serialization;
using MelviNia.Maths;
using MelviNia.Physics;
using UnityEngine;

namespace MelviNia.GameSimulation
{
	[System.Serializable]
	public class GoldenGoal : PowerUp
	{
		/// <summary>
		/// Non-null from activation until the player's current power-up changes. It also serves as
		/// a busy flag for CanDoMovementNow.
		/// </summary>
		public SimPlayer ExecutingPlayer { get; private set; }

		public GoldenGoal(GameSimulator gameSim)
			: base(gameSim)
		{
			type = PowerUpType.GoldenGoal;
			userType = PowerUpUser.SinglePlayer;
			spawnProbability = GameSim.Config.specialMoves.goldenGoal.spawnProbability;
			shotOrPassStrengthFactor = GameSim.Config.specialMoves.goldenGoal.shotStrengthFactor;
			shotOrPassCanBeBlocked = false;
			shotOrPassCanHaveError = false;
			canUserBeRemovedFromGame = false;
			duration = 3.0f;
		}

		//interface PowerUp
		protected override void OnActivated(SimPlayer player)
		{
			base.OnActivated(player);

			ExecutingPlayer = player;
			MatchSimulator match_sim = GameSim as MatchSimulator;
			match_sim.IsTimePaused = true;

			// The ball's current power-up is cleared before ownership moves, so an earlier ball
			// effect does not carry into the shot.
			GameSim.Ball.ClearCurrentPowerUp();
			GameSim.Ball.Owner = player;

			TheWall the_wall = GameSim.GetPowerUp(PowerUpType.TheWall) as TheWall;
			if (the_wall != null)
				the_wall.ForceDeactivation(player.SimTeam.IsOwnGoalAtLeft);

			Vector opponent_goal_pos = player.SimTeam.OpponentTeam.OwnGoalPosition;
			// The depth is clamped to 80% of the goal's z. For example, with the goal at z 50 and
			// the player at z 45, the ratio 0.9 moves the player to z 40. A player in the other
			// half gives a negative ratio and is left in place.
			if (player.Position.z / opponent_goal_pos.z > 0.8f)
				player.Position = new Vector(player.Position.x, player.Position.y, opponent_goal_pos.z * 0.8f);

			PlayerAnimAction anim_action;
			anim_action = new PlayerAnimAction();
			anim_action.action = PlayerAnimationActions.GoldenGoal;
			anim_action.kickTarget = opponent_goal_pos;
			player.AnimAction = anim_action;
		}

		public override bool CanDoMovementNow(SimPlayer _player)
		{
			if (!base.CanDoMovementNow(_player))
				return false;

			if (!_player.CanStartAnimActionsNow)
				return false;

			// A second use is refused while one shot is still running.
			if (ExecutingPlayer != null)
				return false;

			return true;
		}

		public override void Step(float dt)
		{
			base.Step(dt);

			if ((ExecutingPlayer != null) && (ExecutingPlayer.CurrentPowerUp != this))
			{
				MatchSimulator match_sim = GameSim as MatchSimulator;
				match_sim.IsTimePaused = false;
				ExecutingPlayer = null;
			}
		}
	}
}
