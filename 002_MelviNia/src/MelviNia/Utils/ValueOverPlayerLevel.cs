using System;
using MelviNia.Maths;

namespace MelviNia.Utils
{
	/// <summary>
	/// A tuning value that grows (or shrinks) linearly from level 0 to maxLevel and stays flat beyond.
	/// </summary>
	[Serializable]
	public class ValueOverPlayerLevel
	{
		public float valueAtMinLevel;
		public float valueAtMaxLevel;
		public float maxLevel = 30;

		public float GetValueAtLevel(float level)
		{
			float t = maxLevel > 0 ? SimpleMath.Clamp(level / maxLevel, 0, 1) : 1;
			return valueAtMinLevel + (valueAtMaxLevel - valueAtMinLevel) * t;
		}
	}
}
