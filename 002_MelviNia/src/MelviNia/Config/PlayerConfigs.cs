using System;
using MelviNia.Utils;

namespace MelviNia.Config
{
	[Serializable]
	public class PlayerConfigs
	{
		public ValueOverPlayerLevel runningSpeed;
		/// <summary>
		/// Collision size and speed factors for players; factors of 1 leave a value unchanged.
		/// </summary>
		public float CollisionRadius = 0.8f;
		public float CollisionHeight = 1.8f;
		public float SpeedWithBallFactor = 0.8f; // if you want action about this variable, please dont think this variable separately. Think Speed up estimation from animation player
		public float SpeedWhileBlockingFactor = 1.4f;
		public float SpeedWhileReceivingPassFactor = 1.2f;
		public float SpeedInShortRunModeFactor = 0.4f;
		public float accelerationOverSpeedFactor = 50f;
		public float RotationSpeed = 300f;
		public float AlwaysLoseTackleDistanceToGoal = 3.5f ;
		public ValueOverPlayerLevel ShootingAccuracyPct;
		public float MaxShotErrorSize = 6;
		public float radiusOfShortRunMode = 4f;
		public float radiusOfShortRunModeAfterRunning = 1.2f;
		public float specialKickPct = 0.2f;
	}
}
