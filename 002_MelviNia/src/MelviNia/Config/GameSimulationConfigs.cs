/*
 * Serializable simulation settings: a compile-time server flag, the fixed step length, physics
 * gravity and power-up box positions, an empty list by default.
 */
using System;
using System.Collections.Generic;
using MelviNia.Maths;

namespace MelviNia.Config
{
	[Serializable]
	public class GameSimulationConfigs
	{
		public const bool GAME_PLAY_SIM_IN_SERVER = false;

		public float FixedSimulationDeltaTime = 10f;
		public float PhysicsSimulationGravity = -30;	// m/sec²
		public List<Vector2D> powerUpBoxPositions = new List<Vector2D>();
	}
}
