extern alias server;
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace MelviNia.Tests
{
	/// <summary>
	/// The coin shop and purchases through the platform the boot scene picks (the editor's), the
	/// silver-for-gold exchange, and Facebook binding with its duality path, against the server stand-in.
	/// </summary>
	public class StoreAndSocialTests
	{
		static readonly Type[] Controls = { typeof(SpriteRoot), typeof(SpriteText), typeof(UIPanelBase), typeof(UIScrollList), typeof(Transform) };

		/// <summary>
		/// The inspector's part: every empty control, text, panel, list or transform field of o (and of
		/// the game's [Serializable] values it holds) gets a child of parent carrying one.
		/// </summary>
		static void Wire(object o, GameObject parent)
		{
			foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				object value = f.GetValue(o);
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
				{
					continue;
				}
				if (value == null && !f.FieldType.IsAbstract && Array.Exists(Controls, t => t.IsAssignableFrom(f.FieldType)))
				{
					var child = new GameObject(f.Name);
					child.SetActive(false);
					child.transform.parent = parent.transform;
					Component c = f.FieldType == typeof(Transform) ? child.transform : child.AddComponent(f.FieldType);
					f.SetValue(o, c);
					Wire(c, child);
					child.SetActive(true);
				}
				else if (value != null && !(value is UnityEngine.Object) && f.FieldType.Assembly == typeof(GetMoreCoins).Assembly && f.FieldType.IsClass)
				{
					Wire(value, parent);
				}
			}
		}

		/// <summary>
		/// Boots with a fresh save (a new user) up to the first level, then leaves it for an empty scene so
		/// that only the persistent managers run.
		/// </summary>
		static void Boot()
		{
			Game.StartLevel();
			Assert.True(Game.StepUntil(() => GlobalParams.Instance.IsInitialized && Application.loadedLevelName != Player.Scenes.StartLevel
				&& Application.loadedLevelName != LevelLoader.Instance.loadingScreenScene));
			FrameLoop.LoadScene("Empty");
		}

		/// <summary>Opens the shop on a tab with the editor's coin packs, as the top bar buttons do, and waits for the list.</summary>
		static GetMoreCoins OpenShop(CurrencyType tab)
		{
			GameObject prefab = FrameLoop.CreateAsset("ItemGetMoreCoins");
			ItemGetMoreCoins row = prefab.AddComponent<ItemGetMoreCoins>();
			Wire(row, prefab);
			var root = new GameObject("GetMoreCoins");
			root.SetActive(false);
			GetMoreCoins shop = root.AddComponent<GetMoreCoins>();
			shop.itemGetMoreCoins = row;
			shop.activeCurrency = tab;
			Wire(shop, root);
			root.SetActive(true);
			shop.Load();
			Assert.True(Game.StepUntil(() => shop.list.Count > 0));
			return shop;
		}

		static ItemGetMoreCoins Row(GetMoreCoins shop, int index)
		{
			return shop.list.GetItem(index).gameObject.GetComponent<ItemGetMoreCoins>();
		}

		/// <summary>Connects the editor's Facebook test user through the helper the menus use; true once it reports success.</summary>
		static Func<bool> ConnectFacebook(UserIds user)
		{
			EditorDebugParameters.Instance.ConnectionParameters.User = user;
			bool done = false;
			new ConnectToFacebookHelper { SucceededEvent = () => done = true }.Connect(GlobalParams.Instance);
			return () => done;
		}

		/// <summary>
		/// Binds the account to a first user, then boots a second user with the given progress and connects
		/// the account there; returns the first user's id.
		/// </summary>
		static string BoundElsewhere(UserIds user, int xp, out Func<bool> done)
		{
			Boot();
			Assert.True(Game.StepUntil(ConnectFacebook(user)));
			string first = GlobalParams.Instance.UserID;
			Boot();
			Game.Server.Users[GlobalParams.Instance.UserID].Xp = xp;
			GameObject prefab = (GameObject)Resources.Load("Duality");
			Wire(prefab.AddComponent<DualityDetection>(), prefab);
			done = ConnectFacebook(user);
			return first;
		}

		static DualityDetection DualityPopup()
		{
			Assert.True(Game.StepUntil(() => UnityEngine.Object.FindObjectOfType<DualityDetection>() != null));
			return UnityEngine.Object.FindObjectOfType<DualityDetection>();
		}

		[Fact]
		public void ShopListsPacksAndAGoldPurchaseEndsUnpaid()
		{
			Boot();
			GetMoreCoins shop = OpenShop(CurrencyType.GoldCoins);
			Assert.IsType<EditorIAPPlatform>(IAPManager.Instance.IAPPlatform);
			Assert.Equal(2, shop.list.Count);
			Assert.Equal(IAPProductID.GoldPack1, Row(shop, 0).Product.productIdentifier);
			Assert.Equal(IAPProductID.GoldPack2, Row(shop, 1).Product.productIdentifier);

			int gold = GlobalParams.Instance.GoldCoins;
			Game.Press(Row(shop, 0).button);
			Assert.True(Game.StepUntil(() => AlertMessage.Instance.Descriptor == AlertMessage.Instance.purchaseCoinsFailed));
			Assert.Equal(gold, GlobalParams.Instance.GoldCoins);
			Assert.Equal(gold, Game.Server.Users[GlobalParams.Instance.UserID].Gold);
		}

		[Fact]
		public void AGoldPackBoughtFromTheSilverTabIsStillRegisteredWithTheServer()
		{
			Boot();
			GetMoreCoins shop = OpenShop(CurrencyType.SilverCoins);
			Assert.Equal(4, shop.list.Count);
			Assert.Equal(CurrencyType.GoldCoins, Row(shop, 0).Product.type);

			int gold = GlobalParams.Instance.GoldCoins;
			Game.Press(Row(shop, 0).button);
			Assert.True(Game.StepUntil(() => AlertMessage.Instance.Descriptor != null));
			Assert.Same(AlertMessage.Instance.purchaseCoinsFailed, AlertMessage.Instance.Descriptor);
			Assert.Equal(gold, GlobalParams.Instance.GoldCoins);
		}

		[Fact]
		public void ASilverPackCostingMoreGoldThanTheUserHasIsRefused()
		{
			Boot();
			GetMoreCoins shop = OpenShop(CurrencyType.SilverCoins);
			ItemGetMoreCoins row = Row(shop, 3);
			Assert.Equal(IAPProductID.SilverPack4, row.Product.productIdentifier);
			Assert.True(GlobalParams.Instance.GoldCoins < 50);
			Game.Press(row.button);
			Assert.Same(AlertMessage.Instance.notEnoughCash, AlertMessage.Instance.Descriptor);
		}

		[Fact]
		public void SilverBoughtWithGoldChangesBothBalances()
		{
			Boot();
			int gold = GlobalParams.Instance.GoldCoins, silver = GlobalParams.Instance.SilverCoins;
			IAPProductID bought = IAPProductID.ProductCount;
			IAPManager.Instance.IAPPlatform.PurchaseSuccedded += (id, quantity, platform, receipt) => bought = id;

			IAPManager.Instance.IAPPlatform.CallPurchaseProduct(IAPProductID.SilverPack1, 1);
			Assert.True(Game.StepUntil(() => bought == IAPProductID.SilverPack1));
			Assert.Equal(gold - 5, GlobalParams.Instance.GoldCoins);
			Assert.Equal(silver + 500, GlobalParams.Instance.SilverCoins);
			server::GameServer.User user = Game.Server.Users[GlobalParams.Instance.UserID];
			Assert.Equal((user.Gold, user.Silver), (GlobalParams.Instance.GoldCoins, GlobalParams.Instance.SilverCoins));
		}

		[Fact]
		public void FacebookConnectBindsTheAccountOnTheServer()
		{
			Boot();
			Assert.IsType<FacebookForEditor>(SocialNetworkManager.Instance.Facebook);
			Assert.True(Game.StepUntil(ConnectFacebook(UserIds.Juanes)));
			Assert.Equal("500000003", SocialNetworkManager.Instance.Facebook.UserData.id);
			Assert.Equal(GlobalParams.Instance.UserID, Game.Server.SocialOwner(1, "500000003"));
		}

		[Fact]
		public void DualityKeepingTheCurrentUserRebindsTheAccountToIt()
		{
			string first = BoundElsewhere(UserIds.m1, 30, out Func<bool> done);
			string current = GlobalParams.Instance.UserID;
			DualityDetection popup = DualityPopup();
			Assert.Equal(first, Game.Server.SocialOwner(1, "m1"));
			Game.Press(popup.selectedInfoA);
			Assert.True(Game.StepUntil(done));
			Assert.Equal(current, GlobalParams.Instance.UserID);
			Assert.Equal(current, Game.Server.SocialOwner(1, "m1"));
		}

		[Fact]
		public void DualityKeepingTheAccountsUserSwitchesToItAndReloadsTheMenu()
		{
			string first = BoundElsewhere(UserIds.m2, 30, out Func<bool> done);
			DualityDetection popup = DualityPopup();
			string requested = null;
			FrameLoop.SceneLoadRequested += name => requested = requested ?? name;
			Game.Press(popup.selectedInfoB);
			Assert.True(Game.StepUntil(() => requested != null));
			Assert.Equal(first, GlobalParams.Instance.UserID);
			Assert.Equal(first, Game.Server.SocialOwner(1, "m2"));
			Assert.False(done());
		}

		[Fact]
		public void AnAccountBoundToAnotherUserMakesAUserWithNoProgressThatUser()
		{
			string first = BoundElsewhere(UserIds.FelipeReyes, 0, out _);
			string requested = null;
			FrameLoop.SceneLoadRequested += name => requested = requested ?? name;
			Assert.True(Game.StepUntil(() => requested != null));
			Assert.Equal(first, GlobalParams.Instance.UserID);
			Assert.Equal(first, Game.Server.SocialOwner(1, "500000007"));
			Assert.Null(UnityEngine.Object.FindObjectOfType<DualityDetection>());
		}
	}
}
