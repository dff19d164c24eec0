using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>A match field scene.</summary>
		static void BuildMatch()
		{
		}
	}
}
