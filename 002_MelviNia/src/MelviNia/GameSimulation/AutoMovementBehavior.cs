/*
 * The kinds of automatic movement: keeping a formation role spot, chasing the ball, or covering.
 */
namespace MelviNia.GameSimulation
{
	public enum AutoMovementBehavior
	{
		MovingInFormationRolePosition,
		ChasingBall,
		CoveringOwnGoal,
		CoveringNearbyRival
	}
}
