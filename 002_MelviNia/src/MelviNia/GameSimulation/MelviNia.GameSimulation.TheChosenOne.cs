/*
 * Makes the user a stronger, faster and larger player for a configured duration by scaling that
 * player's skills, speed and collision radius.
 */
using System.Xml.Serialization;
using MelviNia.Physics;
using UnityEngine;

namespace MelviNia.GameSimulation
{
	[System.Serializable]
	public class TheChosenOne : PowerUp
	{
		public TheChosenOne(GameSimulator gameSim) : base(gameSim)
		{
			type = PowerUpType.TheChosenOne;
			userType = PowerUpUser.SinglePlayer;
			duration = GameSim.Config.specialMoves.theChosenOne.duration;
			spawnProbability = GameSim.Config.specialMoves.theChosenOne.spawnProbability;
		}

		public override void AdjustUserSkills(TeamSkills skills)
		{
			skills.MultiplyBy(GameSim.Config.specialMoves.theChosenOne.statMultiplier);
		}

		public override void AdjustUserSpeed(ref float speed)
		{
			// For example, a speed of 6 with a multiplier of 1.5 becomes 9.
			speed = speed * GameSim.Config.specialMoves.theChosenOne.speedMultiplier;
		}

		/// <summary>
		/// The collider must be a CylinderCollider. The radius is the configured player radius
		/// times the size multiplier times 1.5, so a radius of 0.5 with a multiplier of 2 becomes
		/// 1.5.
		/// </summary>
		public override void AdjustUserCollider(BaseCollider collider)
		{
			(collider as CylinderCollider).Radius = GameSim.Config.player.CollisionRadius * GameSim.Config.specialMoves.theChosenOne.sizeMultiplier * 1.5f;
		}
	}
}
