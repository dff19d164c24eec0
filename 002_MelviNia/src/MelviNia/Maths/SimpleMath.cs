using System;

namespace MelviNia.Maths
{
	public static class SimpleMath
	{
		/// <summary>
		/// The simulation's only random source; replace it with a seeded one for repeatable runs.
		/// </summary>
		public static Random randomNumber = new Random();

		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : (value > max ? max : value);
		}

		public static float RandomFloat(float min, float max)
		{
			return min + (max - min) * (float)randomNumber.NextDouble();
		}

		public static float DegreeToRadian(float degrees)
		{
			return degrees * (float)Math.PI / 180f;
		}

		public static float RadianToDegree(float radians)
		{
			return radians * 180f / (float)Math.PI;
		}
	}
}
