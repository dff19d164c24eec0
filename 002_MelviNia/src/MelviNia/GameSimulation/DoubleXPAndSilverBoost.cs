/*
 * Boost with no overrides, so AdjustValues and Step stay the base no-ops and no skill or speed
 * changes.
 */
using System;
using MelviNia.Data;

namespace MelviNia.GameSimulation
{
	[Serializable]
	public class DoubleXPAndSilverBoost : BoostBase
	{
		public DoubleXPAndSilverBoost(SimTeam ownerTeam) : base(ownerTeam) {  }
		
		public override BoostType Type {
			get { return BoostType.DoubleXPAndSilver; }
		}
	}
}
