extern alias server;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

namespace MelviNia.Tests
{
	public class CampaignTests
	{
		/// <summary>Opens the coin shop once the campaigns are in, and returns its campaign rows.</summary>
		static ItemGetMoreCoinsCampaign[] OpenShopCampaigns()
		{
			Assert.True(Game.StepUntil(() => CampaignManager.Instance != null && CampaignManager.Instance.campaigns.Cast<Hashtable>().Count(c => c.ContainsKey("loaded")) == 2));
			GetMoreCoins shop = MainMenuManager.Instance.getMoreCoins;
			shop.Load();
			Assert.True(Game.StepUntil(() => shop.IsVisible));
			return Enumerable.Range(0, shop.list.Count).Select(i => shop.list.GetItem(i).gameObject.GetComponent<ItemGetMoreCoinsCampaign>()).Where(r => r != null).ToArray();
		}

		[Fact]
		public void TheShopListsTheCampaignsAndAScanRedeemsACampaignsCoinsOnce()
		{
			server::GameServer.User me = Game.StartMainMenu();
			ItemGetMoreCoinsCampaign[] rows = OpenShopCampaigns();
			Assert.Equal(new[] { "SODA POP", "RUN SHOES" }, rows.Select(r => r.description.Text));
			int gold = me.Gold;

			// The editor simulates the scan; the campaign's 10 gold are granted, and its row waits for the cooldown.
			Game.Press(rows[0].button);
			Assert.True(CampaignManager.Instance.content.activeSelf);
			Assert.Same(rows[0], MainMenuManager.Instance.getMoreCoins.CurrentCampaign);
			Assert.True(Game.StepUntil(() => GlobalParams.Instance.GoldCoins == gold + 10));
			Assert.Equal(gold + 10, me.Gold);
			Assert.False(CampaignManager.Instance.content.activeSelf);
			Assert.False(rows[0].button.controlIsEnabled);

			// Back in the menu later, the campaign is offered again, but the server refuses a second redemption.
			LevelLoader.Instance.RestartGameInMainMenuLevel();
			Assert.True(Game.StepUntil(() => MainMenuManager.Instance != null && MainMenuManager.Instance.HasInitialized));
			rows = OpenShopCampaigns();
			Game.Press(rows[0].button);
			Assert.True(CampaignManager.Instance.content.activeSelf);
			Assert.True(Game.StepUntil(() => !CampaignManager.Instance.content.activeSelf));
			Assert.Equal(gold + 10, me.Gold);
			Assert.Equal(gold + 10, GlobalParams.Instance.GoldCoins);
		}
	}
}
