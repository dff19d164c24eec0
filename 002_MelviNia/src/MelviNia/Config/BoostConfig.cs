/*
 * Groups serializable default values for boost multipliers and power-up magnet settings, as data
 * only.
 */
using MelviNia.Maths;
using System;

namespace MelviNia.Config
{
	[Serializable]
	public class BoostConfig
	{
		public float doubleSkillMultiplier = 2.0f;
		public float doubleSpeedMultiplier = 2.0f;
		public float doubleShootingMultiplier = 2.0f;

		public float powerUpMagnetBoxSpeed = 12.0f;
		public float powerUpMagnetRadius = 6.0f;
	}
}
