/*
 * Boost that scales the owner team's Defense, Dribbling, Passing and Shooting skills by
 * doubleSkillMultiplier and also applies the speed multiplier, combining skill scaling with the
 * speed boost's effect.
 */
using System;
using MelviNia.Data;

namespace MelviNia.GameSimulation
{
	[Serializable]
	public class DoubleSkillsBoost : BoostBase
	{
		public DoubleSkillsBoost(SimTeam ownerTeam) : base(ownerTeam) { }
		
		public override BoostType Type {
			get {
				return MelviNia.Data.BoostType.DoubleSkills;
			}
		}
		
		public override void AdjustValues(TeamSkills skills, ref float currentTeamSpeedMultiplier)
		{
			skills.MultiplyBy(OwnerTeam.GameSim.Config.boost.doubleSkillMultiplier, SkillType.Defense);
			skills.MultiplyBy(OwnerTeam.GameSim.Config.boost.doubleSkillMultiplier, SkillType.Dribbling);
			skills.MultiplyBy(OwnerTeam.GameSim.Config.boost.doubleSkillMultiplier, SkillType.Passing);
			skills.MultiplyBy(OwnerTeam.GameSim.Config.boost.doubleSkillMultiplier, SkillType.Shooting);
			// Unlike the skill lines, the speed factor comes from MatchGameManager.Instance's
			// match simulator config, not from OwnerTeam.GameSim.
			currentTeamSpeedMultiplier *= MatchGameManager.Instance.MatchSim.Config.boost.doubleSpeedMultiplier;
		}
	}
}
