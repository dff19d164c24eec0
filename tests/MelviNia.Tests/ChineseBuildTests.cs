extern alias server;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace MelviNia.Tests
{
	public class ChineseBuildTests
	{
		[Fact]
		public void UcBuildSignsInThroughUcBindsTheAccountAndLeavesPaymentsUnpaid()
		{
			Player.Scenes.BuildVariant = "UC";
			try
			{
				// A new save signs in through the UC SDK; the account's user is bound to it on the server.
				int before = Game.Server.Users.Count;
				server::GameServer.User user = Game.StartMainMenu();
				Assert.Equal(before + 1, Game.Server.Users.Count);
				Assert.True(GlobalParams.Instance.IsBuildForChinese);
				Assert.IsType<UCStorePlatform>(IAPManager.Instance.IAPPlatform);
				Assert.True(UCPlatform.Instance.IsUserLogin);
				Assert.Equal(user.Id, Game.Server.SocialOwner((int)Helpers.GetPlatform(), "sdk-" + UCGameSdk.getSid()));
				Assert.Equal(user.Token, LocalStorage.ServerToken);
				Assert.NotEmpty(user.Bots);

				// A second start of the save signs in as the same UC user and finds the same user.
				string save = Application.persistentDataPath, sid = UCGameSdk.getSid();
				int users = Game.Server.Users.Count;
				List<string> scenes = Boot.Run(() => Application.persistentDataPath = save);
				Assert.Equal(new[] { "LoadingScreen", "FrontEnd" }, scenes);
				Assert.Equal(sid, UCGameSdk.getSid());
				Assert.Equal(user.Id, GlobalParams.Instance.UserID);
				Assert.Equal(users, Game.Server.Users.Count);

				// A UC payment is cancelled by the SDK: nothing is granted. One the SDK takes polls the balance,
				// which the server (not notified by UC) leaves as it is.
				Assert.True(Game.StepUntil(() => MainMenuManager.Instance != null && MainMenuManager.Instance.HasInitialized));
				GetMoreCoins shop = MainMenuManager.Instance.getMoreCoins;
				shop.Load();
				Assert.True(Game.StepUntil(() => shop.IsVisible));
				ItemGetMoreCoins pack = Enumerable.Range(0, shop.list.Count).Select(i => shop.list.GetItem(i).gameObject.GetComponent<ItemGetMoreCoins>()).First(r => r != null);
				int gold = GlobalParams.Instance.GoldCoins;
				Game.Press(pack.button);
				Assert.True(Game.StepUntil(() => shop.CurrentProduct == null));
				Assert.Equal((gold, gold), (GlobalParams.Instance.GoldCoins, user.Gold));
				UCGameSdk.SetNextPayPaid();
				Game.Press(pack.button);
				Assert.True(Game.StepUntil(() => PlayerPrefs.HasKey("CoinCount")));
				Assert.True(Game.StepUntil(() => Game.Get<int>(UCPlatform.Instance, "i_repeatRefreshCount") == 0 && !PlayerPrefs.HasKey("CoinCount")));
				Assert.Equal((gold, gold), (GlobalParams.Instance.GoldCoins, user.Gold));
			}
			finally
			{
				Player.Scenes.BuildVariant = null;
				Language.SwitchLanguage(LanguageCode.EN);
			}
		}
	}
}
