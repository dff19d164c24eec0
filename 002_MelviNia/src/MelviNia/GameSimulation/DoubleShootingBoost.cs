/*
 * Boost that multiplies only the owner team's Shooting skill by doubleShootingMultiplier from the
 * team's simulation config, leaving the speed multiplier untouched.
 */
using System;
using MelviNia.Data;

namespace MelviNia.GameSimulation
{
	[Serializable]
	public class DoubleShootingBoost : BoostBase
	{
		public DoubleShootingBoost(SimTeam ownerTeam) : base(ownerTeam) {  }
		
		public override BoostType Type {
			get { return BoostType.DoubleShooting; }
		}
		
		public override void AdjustValues(TeamSkills skills, ref float currentTeamSpeedMultiplier)
		{	skills.MultiplyBy(OwnerTeam.GameSim.Config.boost.doubleShootingMultiplier, SkillType.Shooting); }
	}
}
