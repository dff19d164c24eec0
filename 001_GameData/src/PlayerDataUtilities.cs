/*
 * Maps a player's XP and level onto progression values through fixed lookup tables: level
 * thresholds, contract and slot prices, stat caps and stat points, skill slot counts and a
 * difficulty tier. ReturnLevel turns an XP total into a level from 1 to 30. ReturnSlotPrice calls
 * it first, so the slot price tables are always indexed by that level; the other methods take XP
 * or a level directly. The XP boundaries in ReturnLevel, ReturnMaxXP and ReturnContractCost are
 * the same numbers, so changing one threshold means changing it in all three. Every method is
 * static and keeps no state, so calls can be made in any order.
 */
using System.Collections;

namespace GameData
{
	/// <summary>
	/// Values run 0 to 3 in order, the same integers ReturnDificulty returns, so its result can be
	/// cast to this enum.
	/// </summary>
	public enum DificultyLevels
	{
		Easy=0,
		Normal,
		Hard,
		VeryHard,
	};

	public static class PlayerDataUtilities 
	{
		/// <summary>
		/// Returns the xp target.
		/// </summary>
		/// <returns>The xp target.</returns>
		/// <param name="_level">Level.</param>
		public static int ReturnMaxXP(int _level)
		{
			// Each level maps to the highest XP total that ReturnLevel still counts as that level.
			// For example, level 5 gives 625, and ReturnLevel(626) already gives 6.
			if(_level == 1)
			{
				return 25;
			}

			if(_level == 2)
			{
				return 75;
			}

			if(_level == 3)
			{
				return 175;
			}

			if(_level == 4)
			{
				return 375;
			}

			if(_level == 5)
			{
				return 625;
			}

			if(_level == 6)
			{
				return 925;
			}

			if(_level == 7)
			{
				return 1425;
			}

			if(_level == 8)
			{
				return 2225;
			}

			if(_level == 9)
			{
				return 3225;
			}
			
			if(_level == 10)
			{
				return 4625;
			}

			if(_level == 11)
			{
				return 6325;
			}

			if(_level == 12)
			{
				return 8125;
			}

			if(_level == 13)
			{
				return 10025;
			}

			if(_level == 14)
			{
				return 12025;
			}

			if(_level == 15)
			{
				return 14125;
			}

			if(_level == 16)
			{
				return 16325;
			}

			if(_level == 17)
			{
				return 18625;
			}

			if(_level == 18)
			{
				return 21025;
			}

			if(_level == 19)
			{
				return 23525;
			}

			if(_level == 20)
			{
				return 26125;
			}

			if(_level == 21)
			{
				return 28825;
			}

			if(_level == 22)
			{
				return 32025;
			}

			if(_level == 23)
			{
				return 35725;
			}

			if(_level == 24)
			{
				return 39925;
			}

			if(_level == 25)
			{
				return 44625;
			}

			if(_level == 26)
			{
				return 49825;
			}

			if(_level == 27)
			{
				return 55525;
			}

			if(_level == 28)
			{
				return 61725;
			}

			if(_level == 29)
			{
				return 68425;
			}

			if(_level == 30)
			{
				return 75625;
			}

			// Level 31 returns int.MaxValue, so that threshold is never reached. Any level outside
			// 1 to 31, including 0 or a negative value, falls through to 25, the level-1 value.
			if(_level == 31)
			{
				return int.MaxValue;
			}
		
			return 25;
		}

		/// <summary>
		/// Returns the contract cost.
		/// </summary>
		/// <returns>The contract cost.</returns>
		/// <param name="_xp">Xp.</param>
		public static int ReturnContractCost(int _xp)
		{
			// The bands follow groups of five levels from ReturnLevel's table: 0 to 625 covers
			// levels 1 to 5, 626 to 4625 covers 6 to 10, and so on, with the cost doubling each
			// band. XP above 75625, or any negative XP, matches no band and falls through to
			// 32000.
			if(_xp >= 0 && _xp <= 625)
			{
				return 500;
			}

			if(_xp >= 626 && _xp <= 4625)
			{
				return 1000;
			} 

			if(_xp >= 4626 && _xp <= 14125)
			{
				return 2000;
			}

			if(_xp >= 14126 && _xp <= 26125)
			{
				return 4000;
			}

			if(_xp >= 26126 && _xp <= 44625)
			{
				return 8000;
			}

			if(_xp >= 44626 && _xp <= 75625)
			{
				return 16000;
			}

			return 32000;
		}

