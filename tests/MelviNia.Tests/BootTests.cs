extern alias server;
using System;
using System.Collections.Generic;
using MelviNia.GameSimulation;
using UnityEngine;
using Xunit;
using ServerErrors = server::WebServiceErrorCodes;

namespace MelviNia.Tests
{
	/// <summary>Boot set-up of the boot tests.</summary>
	static class Boot
	{
		/// <summary>Builds the boot scene; setUp runs before the first frame. Returns the scene names the game asks for.</summary>
		public static List<string> Start(Action setUp = null)
		{
			Game.StartLevel();
			setUp?.Invoke();
			var scenes = new List<string>();
			FrameLoop.SceneLoadRequested += scenes.Add;
			return scenes;
		}

		/// <summary>Boots until the first level (after the loading screen) is up.</summary>
		public static List<string> Run(Action setUp = null)
		{
			List<string> scenes = Start(setUp);
			Assert.True(Game.StepUntil(() => scenes.Count == 2));
			return scenes;
		}
	}

	public class BootTests
	{
		[Fact]
		public void BootStartsASessionAndLoadsTheFirstLevel()
		{
			List<string> scenes = Boot.Run();
			server::GameServer.User user = Game.Server.Users[GlobalParams.Instance.UserID];
			// No tutorial done yet: the tutorial match, in the field of the first gang.
			Assert.Equal(new[] { "LoadingScreen", "PiranhasField" }, scenes);
			Assert.Equal(MatchTypesEnum.TutorialMatch, LevelLoader.Instance.MatchInitInfo.Type);
			Assert.Equal(user.Id, LocalStorage.LastUsedUserId);
			Assert.Equal(user.Token, LocalStorage.ServerToken);
			Assert.Equal(user.Silver, GlobalParams.Instance.SilverCoins);
			Assert.Equal(user.Gold, GlobalParams.Instance.GoldCoins);
			Assert.Equal(user.Energy, Energy.Instance.Amount);
		}

		[Fact]
		public void BootAppliesTheSavedVolumesAndGraphicsQuality()
		{
			Boot.Start(() => LocalStorage.SoundFxVolumen = 0.2f);
			FrameLoop.Step();
			Assert.Equal(0.2f, UnityEngine.Object.FindObjectOfType<UISoundAttributes>().soundSource.volume);
			// Nothing saved yet: the quality off iPhone is 1, and it is saved.
			Assert.Equal(1, LocalStorage.GfxQualityLevel);
			Assert.True(PlayerPrefs.HasKey(LocalStorage.QUALITY_SETTINGS_KEY));
		}

		[Fact]
		public void ASecondBootFindsTheSameUser()
		{
			Boot.Run();
			string id = GlobalParams.Instance.UserID, saveFolder = Application.persistentDataPath;
			int users = Game.Server.Users.Count;
			LocalStorage.SetTutorialCompleted(SequencialTutorialIds.InGame);

			List<string> scenes = Boot.Run(() => Application.persistentDataPath = saveFolder);
			Assert.Equal(id, GlobalParams.Instance.UserID);
			Assert.Equal(users, Game.Server.Users.Count);
			// The tutorial is done: the main menu comes first.
			Assert.Equal(new[] { "LoadingScreen", "FrontEnd" }, scenes);
		}

		[Fact]
		public void SessionStartErrorsAreRetriedByTheBoot()
		{
			// A QueryError starts the session again; then the stored id the server doesn't know starts a new user.
			Boot.Run(() =>
			{
				LocalStorage.LastUsedUserId = "gone";
				Game.Server.FailNextCall = ServerErrors.QueryError;
			});
			Assert.Null(Game.Server.FailNextCall);
			Assert.NotEqual("gone", LocalStorage.LastUsedUserId);
			Assert.True(Game.Server.Users.ContainsKey(LocalStorage.LastUsedUserId));
		}

		[Fact]
		public void AnUnreachableServerOffersToTryAgain()
		{
			List<string> scenes = Boot.Start();
			AlertMessage alert = AlertMessage.Instance;
			int port = Game.Server.Port;
			Game.Server.Stop();
			try
			{
				Assert.True(Game.StepUntil(() => alert.IsVisible));
			}
			finally
			{
				Game.Server.Start(port);
			}
			Assert.Same(alert.connectionError, alert.Descriptor);
			Assert.Empty(scenes);

			Game.Press(alert.btnAccept);
			Assert.True(Game.StepUntil(() => scenes.Count == 2));
			Assert.True(Game.Server.Users.ContainsKey(LocalStorage.LastUsedUserId));
		}

		[Fact]
		public void LevelLoaderGoesThroughTheLoadingScreenToTheSceneByName()
		{
			Game.StartMainMenu();
			LevelLoader levels = LevelLoader.Instance;
			var scenes = new List<string>();
			FrameLoop.SceneLoadRequested += scenes.Add;
			Action<Action, string> loads = (load, scene) =>
			{
				scenes.Clear();
				load();
				Assert.True(Game.StepUntil(() => scenes.Count == 2));
				Assert.Equal(new[] { "LoadingScreen", scene }, scenes);
				Assert.Equal(scene, Application.loadedLevelName);
			};

			loads(() => levels.LoadMainMenuLevel(new MenuInitializationInfo(MainMenuSections.PlayForCash)), "FrontEnd");
			Assert.True(levels.IsMainMenuLevel());
			Assert.Equal(MainMenuSections.PlayForCash, levels.MenuInitInfo.LoadMenuSection);
			loads(() => levels.LoadRuleTheCityResultsScene(new CinematicsResultsInitializationInfo(true, MainMenuSections.RuleTheCity)), "RuleTheCityWin");
			// A match is played in the field of the player's gang.
			GlobalParams.Instance.CurrentGang = GangName.Cons;
			loads(levels.StartGameInTutorialMatchLevel, "ConsField");
		}

		[Theory]
		[InlineData(0, "0:00")]
		[InlineData(1, "0:01")]
		[InlineData(9999, "0:10")]
		[InlineData(59001, "1:00")]
		[InlineData(119999, "2:00")]
		public void MatchClockShowsWholeSecondsRoundedUp(int milliseconds, string shown)
		{
			Assert.Equal(shown, Helpers.FormatTime(milliseconds));
		}
	}
}
