/*
 * Team sides; None is 0, and PlayerTeam defends the left goal.
 */
namespace MelviNia.GameSimulation
{
	public enum TeamSides
	{
		None,
		PlayerTeam,
		RivalTeam
	}
}