		/// <summary>
		/// Returns the level.
		/// </summary>
		/// <returns>The level.</returns>
		/// <param name="_xp">Xp.</param>
		public static int ReturnLevel(int _xp)
		{
			// Bands are inclusive on both ends and tested in order, so the first match wins. Any
			// XP at or below 25, including negative XP, gives level 1. For example, 100 falls in
			// 76 to 175 and gives 3.
			if(_xp <= 25)
			{
				return 1;
			}
			else if(_xp >= 26 && _xp <=75)
			{
				return 2;
			}
			else if(_xp >= 76 && _xp <=175)
			{
				return 3;
			}
			else if(_xp >= 176 && _xp <= 375)
			{
				return 4;
			}
			else if(_xp >= 376 && _xp <= 625)
			{
				return 5;
			}
			else if(_xp >= 626 && _xp <= 925)
			{
				return 6;
			}
			else if(_xp >= 926 && _xp <= 1425)
			{
				return 7;
			}
			else if(_xp >= 1426 && _xp <= 2225)
			{
				return 8;
			}
			else if(_xp >= 2226 && _xp <= 3225)
			{
				return 9;
			}
			else if(_xp >= 3226 && _xp <= 4625)
			{
				return 10;
			}
			else if(_xp >= 4626 && _xp <= 6325)
			{
				return 11;
			}
			else if(_xp >= 6326 && _xp <= 8125)
			{
				return 12;
			}
			else if(_xp >= 8126 && _xp <= 10025)
			{
				return 13;
			}
			else if(_xp >= 10026 && _xp <= 12025)
			{
				return 14;
			}
			else if(_xp >= 12026 && _xp <= 14125)
			{
				return 15;
			}
			else if(_xp >= 14126 && _xp <= 16325)
			{
				return 16;
			}
			else if(_xp >= 16326 && _xp <= 18625)
			{
				return 17;
			}
			else if(_xp >= 18626 && _xp <= 21025)
			{
				return 18;
			}
			else if(_xp >= 20126 && _xp <= 23525)
			{
				return 19;
			}			
			else if(_xp >= 23526 && _xp <= 26125)
			{
				return 20;
			}			
			else if(_xp >= 26126 && _xp <= 28825)
			{
				return 21;
			}
			else if(_xp >= 28826 && _xp <= 32025)
			{
				return 22;
			}
			else if(_xp >= 32026 && _xp <= 35725)
			{
				return 23;
			}
			else if(_xp >= 35726 && _xp <= 39925)
			{
				return 24;
			}
			else if(_xp >= 39926 && _xp <= 44625)
			{
				return 25;
			}
			else if(_xp >= 44626 && _xp <= 49825)
			{
				return 26;
			}
			else if(_xp >= 49826 && _xp <= 55525)
			{
				return 27;
			}
			
			else if(_xp >= 55526 && _xp <= 61725)
			{
				return 28;
			}
			
			else if(_xp >= 61726 && _xp <= 68425)
			{
				return 29;
			}
			
			else if(_xp >= 68426 && _xp <= 75625)
			{
				return 30;
			}

			else if(_xp >= 75626)
			{
				// XP beyond 75625 stays at level 30, so the result never exceeds 30 even though
				// ReturnMaxXP defines a level 31.
				return 30;
			}

			return 1;
		}

		/// <summary>
		/// Returns the dificulty.
		/// </summary>
		/// <returns>The dificulty.</returns>
		/// <param name="_level">Level.</param>
		public static int ReturnDificulty(int _level)
		{
			// Levels 1 to 4 give 0 (Easy), 5 to 14 give 1, 15 to 22 give 2, and 23 and above give
			// 3 (VeryHard). Zero and negative levels also give 0.
			if(_level <= 4)
			{
				return 0;
			}
			else if(_level >=5 && _level <= 14)
			{
				return 1;
			}
			else if(_level >= 15 && _level <= 22)
			{
				return 2;
			}
			else if(_level >= 23)
			{
				return 3;
			}

			return 0;
		}

