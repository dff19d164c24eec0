/*
 * Serializable match timing values, with helpers that pick the period length by build flag and
 * turn two periods into a whole-minute count.
 */
using System;
using MelviNia.Utils;

namespace MelviNia.Config
{
	[Serializable]
	public class MatchSimulationConfigs
	{
		public float periodTotalTimeForChinese = 120 * 1000;
		public float PeriodTotalTime = 80 * 1000;
		public float PreparationTime = 4200;
		public float MoveObjectsAfterHalfTimer = 1500;
		public float HalfTime = 4000;
		
		public int GetMatchTime (bool isBuildForChinese) {
			if (isBuildForChinese) {
				return (int)periodTotalTimeForChinese;
			}
			
			return (int)PeriodTotalTime;
		}
		
		public int GetMatchTotalTime(bool isBuildForChinese) {
			int matchTime = GetMatchTime(isBuildForChinese);
			int matchTotalTimeMilisecond = matchTime *2;
			// Minutes is the minutes component, not TotalMinutes: 80000 × 2 = 160000 ms is 2 min
			// 40 s, so this returns 2.
			return TimeSpan.FromMilliseconds(matchTotalTimeMilisecond).Minutes;
		}
	}
}
