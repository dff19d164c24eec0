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
		public void UcBuildPicksAServerSignsInThroughUcBindsTheAccountAndLeavesPaymentsUnpaid()
		{
			Player.Scenes.BuildVariant = "UC";
			try
			{
				// The start lists the servers. A tap on one goes on to the boot scene, and from then on the services go to
				// that server's address (the client's own domain points at nothing once the list is in).
				int before = Game.Server.Users.Count;
				Game.StartLevel();
				LocalStorage.SetTutorialCompleted(SequencialTutorialIds.InGame);
				ItemSelectPrecinct row = ListedServer();
				Assert.Equal("localhost", row.description.Text);
				string nowhere = "http://localhost:" + server::GameServer.GameServer.FreePort() + "/";
				EditorDebugParameters.Instance.ConnectionParameters.DomainPath = nowhere;
				EditorDebugParameters.Instance.ConnectionParameters.ServiceDomainPath = nowhere;
				// The player looks at the list a while (longer than the UC SDK takes to sign in); the sign-in waits for the boot scene.
				FrameLoop.Step(90);
				Game.Press(row.button);

				// A new save signs in through the UC SDK; the account's user is bound to it on the server.
				Assert.True(Game.StepUntil(() => MainMenuManager.Instance != null && MainMenuManager.Instance.HasInitialized));
				Assert.Equal(Game.Server.BaseUrl + "backend/services/client.php?", SelectServerPrecinct.currentServerURL);
				server::GameServer.User user = Game.Server.Users[GlobalParams.Instance.UserID];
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
				List<string> scenes = Boot.Start(() => Application.persistentDataPath = save);
				Game.Press(ListedServer().button);
				Assert.True(Game.StepUntil(() => scenes.Count == 3));
				Assert.Equal(new[] { "StartLevel", "LoadingScreen", "FrontEnd" }, scenes);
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
				Assert.EndsWith("_" + row.PrecinctInfo.serverPrecinctID, UCGameSdk.LastPayCustomInfo);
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

		/// <summary>The first server that the start's server selection lists, once the list is in.</summary>
		static ItemSelectPrecinct ListedServer()
		{
			SelectServerPrecinct select = null;
			Assert.True(Game.StepUntil(() => (select = UnityEngine.Object.FindObjectOfType<SelectServerPrecinct>()) != null && select.list.Count > 0));
			return select.list.GetItem(0).gameObject.GetComponent<ItemSelectPrecinct>();
		}
	}
}