		/// <summary>
		/// Returns the max stat upgrade.
		/// </summary>
		/// <returns>The max stat upgrade.</returns>
		/// <param name="_level">Level.</param>
		public static int ReturnMaxStatUpgrade(int _level)
		{
			// The cap rises by 5 for each block of five levels: levels 1 to 4 give 5, up to levels
			// 25 to 29, which give 30. Level 30 and above returns 100, and so do 0 and negative
			// levels, because they match no band.
			if(_level >=1 && _level < 5)
			{
				return 5;
			}
			else if(_level >= 5 && _level < 10)
			{
				return 10;
			}
			else if(_level >= 10 && _level < 15)
			{
				return 15;
			}
			else if(_level >= 15 && _level < 20)
			{
				return 20;
			}
			else if(_level >= 20 && _level < 25)
			{
				return 25;
			}
			else if(_level >= 25 && _level < 30)
			{
				return 30;
			}

			return 100;
		}
		
		/// <summary>
		/// Returns the stats upgrade cost.
		/// </summary>
		/// <returns>The stats upgrade cost.</returns>
		/// <param name="_level">Level.</param>
		public static int ReturnStatsUpgradeCost(int _level)
		{
			// The cost grows linearly with the level. For example, level 3 costs 2 * 3 + 1 = 7,
			// and level 0 costs 1.
			return 2 * _level + 1;
		}
		
		/// <summary>
		/// Returns the stats upgradeable percentage.
		/// </summary>
		/// <returns>The stats upgradeable percentage.</returns>
		/// <param name="_level">Level.</param>
		public static float ReturnStatsUpgradeablePercentage(int _level)
		{
			return 0.0F;
		}

		/// <summary>
		/// Returns the offered team level.
		/// </summary>
		/// <returns>The team level.</returns>
		/// <param name="teamOwnerLevel">Team owner level.</param>
		/// <param name="otherTeamMemberLevels">Other team member level.</param>
		public static int ReturnTeamLevel(int teamOwnerLevel, int[] otherTeamMemberLevels)
		{
			// The owner's level is seeded into the sum, so the average covers the whole team. A
			// null array throws when foreach reads it.
			int sum = teamOwnerLevel;
			foreach(int level in otherTeamMemberLevels)
			{
				sum += level;
			}

			// The divisor adds 1 for the owner. With an empty array the average is just the
			// owner's level, and the method returns the owner's level.
			float avg = (float)sum/((float)otherTeamMemberLevels.Length+1);
			// The owner is weighted twice: once inside the average and once here. For example,
			// owner 10 with others {4, 6} gives avg 20/3 ≈ 6.67, then (10 + 6.67) / 2 ≈ 8.33.
			float returnValue = ((float)teamOwnerLevel+avg)/2;
			// The cast truncates toward zero, so 8.33 becomes 8.
			return (int)returnValue;
		}

