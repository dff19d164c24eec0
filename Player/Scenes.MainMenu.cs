using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>The main menu scene ("FrontEnd").</summary>
		static void BuildMainMenu()
		{
		}
	}
}
