/*
 * Holds tunable ball handling and motion values as serializable public fields with defaults; the
 * class has no logic of its own.
 */
using System;

namespace MelviNia.Config
{
	[Serializable]
	public class BallConfigs
	{
		public float Radius = 0.125f; // Fixed value (based on its prefab)

		public float LobbedPassHeight = 3.5f;
		public float OwnBounceFactor = 0.7f;
		public float RollingDeaccel = 10.0f;
		public float ShotHorizontalSpeed = 28.0f;
		public float ShotHorizontalSpeedVar = 5.5f;
		public float MaxGrabBallDist = 1.14f;
		public float MaxGrabBallSpeed = 2.0f;
		public float MaxGrabBallHeight = 0.5f;
		public float TackleDrawDivertSpeed = 16.0f;
		public float BlockDrawDivertSpeed = 16.0f;
		public float RandomDivertSpeed = 10.0f;
	}
}
