extern alias server;
using MelviNia.GameSimulation;
using UnityEngine;
using Xunit;

namespace MelviNia.Tests
{
	public class CheatMenuTests
	{
		[Fact]
		public void TheServiceTestBenchStartsASessionAndAsksForTheStatsLevelInfo()
		{
			Game.StartLevel(Player.Scenes.ServiceTest);
			ServiceTestManager bench = Object.FindObjectOfType<ServiceTestManager>();
			FrameLoop.Step();
			// The bench's buttons appear only after one frame of OnGUI.
			Assert.Contains("StartSession", GUI.Drawn);

			// The bench signs in as the developer's account "m1".
			server::GameServer.User m1 = Game.Server.Users["m1"];
			GUI.Click("StartSession");
			Assert.True(Game.StepUntil(() => GlobalParams.Instance.IsInitialized));
			// The session must carry the server's token for m1, stored locally.
			Assert.Equal(("m1", m1.Token), (GlobalParams.Instance.UserID, LocalStorage.ServerToken));

			GUI.Click("StatsLevelInfo");
			// Reads a non-public field by name; renaming the field breaks this test.
			GetStatsLevelInfoService stats = Game.Get<GetStatsLevelInfoService>(bench, "statsLevelInfo");
			Assert.True(Game.StepUntil(() => stats.Info != null));
			StatsLevelInfo first = ((StatsLevelInfoList)stats.Info).statsInfoList[0];
			// The first entry of the list is level 1, upgrading for 5.
			Assert.Equal((1, 5), (first.level, first.upgradeCost.amount));
		}

		[Fact]
		public void TheMainMenuCheatsAddXpAndResetTheUser()
		{
			server::GameServer.User user = Game.StartMainMenu();
			MainMenuCheatManager cheats = Object.FindObjectOfType<MainMenuCheatManager>();
			Game.PressKey(KeyCode.C); // the menu opens when the key comes up
			Assert.True(cheats.IsCheatDialogActive);

			int xp = user.Xp;
			GUI.Click("Add XP");
			// The server's reply is asynchronous, so wait for the client's XP to rise by the
			// cheat's 25.
			Assert.True(Game.StepUntil(() => GlobalParams.Instance.UserXP == xp + 25));
			Assert.Equal(xp + 25, user.Xp);
			// Each cheat closes the dialog, so C must be pressed again before the next one.
			Assert.False(cheats.IsCheatDialogActive);

			Game.PressKey(KeyCode.C);
			GUI.Click("Reset user");
			// Reset deletes the user on the server, signs in as a new one and reloads the main
			// menu.
			Assert.True(Game.StepUntil(() => !Game.Server.Users.ContainsKey(user.Id) && GlobalParams.Instance.UserID != user.Id
				&& MainMenuManager.Instance != null && MainMenuManager.Instance.HasInitialized));
			Assert.True(Game.Server.Users.ContainsKey(GlobalParams.Instance.UserID));
		}

		[Fact]
		public void TheMatchCheatsScoreAGoalForEachSideAndEndTheMatchNow()
		{
			Game.StartMainMenu();
			// A fixed seed after boot makes the match repeatable.
			MelviNia.Maths.SimpleMath.randomNumber = new System.Random(1);
			Game.PressKey(KeyCode.C);
			GUI.Click("Play in piranhas");
			Assert.True(Game.StepUntil(() => MatchGameManager.Instance != null && MatchGameManager.Instance.IsInGamePlay));
			MatchGameManager match = MatchGameManager.Instance;

			SimTeam player = match.PlayerUnityTeam.SimTeam, rival = match.RivalUnityTeam.SimTeam;
			(int, int) score = (player.Score, rival.Score);
			// A click takes effect in the next frame's OnGUI.
			Game.PressKey(KeyCode.C);
			GUI.Click("Score Goal Player");
			FrameLoop.Step();
			Assert.Equal((score.Item1 + 1, score.Item2), (player.Score, rival.Score));
			// A goal, and the end of the match, count only in play: each waits for the kick-off after the celebration.
			Assert.True(Game.StepUntil(() => match.MatchSim.InGameState == InGameStates.Match));
			Game.PressKey(KeyCode.C);
			GUI.Click("Score Goal Rival");
			FrameLoop.Step();
			Assert.Equal((score.Item1 + 1, score.Item2 + 1), (player.Score, rival.Score));
			Assert.True(Game.StepUntil(() => match.MatchSim.InGameState == InGameStates.Match));
			Game.PressKey(KeyCode.C);
			GUI.Click("End match now");
			// Ending, like a goal, needs the match in play, hence the wait above.
			Assert.True(Game.StepUntil(() => match.GameSim.GameState == BasicStates.End));
		}
	}
}
