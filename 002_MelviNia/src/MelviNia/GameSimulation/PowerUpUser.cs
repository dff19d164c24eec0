/*
 * Who receives a power-up: SimTeam.TryExecutePowerUp routes Ball, SinglePlayer and AllTeam, and
 * uses the power-up directly otherwise.
 */
namespace MelviNia.GameSimulation
{
	public enum PowerUpUser
	{
		Nobody,
		SinglePlayer,
		AllTeam,
		Ball
	}
}
