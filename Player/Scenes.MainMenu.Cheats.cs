namespace Player
{
	public static partial class Scenes
	{
		/// <summary>The main menu's developer cheat menu.</summary>
		static void BuildMainMenuCheats()
		{
			Root("MainMenuCheats", typeof(MainMenuCheatManager));
		}
	}
}
