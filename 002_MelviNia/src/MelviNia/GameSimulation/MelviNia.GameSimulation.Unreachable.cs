/*
 * Speeds up the whole team for a configured duration by scaling each member's movement speed.
 */
using System.Xml.Serialization;
using MelviNia.Physics;

namespace MelviNia.GameSimulation
{
	[System.Serializable]
	public class Unreachable : PowerUp
	{
		public Unreachable(GameSimulator gameSim)
			: base(gameSim)
		{
			type = PowerUpType.Unreachable;
			userType = PowerUpUser.AllTeam;
			duration = GameSim.Config.specialMoves.unreachable.duration;
			spawnProbability = GameSim.Config.specialMoves.unreachable.spawnProbability;
		}

		//interface PowerUp
		public override void AdjustUserSpeed(ref float speed)
		{
			// For example, a speed of 5 with a multiplier of 1.4 becomes 7.
			speed = speed * GameSim.Config.specialMoves.unreachable.speedMultiplier;
		}
	}
}
