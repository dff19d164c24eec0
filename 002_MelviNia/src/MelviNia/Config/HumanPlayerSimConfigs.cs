/*
 * Serializable tuning values for the simulated human-side player: a level-dependent action
 * cooldown, cooldown multipliers and distance thresholds.
 */
using System;
using MelviNia.Utils;

namespace MelviNia.Config
{
	[Serializable]
	public class HumanPlayerSimConfigs
	{
		public ValueOverPlayerLevel actionCooldown;
		public float attackCooldownMultiplier = 0.6f;
		public float ballPosessionCooldownMultiplier = 0.5f;
		public float KickMaxDistToGoalFieldPct = 0.4f;
		public float DistToGoToSkillBox = 8f;
	}
}
