using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The brand campaigns: CampaignManager with its camera overlay (label and close button), the holder
		/// of the trackers and the menu camera it turns back on; the menu's contents holder that the overlay hides;
		/// and the coin shop's campaign row prefab.
		/// </summary>
		static void BuildCampaigns()
		{
			Root("CampaignManager", root =>
			{
				CampaignManager campaigns = root.GetComponent<CampaignManager>();
				campaigns.content = Node("Content", root);
				campaigns.label = Child<SpriteText>(campaigns.content, "Label");
				campaigns.closeButton = Child<UIButtonMash>(campaigns.content, "Close");
				campaigns.TrackersGameObject = Node("Trackers", root);
				campaigns.MainCamera = MainMenuCameraManager.Instance.gameObject;
			}, typeof(CampaignManager));
			MainMenuManager menu = MainMenuManager.Instance;
			menu.contentContainer = menu.contentContainer ?? Node("Contents", menu.gameObject);
			menu.getMoreCoins.itemGetMoreCoinsCampaign = Filled(Asset<ItemGetMoreCoinsCampaign>("ItemGetMoreCoinsCampaign"));
		}
	}
}
