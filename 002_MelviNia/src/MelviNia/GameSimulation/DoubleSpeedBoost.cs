/*
 * Boost that only multiplies the by-reference team speed multiplier by doubleSpeedMultiplier from
 * MatchGameManager.Instance's match simulator config; skills are unchanged.
 */
using System;
using MelviNia.Data;

namespace MelviNia.GameSimulation
{
	[Serializable]
	public class DoubleSpeedBoost : BoostBase
	{
		public DoubleSpeedBoost(SimTeam ownerTeam) : base(ownerTeam) {  }
		
		public override BoostType Type {
			get { return BoostType.DoubleSpeed; }
		}
		
		public override void AdjustValues(TeamSkills skills, ref float currentTeamSpeedMultiplier)
		{
			currentTeamSpeedMultiplier *= MatchGameManager.Instance.MatchSim.Config.boost.doubleSpeedMultiplier;
		}
	}
}