		/// <summary>
		/// Returns the stat points earned.
		/// </summary>
		/// <returns>The stat points earned.</returns>
		/// <param name="_level">Level.</param>
		public static int ReturnStatPointsEarned(int _level)
		{
			// These are cumulative totals. They rise by 2 per level from 0 at level 1 to 26 at
			// level 14, then by 3 per level from 29 at level 15 to 74 at level 30. Any level
			// outside 1 to 30 returns 0.
			if(_level == 1)
			{
				return 0;
			}

			if(_level == 2)
			{
				return 2;
			}

			if(_level == 3)
			{
				return 4;
			}

			if(_level == 4)
			{
				return 6;
			}

			if(_level == 5)
			{
				return 8;
			}

			if(_level == 6)
			{
				return 10;
			}

			if(_level == 7)
			{
				return 12;
			}

			if(_level == 8)
			{
				return 14;
			}

			if(_level == 9)
			{
				return 16;
			}

			if(_level == 10)
			{
				return 18;
			}

			if(_level == 11)
			{
				return 20;
			}

			if(_level == 12)
			{
				return 22;
			}

			if(_level == 13)
			{
				return 24;
			}

			if(_level == 14)
			{
				return 26;
			}

			if(_level == 15)
			{
				return 29;
			}

			if(_level == 16)
			{
				return 32;
			}

			if(_level == 17)
			{
				return 35;
			}

			if(_level == 18)
			{
				return 38;
			}

			if(_level == 19)
			{
				return 41;
			}

			if(_level == 20)
			{
				return 44;
			}

			if(_level == 21)
			{
				return 47;
			}

			if(_level == 22)
			{
				return 50;
			}

			if(_level == 23)
			{
				return 53;
			}

			if(_level == 24)
			{
				return 56;
			}

			if(_level == 25)
			{
				return 59;
			}

			if(_level == 26)
			{
				return 62;
			}

			if(_level == 27)
			{
				return 65;
			}

			if(_level == 28)
			{
				return 68;
			}

			if(_level == 29)
			{
				return 71;
			}
			
			if(_level == 30)
			{
				return 74;
			}
			
			return 0;
		}

		/// <summary>
		/// Returns the skill slots.
		/// </summary>
		/// <returns>The skill slots.</returns>
		/// <param name="_level">Level.</param>
		public static int ReturnSkillSlots(int _level)
		{
			// Slots are given in blocks of nine levels: 1 to 9 get 1, 10 to 18 get 2, 19 to 27 get
			// 3, and 28 and above get 4. Zero and negative levels also get 1.
			if(_level <= 9)
			{
				return 1;
			}
			else if(_level >= 10 && _level <= 18)
			{
				return 2;
			}
			else if(_level >= 19 && _level <= 27)
			{
				return 3;
			}
			else if(_level >= 28)
			{
				return 4;
			}

			return 1;
		}

		#region SlotPrice Methods
		/// <summary>
		/// Returns the slot price.
		/// </summary>
		/// <returns>The slot price.</returns>
		/// <param name="_XP">_XP.</param>
		public static int ReturnSlotPrice(int _XP,int _slot)
		{
			// The price depends on the level derived from XP, not on the XP itself. For example,
			// XP 1000 gives level 7, and _slot 1 then costs Slot2Price(7) = 14000.
			int localLevel = PlayerDataUtilities.ReturnLevel(_XP);
			int _value = -1;
			if(_slot == 1)
				_value = Slot2Price(localLevel);
			else if(_slot == 2)
				_value = Slot3Price(localLevel);
			else if(_slot == 3)
				_value = Slot4Price(localLevel);
			// _slot 1, 2 and 3 select Slot2Price, Slot3Price and Slot4Price. Any other _slot value
			// leaves _value at -1 and returns it.
			return _value;
		}

		/// <summary>
		/// Slot2s the price.
		/// </summary>
		/// <returns>The price.</returns>
		/// <param name="_level">_level.</param>
		private static int Slot2Price(int _level)
		{
			// The price falls by 1000 per level from 20000 at level 1 to 12000 at level 9, then
			// stays at 10000 for levels 10 to 30. Since ReturnLevel only yields 1 to 30, the final
			// 20000 is reached only by levels outside that range.
			if(_level == 1)
				return 20000;
			if(_level == 2)
				return 19000;
			if(_level == 3)
				return 18000;
			if(_level == 4)
				return 17000;
			if(_level == 5)
				return 16000;
			if(_level == 6)
				return 15000;
			if(_level == 7)
				return 14000;
			if(_level == 8)
				return 13000;
			if(_level == 9)
				return 12000;
			if(_level == 10)
				return 10000;
			if(_level == 11)
				return 10000;
			if(_level == 12)
				return 10000;
			if(_level == 13)
				return 10000;
			if(_level == 14)
				return 10000;
			if(_level == 15)
				return 10000;
			if(_level == 16)
				return 10000;
			if(_level == 17)
				return 10000;
			if(_level == 18)
				return 10000;
			if(_level == 19)
				return 10000;
			if(_level == 20)
				return 10000;
			if(_level == 21)
				return 10000;
			if(_level == 22)
				return 10000;
			if(_level == 23)
				return 10000;
			if(_level == 24)
				return 10000;
			if(_level == 25)
				return 10000;
			if(_level == 26)
				return 10000;
			if(_level == 27)
				return 10000;
			if(_level == 28)
				return 10000;
			if(_level == 29)
				return 10000;
			if(_level == 30)
				return 10000;
			return 20000;
		}

