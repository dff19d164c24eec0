/*
 * Pins the PlayerDataUtilities tables at their band edges. It checks that each XP ceiling maps
 * back to its own level and that one point more maps to the next level. It also checks that levels
 * stop at 30 and that inputs outside the bands get fixed fallback values. The tests only call
 * static methods and share no state, so they can run in any order.
 */
using GameData;
using Xunit;

namespace MelviNia.Tests
{
	public class PlayerDataUtilitiesTests
	{
		[Fact]
		public void XpCeilingsAndLevelBandsAgreeAcrossAllLevels()
		{
			// Levels 1 through 30 are walked so that every band edge is checked both ways, not
			// just a sample.
			for(int level = 1; level <= 30; level++)
			{
				int ceiling = PlayerDataUtilities.ReturnMaxXP(level);
				Assert.Equal(level, PlayerDataUtilities.ReturnLevel(ceiling));
				// For level 5, the ceiling maps to 5 and the ceiling plus one maps to 6. At level
				// 30, Math.Min keeps the expected value at 30, because no band lies above the cap.
				Assert.Equal(System.Math.Min(level + 1, 30), PlayerDataUtilities.ReturnLevel(ceiling + 1));
			}
		}

		[Fact]
		public void LevelCapAndXpFallbacks()
		{
			Assert.Equal(30, PlayerDataUtilities.ReturnLevel(1000000));
			// Negative XP does not throw; it falls to level 1.
			Assert.Equal(1, PlayerDataUtilities.ReturnLevel(-5));
			// Only 31 gets the open-ended int.MaxValue ceiling; both 0 and 32 fall outside the
			// table and get 25.
			Assert.Equal(int.MaxValue, PlayerDataUtilities.ReturnMaxXP(31));
			Assert.Equal(25, PlayerDataUtilities.ReturnMaxXP(0));
			Assert.Equal(25, PlayerDataUtilities.ReturnMaxXP(32));
		}

		[Fact]
		public void ContractCostDoublesEveryFiveLevelsAndFallsBackOutsideTheBands()
		{
			// One XP point across the 625 edge doubles the cost from 500 to 1000. From 500 to
			// 16000 is five doublings, and the next band reaches 32000. Negative XP also gets
			// 32000, the top value.
			Assert.Equal(500, PlayerDataUtilities.ReturnContractCost(625));
			Assert.Equal(1000, PlayerDataUtilities.ReturnContractCost(626));
			Assert.Equal(16000, PlayerDataUtilities.ReturnContractCost(75625));
			Assert.Equal(32000, PlayerDataUtilities.ReturnContractCost(75626));
			Assert.Equal(32000, PlayerDataUtilities.ReturnContractCost(-1));
		}

		[Fact]
		public void DifficultyStatCapsAndSkillSlotsFollowTheirLevelBands()
		{
			// The difficulty steps up between levels 4 and 5, and again between 22 and 23.
			Assert.Equal((int)DificultyLevels.Easy, PlayerDataUtilities.ReturnDificulty(4));
			Assert.Equal((int)DificultyLevels.Normal, PlayerDataUtilities.ReturnDificulty(5));
			Assert.Equal((int)DificultyLevels.Hard, PlayerDataUtilities.ReturnDificulty(22));
			Assert.Equal((int)DificultyLevels.VeryHard, PlayerDataUtilities.ReturnDificulty(23));
			Assert.Equal(15, PlayerDataUtilities.ReturnMaxStatUpgrade(12));
			Assert.Equal(100, PlayerDataUtilities.ReturnMaxStatUpgrade(30));
			// Level 0 gets the same stat cap as level 30, so an out-of-range level does not mean a
			// small cap.
			Assert.Equal(100, PlayerDataUtilities.ReturnMaxStatUpgrade(0));
			Assert.Equal(61, PlayerDataUtilities.ReturnStatsUpgradeCost(30));
			// The points earned rise by 3 between levels 14 and 15. Beyond the last level, they
			// are 0.
			Assert.Equal(26, PlayerDataUtilities.ReturnStatPointsEarned(14));
			Assert.Equal(29, PlayerDataUtilities.ReturnStatPointsEarned(15));
			Assert.Equal(0, PlayerDataUtilities.ReturnStatPointsEarned(31));
			Assert.Equal(1, PlayerDataUtilities.ReturnSkillSlots(9));
			Assert.Equal(2, PlayerDataUtilities.ReturnSkillSlots(10));
			Assert.Equal(4, PlayerDataUtilities.ReturnSkillSlots(28));
		}

		[Fact]
		public void SlotPriceUsesTheLevelOfTheXpAndRejectsUnknownSlots()
		{
			// ReturnSlotPrice takes XP, not a level. At XP 0 slot 1 costs 20000, but at the
			// level-10 ceiling it costs 10000, so the price drops as the level rises.
			Assert.Equal(20000, PlayerDataUtilities.ReturnSlotPrice(0, 1));
			Assert.Equal(10000, PlayerDataUtilities.ReturnSlotPrice(PlayerDataUtilities.ReturnMaxXP(10), 1));
			Assert.Equal(35000, PlayerDataUtilities.ReturnSlotPrice(PlayerDataUtilities.ReturnMaxXP(16), 2));
			Assert.Equal(60000, PlayerDataUtilities.ReturnSlotPrice(PlayerDataUtilities.ReturnMaxXP(27), 3));
			// Slot numbers outside 1 to 3 return -1 instead of throwing.
			Assert.Equal(-1, PlayerDataUtilities.ReturnSlotPrice(0, 0));
			Assert.Equal(-1, PlayerDataUtilities.ReturnSlotPrice(0, 4));
		}

		[Fact]
		public void TeamLevelCountsTheOwnerTwiceAndTruncates()
		{
			Assert.Equal(8, PlayerDataUtilities.ReturnTeamLevel(10, new int[] { 4, 6 }));
			// With no teammates, the result is the owner's own level.
			Assert.Equal(7, PlayerDataUtilities.ReturnTeamLevel(7, new int[0]));
		}
	}
}
