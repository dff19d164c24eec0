/*
 * Turns the ball into a bouncing pinball for a configured duration. On activation it fires the
 * ball in a random horizontal direction at a configured speed with a small upward part.
 */
using MelviNia.Maths;
using MelviNia.Physics;

namespace MelviNia.GameSimulation
{
	[System.Serializable]
	public class PinBall : PowerUp
	{
		public PinBall(GameSimulator gameSim)
			: base(gameSim)
		{
			type = PowerUpType.PinBall;
			userType = PowerUpUser.Ball;
			duration = GameSim.Config.specialMoves.pinBall.duration;
			spawnProbability = GameSim.Config.specialMoves.pinBall.spawnProbability;
		}

		//interface PowerUp
		public override void AdjustUserCollider(BaseCollider collider)
		{
			collider.OwnBounceFactor = 1.0f;
			collider.CollidesWith = CollisionTestFlags.All;
			collider.OwnSlideFrictionDeaccel = 0.0f;
		}

		protected override void OnActivated(SimPlayer player)
		{
			base.OnActivated(player);

			Vector dir_to_divert;
			dir_to_divert = new Vector();
			dir_to_divert.x = SimpleMath.RandomFloat(-1.0f, 1.0f);
			dir_to_divert.z = SimpleMath.RandomFloat(-1.0f, 1.0f);
			dir_to_divert.Normalize();
			// The y is set after normalizing, so the final vector is slightly longer than 1 with a
			// fixed lift of 0.25.
			dir_to_divert.y = 0.25f;

			player.GameSim.Ball.DoDivert(dir_to_divert, GameSim.Config.specialMoves.pinBall.ballSpeed, 0.0f);
		}
	}
}
