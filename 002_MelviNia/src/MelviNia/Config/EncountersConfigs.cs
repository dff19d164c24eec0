/*
 * Holds serializable encounter tuning values: a level-dependent stat bonus for the human team and
 * float probability factors, each given a default here except that bonus, which has no
 * initializer.
 */
using System;
using MelviNia.Utils;

namespace MelviNia.Config
{
	[Serializable]
	public class EncountersConfigs
	{
		public ValueOverPlayerLevel HumanTeamAddedStatBonus;
		public float multiplierForDifficultyBonus = 1.5f;
		public float PassBlockProbFactor = 1.0f;
		public float ShotBlockProbFactor = 1.0f;
		public float TackleProbFactor = 1;
		public float ProbFactorForGoalCoverer = 2f;
		public float shortRunDribbleProbFactor = 1.5f;
		public float SpecialKickProbFactor = 2f;
	}
}
