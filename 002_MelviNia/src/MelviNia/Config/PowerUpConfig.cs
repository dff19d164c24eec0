/*
 * Serializable tuning classes, one per power-up kind, gathered into PowerUpConfigs together with
 * box warm-up and respawn times. Most are plain data; TakenConfig alone derives its duration from
 * its two delays, and TimeExtendConfig has no spawn probability.
 */
using System;

namespace MelviNia.Config 
{
	[Serializable]
	public class UnreachableConfig
	{
		public float duration 		= 8.0f;
		public float spawnProbability 	= 10.0f;
		public float speedMultiplier = 2f;
	}
	
	[Serializable]
	public class TheWallConfig
	{
		public float duration 		= 20.0f;
		public float spawnProbability 	= 25.0f;
	}
	[Serializable]
	public class TheChosenOneConfig
	{
		public float duration 		= 15.0f;
		public float spawnProbability 	= 10.0f;
		public float statMultiplier = 2f;
		public float sizeMultiplier = 1.5f;
		public float speedMultiplier = 1.2f;
	}
	[Serializable]
	public class PinBallConfig
	{
		public float duration 		= 8.0f;
		public float spawnProbability 	= 25.0f;
		public float ballSpeed = 40;
	}
	[Serializable]
	public class OilyMessConfig
	{
		public float duration 		= 30f;
		public float spawnProbability 	= 25f;
		public float spotSize	= 2;
		public float distToVictim = 3;
	}
	[Serializable]
	public class TakenConfig
	{
		public float spawnProbability = 5;
		public float delayBeforeChosingVictim = 2;
		public float delayAfterChosingVictim = 1;
		
		/// <summary>
		/// Sum of the two delays, so the defaults give 2 + 1 = 3; changing either delay changes the
		/// duration.
		/// </summary>
		public float Duration {
			get {
				return delayBeforeChosingVictim+delayAfterChosingVictim;
			}
		}
	}
	
	[Serializable]
	public class DrivenByConfig
	{
		public float spawnProbability = 10;
		public float entranceDuration = 1;
		public float shootDuration = 2;
	}
	
	[Serializable]
	public class GoldenGoalConfig
	{
		public float spawnProbability = 0;
		public float shotStrengthFactor = 1.5f;
	}
	
	[Serializable]
	public class TimeExtendConfig
	{
		public float timeBeforeMatchEndsToActivatePorwerUp = 15000;
		public float extendTime = 10000;
	}

	[Serializable]
	public class PowerUpConfigs
	{
		/// <summary>
		/// These nested configs have no initializer, so each stays null until deserialization or
		/// code assigns it.
		/// </summary>
		public UnreachableConfig unreachable;
		public TheWallConfig theWall;
		public TheChosenOneConfig theChosenOne;
		public PinBallConfig pinBall;
		public OilyMessConfig oilyMess;
		public TakenConfig taken;
		public DrivenByConfig drivenBy;
		public GoldenGoalConfig goldenGoal;
		public TimeExtendConfig timeExtend;
		
		public float warmUpTimeAfterBreakingBox = 2;
		public float boxRespawnTime = 20;
	}
}