		/// <summary>
		/// Slot3s the price.
		/// </summary>
		/// <returns>The price.</returns>
		/// <param name="_level">_level.</param>
		private static int Slot3Price(int _level)
		{
			// The price steps down in bands: 60000 for levels 1 to 5, 50000 for 6 to 11, 40000 for
			// 12 to 15, 35000 for 16 to 18 and 20000 for 19 to 30. Other levels return 60000.
			if(_level == 1)
				return 60000;
			if(_level == 2)
				return 60000;
			if(_level == 3)
				return 60000;
			if(_level == 4)
				return 60000;
			if(_level == 5)
				return 60000;
			if(_level == 6)
				return 50000;
			if(_level == 7)
				return 50000;
			if(_level == 8)
				return 50000;
			if(_level == 9)
				return 50000;
			if(_level == 10)
				return 50000;
			if(_level == 11)
				return 50000;
			if(_level == 12)
				return 40000;
			if(_level == 13)
				return 40000;
			if(_level == 14)
				return 40000;
			if(_level == 15)
				return 40000;
			if(_level == 16)
				return 35000;
			if(_level == 17)
				return 35000;
			if(_level == 18)
				return 35000;
			if(_level == 19)
				return 20000;
			if(_level == 20)
				return 20000;
			if(_level == 21)
				return 20000;
			if(_level == 22)
				return 20000;
			if(_level == 23)
				return 20000;
			if(_level == 24)
				return 20000;
			if(_level == 25)
				return 20000;
			if(_level == 26)
				return 20000;
			if(_level == 27)
				return 20000;
			if(_level == 28)
				return 20000;
			if(_level == 29)
				return 20000;
			if(_level == 30)
				return 20000;

			return 60000;
		}

		/// <summary>
		/// Slot4s the price.
		/// </summary>
		/// <returns>The price.</returns>
		/// <param name="_level">_level.</param>
		private static int Slot4Price(int _level)
		{
			// The price is 120000 for levels 1 to 19, 90000 for 20 to 26 and 60000 for 27 to 30.
			// Other levels return 120000.
			if(_level == 1)
				return 120000;
			if(_level == 2)
				return 120000;
			if(_level == 3)
				return 120000;
			if(_level == 4)
				return 120000;
			if(_level == 5)
				return 120000;
			if(_level == 6)
				return 120000;
			if(_level == 7)
				return 120000;
			if(_level == 8)
				return 120000;
			if(_level == 9)
				return 120000;
			if(_level == 10)
				return 120000;
			if(_level == 11)
				return 120000;
			if(_level == 12)
				return 120000;
			if(_level == 13)
				return 120000;
			if(_level == 14)
				return 120000;
			if(_level == 15)
				return 120000;
			if(_level == 16)
				return 120000;
			if(_level == 17)
				return 120000;
			if(_level == 18)
				return 120000;
			if(_level == 19)
				return 120000;
			if(_level == 20)
				return 90000;
			if(_level == 21)
				return 90000;
			if(_level == 22)
				return 90000;
			if(_level == 23)
				return 90000;
			if(_level == 24)
				return 90000;
			if(_level == 25)
				return 90000;
			if(_level == 26)
				return 90000;
			if(_level == 27)
				return 60000;
			if(_level == 28)
				return 60000;
			if(_level == 29)
				return 60000;
			if(_level == 30)
				return 60000;
			return 120000;
		}		
		#endregion

		public static Hashtable ReturnMatchReward(int something)
		{
			Hashtable hash = new Hashtable();
			
			hash.Add("key","value");
			
			return hash;
		}
	}
}
