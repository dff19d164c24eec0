/*
 * Two ball action states; Default is 0, the value an unset field holds.
 */
namespace MelviNia.GameSimulation
{
	public enum BallActionState
	{
		Default,
		Shoot
	}
}
