/*
 * Maps each BoostType to a new boost bound to the given team; each boost's constructor logs its
 * type through the team's simulation logger.
 */
using MelviNia.Data;

namespace MelviNia.GameSimulation
{
	public static class BoostFactory
	{
		public static BoostBase CreateObject(BoostType type, SimTeam ownerTeam)
		{
			switch (type)
			{
			case BoostType.DoubleSkills:	return new DoubleSkillsBoost(ownerTeam);
			case BoostType.DoubleSpeed:		return new DoubleSpeedBoost(ownerTeam);
			case BoostType.DoubleShooting:	return new DoubleShootingBoost(ownerTeam);
			case BoostType.PowerUpMagnet:	return new PowerUpMagnetBoost(ownerTeam);
			case BoostType.RemoveOpponent:	return new RemoveOpponentBoost(ownerTeam);
			case BoostType.DoubleXPAndSilver: return new DoubleXPAndSilverBoost(ownerTeam);
			// Unlisted types yield null, so callers must check the result before use.
			default: return null;
			}
		}
	}
}
