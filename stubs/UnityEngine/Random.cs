// Part of the stand-in for the Unity engine (UnityEngine): random numbers.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		// int: max exclusive (min when max <= min); float: both ends inclusive
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		public static float Range(float min, float max) => min + (float)(rng.NextDouble() * (max - min));
	}
}
