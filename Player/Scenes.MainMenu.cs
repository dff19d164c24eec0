using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The main menu scene ("FrontEnd"): the avatars' holder, the bot catalogue and the menu
		/// camera before the manager that finds them.
		/// </summary>
		static void BuildMainMenu()
		{
			Root("MenuData", typeof(MenuData));
			Root("CreatorBot", typeof(CreatorBot));
			Root("MainMenuCamera", typeof(MainMenuCameraManager));
			Root("MainMenuManager", root =>
			{
				WirePlay(root);
				BuildMainMenuTeam(root.GetComponent<MainMenuManager>());
			}, typeof(MainMenuManager));
			BuildCampaigns();
			BuildMainMenuCheats();
		}
	}
}
