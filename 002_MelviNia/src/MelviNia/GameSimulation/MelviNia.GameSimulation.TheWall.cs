/*
 * Shields a goal with a blocking box that the first ball to touch it breaks. The constructor
 * builds one box per goal and registers both with physics, asleep. Activation wakes the box at the
 * user's own goal and starts its timer. Step expires the timers only while match time advances,
 * and clears both walls at half time. A ball hitting an awake box puts it back to sleep and raises
 * BrokenEvent with that side. GoldenGoal calls ForceDeactivation to lift a wall.
 */
using System;
using System.Xml.Serialization;
using MelviNia.Maths;
using MelviNia.Physics;
using UnityEngine;

namespace MelviNia.GameSimulation
{
	[System.Serializable]
	public class TheWall : PowerUp
	{
		/// <summary>
		/// A value of -1 means that wall is off. A positive value is the time left while it is up.
		/// </summary>
		public float WallOnLeftGoalTimeLeft { get; private set; }
		public float WallOnRightGoalTimeLeft { get; private set; }
		public bool ActiveOnLeftGoal
		{
			get
			{
				// Whether a wall is active comes from the collider's sleep state, not from the
				// timer.
				return !wallOnLeftGoal.IsAsleep;
			}
		}
		public bool ActiveOnRightGoal
		{
			get
			{
				return !wallOnRightGoal.IsAsleep;
			}
		}

		#region Variables

		private AABoxCollider wallOnLeftGoal = null;
		private AABoxCollider wallOnRightGoal = null;
		
		/// <summary>
		/// Receives which goal's wall was broken by the ball.
		/// </summary>
		public Action<GoalPosition> BrokenEvent;

		#endregion

		public TheWall(GameSimulator gameSim)
			: base(gameSim)
		{
			type = PowerUpType.TheWall;
			userType = PowerUpUser.Nobody;
			spawnProbability = GameSim.Config.specialMoves.theWall.spawnProbability;

			float goalHalfWidth = GameSim.Config.field.GoalWidth * 0.5f;
			float goalHeight = GameSim.Config.field.GoalHeight;
			float halfFieldLength = GameSim.Config.field.FieldLength * 0.5f;

			// ============== Left Wall

			Vector minPos = new Vector(-goalHalfWidth - 0.75f, 0.0f, -halfFieldLength + 1.0f);
			// The left box covers the goal width plus 0.75 on each side and reaches 0.2 above the
			// crossbar, one unit deep in front of the goal line. For example, a width of 8 and a
			// length of 100 give x from -4.75 to 4.75 and z from -50 to -49.
			Vector maxPos = new Vector(goalHalfWidth + 0.75f, goalHeight + 0.2f, -halfFieldLength);

			wallOnLeftGoal = new AABoxCollider(minPos, maxPos, true, ColliderMode.Block);
			gameSim.PhysicsSimulator.AddCollider(wallOnLeftGoal);
			wallOnLeftGoal.Touched += HandleWallOnLeftGoalTouched;
			wallOnLeftGoal.IsAsleep = true;

			// ============== Right Wall

			// Invert the z and x axes for the right wall.
			minPos = -minPos;
			// Negating x and z mirrors the box onto the right goal. With the same numbers it
			// covers z from 49 to 50.
			maxPos = new Vector(-maxPos.x, maxPos.y, -maxPos.z);

			wallOnRightGoal = new AABoxCollider(minPos, maxPos, true, ColliderMode.Block);
			gameSim.PhysicsSimulator.AddCollider(wallOnRightGoal);
			wallOnRightGoal.Touched += HandleWallOnRightGoalTouched;
			wallOnRightGoal.IsAsleep = true;

			WallOnLeftGoalTimeLeft = -1.0f;
			WallOnRightGoalTimeLeft = -1.0f;
		}

		private void HandleWallOnLeftGoalTouched(BaseCollider touchedCollider, BaseCollider touchingCollider)
		{
			// Only the ball breaks the wall, and any ball contact does so, whether or not the wall
			// was hit hard.
			SimBall ball = touchingCollider.SimData as SimBall;
			if (ball != null)
			{
				wallOnLeftGoal.IsAsleep = true;
				WallOnLeftGoalTimeLeft = -1.0f;

				if (BrokenEvent != null)
					BrokenEvent(GoalPosition.Left);
			}
		}

		private void HandleWallOnRightGoalTouched(BaseCollider touchedCollider, BaseCollider touchingCollider)
		{
			SimBall ball = touchingCollider.SimData as SimBall;
			if (ball != null)
			{
				wallOnRightGoal.IsAsleep = true;
				WallOnRightGoalTimeLeft = -1.0f;

				if (BrokenEvent != null)
					BrokenEvent(GoalPosition.Right);
			}
		}

		protected override void OnActivated(SimPlayer player)
		{
			base.OnActivated(player);

			// The wall goes up in front of the user's own goal, which sets it apart from
			// GoldenGoal's wall removal.
			if (player.SimTeam.IsOwnGoalAtLeft)
			{
				wallOnLeftGoal.IsAsleep = false;
				WallOnLeftGoalTimeLeft = GameSim.Config.specialMoves.theWall.duration;
			}
			else
			{
				wallOnRightGoal.IsAsleep = false;
				WallOnRightGoalTimeLeft = GameSim.Config.specialMoves.theWall.duration;
			}
		}

		public override void Step(float dt)
		{
			base.Step(dt);

			if ((GameSim as MatchSimulator).IsMatchTimeAdvancing)
			{
				if (WallOnLeftGoalTimeLeft > 0.0f)
				{
					WallOnLeftGoalTimeLeft -= dt;
					// The wall sleeps once the timer crosses zero, and the timer is left negative,
					// which marks it as off.
					if (WallOnLeftGoalTimeLeft < 0.0f)
						wallOnLeftGoal.IsAsleep = true;
				}

				if (WallOnRightGoalTimeLeft > 0.0f)
				{
					WallOnRightGoalTimeLeft -= dt;
					if (WallOnRightGoalTimeLeft < 0.0f)
						wallOnRightGoal.IsAsleep = true;
				}
			}
			else if ((GameSim as MatchSimulator).InGameState == InGameStates.HalfTime)
			{
				// Both walls are cleared at half time, whichever team raised them.
				wallOnLeftGoal.IsAsleep = true;
				WallOnLeftGoalTimeLeft = -1.0f;

				wallOnRightGoal.IsAsleep = true;
				WallOnRightGoalTimeLeft = -1.0f;
			}
		}

		/// <summary>
		/// True clears the right goal's wall, and false clears the left one.
		/// </summary>
		public void ForceDeactivation(bool rightWall)
		{
			if (rightWall)
			{
				wallOnRightGoal.IsAsleep = true;
				WallOnRightGoalTimeLeft = -1.0f;
			}
			else
			{
				wallOnLeftGoal.IsAsleep = true;
				WallOnLeftGoalTimeLeft = -1.0f;
			}
		}
	}
}
