/*
 * Five team skills; server skill IDs map to them as the enum value plus one.
 */
global using SkillType = MelviNia.Data.SkillType;

namespace MelviNia.Data
{
	public enum SkillType
	{
		Shooting,
		Passing,
		Dribbling,
		Speed,
		Defense
	}
}
