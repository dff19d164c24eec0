extern alias server;
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace MelviNia.Tests
{
	/// <summary>
	/// The main menu's coin shop (purchases through the platform the boot scene picks, the editor's, and the
	/// silver-for-gold exchange) and Facebook binding with its duality path from the settings, against the
	/// server stand-in.
	/// </summary>
	public class StoreAndSocialTests
	{
		static server::GameServer.User Me => Game.Server.Users[GlobalParams.Instance.UserID];

		/// <summary>Opens the menu's coin shop on a tab, as the top bar's gold and silver buttons do, and waits for the list.</summary>
		static GetMoreCoins OpenShop(CurrencyType tab)
		{
			GetMoreCoins shop = MainMenuManager.Instance.getMoreCoins;
			Game.Press((AutoSpriteControlBase)MainMenuManager.Instance.topBar.buttons[tab == CurrencyType.GoldCoins ? 3 : 4]);
			Assert.True(Game.StepUntil(() => shop.IsVisible));
			return shop;
		}

		/// <summary>The shop's pack rows (below the campaign rows).</summary>
		static ItemGetMoreCoins[] Packs(GetMoreCoins shop)
		{
			return Enumerable.Range(0, shop.list.Count).Select(i => shop.list.GetItem(i).gameObject.GetComponent<ItemGetMoreCoins>()).Where(r => r != null).ToArray();
		}

		static ItemGetMoreCoins Row(GetMoreCoins shop, IAPProductID id)
		{
			return Packs(shop).Single(r => r.Product.productIdentifier == id);
		}

		[Fact]
		public void ShopListsThePacksBuysSilverWithGoldAndAGoldPurchaseEndsUnpaid()
		{
			Game.StartMainMenu();
			GetMoreCoins shop = OpenShop(CurrencyType.SilverCoins);
			Assert.IsType<EditorIAPPlatform>(IAPManager.Instance.IAPPlatform);
			Assert.Equal(4, Packs(shop).Length);
			int gold = GlobalParams.Instance.GoldCoins, silver = GlobalParams.Instance.SilverCoins;
			Game.Press(Row(shop, IAPProductID.SilverPack1).button);
			Assert.True(Game.StepUntil(() => GlobalParams.Instance.SilverCoins == silver + 500));
			Assert.Equal((gold - 5, gold - 5, silver + 500), (GlobalParams.Instance.GoldCoins, Me.Gold, Me.Silver));
			Assert.Equal("POP_UP_PURCHASED", AlertMessage.Instance.Descriptor.label);
			Game.Press(shop.closeButton);

			shop = OpenShop(CurrencyType.GoldCoins);
			Assert.Equal(new[] { IAPProductID.GoldPack1, IAPProductID.GoldPack2 }, Packs(shop).Select(r => r.Product.productIdentifier));
			Game.Press(Row(shop, IAPProductID.GoldPack1).button);
			Assert.True(Game.StepUntil(() => AlertMessage.Instance.Descriptor == AlertMessage.Instance.purchaseCoinsFailed));
			Assert.Equal((gold - 5, gold - 5), (GlobalParams.Instance.GoldCoins, Me.Gold));
		}

		[Fact]
		public void AGoldRowOnTheSilverTabKeepsItsGoldBadgeAndIsStillRegisteredWithTheServer()
		{
			Game.StartMainMenu();
			GetMoreCoins shop = OpenShop(CurrencyType.SilverCoins);
			ItemGetMoreCoins row = Row(shop, IAPProductID.GoldPack1);
			// A gold row's badge works out gold coins per price whichever tab is open: 50 gold for 6 (not Infinity).
			Assert.Equal(12f, (float)typeof(ItemGetMoreCoins).GetProperty("Discount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(row));
			int gold = GlobalParams.Instance.GoldCoins;
			Game.Press(row.button);
			Assert.True(Game.StepUntil(() => AlertMessage.Instance.Descriptor != null));
			Assert.Same(AlertMessage.Instance.purchaseCoinsFailed, AlertMessage.Instance.Descriptor);
			Assert.Equal(gold, GlobalParams.Instance.GoldCoins);
		}

		[Fact]
		public void ASilverPackCostingMoreGoldThanTheUserHasIsRefused()
		{
			Game.StartMainMenu();
			ItemGetMoreCoins row = Row(OpenShop(CurrencyType.SilverCoins), IAPProductID.SilverPack4);
			Assert.True(GlobalParams.Instance.GoldCoins < 50);
			Game.Press(row.button);
			AlertMessage alert = AlertMessage.Instance;
			Assert.Same(alert.notEnoughCash, alert.Descriptor);
			Assert.Equal(("Not enough coins", "You don't have enough coins. Get more in the shop?"), (alert.labelTitle.Text, alert.labelDescription.Text));
			Assert.Equal(("Get coins", "Later"), (alert.btnAccept.Text, alert.btnClose.Text));
			Assert.True(alert.btnDecline.IsHidden());

			// The answer a finger reaches frees the shop: the next purchase goes through.
			Game.Press(alert.btnAccept);
			int silver = GlobalParams.Instance.SilverCoins;
			Game.Press(Row(OpenShop(CurrencyType.SilverCoins), IAPProductID.SilverPack1).button);
			Assert.True(Game.StepUntil(() => GlobalParams.Instance.SilverCoins == silver + 500));
		}

		[Fact]
		public void AnExchangeTheServerRefusesShowsItsGoldAndLeavesTheNextExchangeFree()
		{
			Game.StartMainMenu();
			GetMoreCoins shop = OpenShop(CurrencyType.SilverCoins);
			Me.Gold = 2; // spent elsewhere: the client still shows 10
			Game.Press(Row(shop, IAPProductID.SilverPack1).button);
			Assert.True(Game.StepUntil(() => AlertMessage.Instance.Descriptor == AlertMessage.Instance.notEnoughCash));
			Assert.True(Game.StepUntil(() => GlobalParams.Instance.GoldCoins == 2));
			Game.Press(AlertMessage.Instance.btnClose);

			Me.Gold = GlobalParams.Instance.GoldCoins = 10;
			Game.Press(Row(shop, IAPProductID.SilverPack1).button);
			Assert.True(Game.StepUntil(() => Me.Gold == 5 && GlobalParams.Instance.GoldCoins == 5));
		}

		/// <summary>Opens the settings' social page and taps its Facebook button, with the editor's test user given.</summary>
		static SocialConnectionOptions ConnectFacebook(UserIds user)
		{
			EditorDebugParameters.Instance.ConnectionParameters.User = user;
			GameOptions options = MainMenuManager.Instance.settingsContent;
			Game.Press((AutoSpriteControlBase)MainMenuManager.Instance.topBar.buttons[5]);
			Game.Press(options.nextButton);
			Game.Press(options.nextButton);
			var social = (SocialConnectionOptions)options.listData[2];
			Game.Press(social.logoutFbButton);
			return social;
		}

		static DualityDetection Duality()
		{
			Assert.True(Game.StepUntil(() => UnityEngine.Object.FindObjectOfType<DualityDetection>() != null));
			return UnityEngine.Object.FindObjectOfType<DualityDetection>();
		}

		[Fact]
		public void FacebookConnectsFromTheSettingsAndADualityIsResolvedBothWays()
		{
			Game.StartMainMenu();
			SocialConnectionOptions social = ConnectFacebook(UserIds.m1);
			Assert.True(Game.StepUntil(() => social.logoutFromFbLabel.Text == "Log out of Facebook"));
			string first = GlobalParams.Instance.UserID;
			Assert.Equal(first, Game.Server.SocialOwner(1, "m1"));

			// A second user with progress keeps itself: the account is bound to it.
			string second = Game.StartMainMenu(u => u.Xp = 30).Id;
			social = ConnectFacebook(UserIds.m1);
			DualityDetection duality = Duality();
			Assert.Equal(Game.Server.Users[first].Silver.ToString(), duality.infoB.silverCoins.Text);
			Game.Press(duality.selectedInfoA);
			Assert.True(Game.StepUntil(() => social.logoutFromFbLabel.Text == "Log out of Facebook"));
			Assert.Equal((second, second), (GlobalParams.Instance.UserID, Game.Server.SocialOwner(1, "m1")));

			// A third keeps the account's user: the game switches to it and loads the menu again.
			Game.StartMainMenu(u => u.Xp = 30);
			ConnectFacebook(UserIds.m1);
			string requested = null;
			FrameLoop.SceneLoadRequested += name => requested = requested ?? name;
			Game.Press(Duality().selectedInfoB);
			Assert.True(Game.StepUntil(() => requested != null));
			Assert.Equal((second, second), (GlobalParams.Instance.UserID, Game.Server.SocialOwner(1, "m1")));
		}

		[Fact]
		public void AnAccountBoundToAnotherUserMakesAUserWithNoProgressThatUser()
		{
			Game.StartMainMenu();
			ConnectFacebook(UserIds.FelipeReyes);
			Assert.True(Game.StepUntil(() => Game.Server.SocialOwner(1, "500000007") != null));
			string first = GlobalParams.Instance.UserID;
			Game.StartMainMenu();
			ConnectFacebook(UserIds.FelipeReyes);
			string requested = null;
			FrameLoop.SceneLoadRequested += name => requested = requested ?? name;
			Assert.True(Game.StepUntil(() => requested != null));
			Assert.Equal((first, first), (GlobalParams.Instance.UserID, Game.Server.SocialOwner(1, "500000007")));
			Assert.Null(UnityEngine.Object.FindObjectOfType<DualityDetection>());
		}
	}
}
