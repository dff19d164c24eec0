/*
 * Axis-aligned box trigger that, when touched by the ball, credits a goal to the player team or to
 * the rival team.
 */
using MelviNia.GameSimulation;
using MelviNia.Maths;

namespace MelviNia.Physics
{
	[System.Serializable]
	public class GoalTrigger : AABoxCollider
	{
		private GoalPosition goalPosition;
		MatchSimulator ts;

		public GoalTrigger( Vector p1, Vector p2, bool _isStatic, ColliderMode _mode, GoalPosition goalPos)
			: base( p1, p2, _isStatic, _mode)
		{
			goalPosition = goalPos;
		}

		public override void OnTouched( BaseCollider touchingCollider )
		{
			if (touchingCollider.SimData is SimBall)
			{
				ts = (MatchSimulator) SimData.GameSim;
				// && binds tighter than ||, so the player team scores when this goal is on the
				// same side as the rival team's own goal; every other case credits the rival team.
				if (goalPosition == GoalPosition.Left && ts.RivalSimTeam.IsOwnGoalAtLeft ||
				     goalPosition == GoalPosition.Right && !ts.RivalSimTeam.IsOwnGoalAtLeft)
				{
					ts.OnPlayerTeamScoresGoal();
				}
				else
				{
					ts.OnRivalTeamScoresGoal();
				}
			}
		}
	}
}
