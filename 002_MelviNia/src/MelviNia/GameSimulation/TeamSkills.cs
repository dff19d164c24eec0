/*
 * Holds a team's five skill levels as floats, which can start at zero, all equal to one average,
 * or copied from another set. SimTeam keeps an original and a current set, and raises the current
 * one by a difficulty bonus and by boosts. MultiplyBy scales either every skill or only the one
 * named by a SkillType. AveragePoints is the plain mean of the five, and SimTeam uses it to look
 * up the difficulty bonus.
 */
using System;
using MelviNia.Data;

namespace MelviNia.GameSimulation
{
	/// <summary>
	/// Skill levels of a team, 0 to MainConfig.maxUserStatsLevel.
	/// </summary>
	[Serializable]
	public class TeamSkills
	{
		public float shooting;
		public float passing;
		public float dribbling;
		public float speed;
		public float defense;

		public TeamSkills()
		{
		}

		public TeamSkills(float averagePoints)
		{
			shooting = passing = dribbling = speed = defense = averagePoints;
		}

		public TeamSkills(TeamSkills copy)
		{
			shooting = copy.shooting;
			passing = copy.passing;
			dribbling = copy.dribbling;
			speed = copy.speed;
			defense = copy.defense;
		}

		public float AveragePoints
		{
			// Example: 10, 20, 30, 40 and 50 average to 30.
			get { return (shooting + passing + dribbling + speed + defense) / 5f; }
		}

		public void MultiplyBy(float multiplier)
		{
			shooting *= multiplier;
			passing *= multiplier;
			dribbling *= multiplier;
			speed *= multiplier;
			defense *= multiplier;
		}

		public void MultiplyBy(float multiplier, SkillType skill)
		{
			switch (skill)
			{
				case SkillType.Shooting: shooting *= multiplier; break;
				case SkillType.Passing: passing *= multiplier; break;
				case SkillType.Dribbling: dribbling *= multiplier; break;
				case SkillType.Speed: speed *= multiplier; break;
				case SkillType.Defense: defense *= multiplier; break;
			}
		}

		/// <summary>
		/// The server numbers skills from 1, in SkillType order.
		/// </summary>
		public static SkillType GetSkillTypeBySkillID(int skillId)
		{
			// Example: ID 1 gives Shooting (0) and ID 5 gives Defense; ID 0 or ID 6 gives a value
			// that no MultiplyBy case matches, so MultiplyBy leaves the skills as they are.
			return (SkillType)(skillId - 1);
		}
	}
}
