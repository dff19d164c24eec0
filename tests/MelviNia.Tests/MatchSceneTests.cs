extern alias server;
using System.Collections.Generic;
using MelviNia.GameSimulation;
using UnityEngine;
using Xunit;

namespace MelviNia.Tests
{
	public class MatchSceneTests
	{
		static MatchGameManager Manager => MatchGameManager.Instance;

		/// <summary>
		/// Boots, shortens the match through the simulation config, and loads an easy match against the computer up to kick-off.
		/// </summary>
		static server::GameServer.User StartMatchAgainstCpu()
		{
			server::GameServer.User user = Game.StartMainMenu();
			MelviNia.Maths.SimpleMath.randomNumber = new System.Random(1);
			MelviNia.Config.MatchSimulationConfigs config = GlobalParams.Instance.ConfigManager.configs.matchSim;
			config.PeriodTotalTime = 60000;
			config.HalfTime = 500;
			// On a device the start data comes after the board's 0.75 s intro, which hides the HUD.
			Game.Server.ReplyDelay = System.TimeSpan.FromSeconds(0.5);
			LevelLoader.Instance.LoadMatchLevel(MatchInitializationInfo.CreateExhibitionMatchInfo(MatchDificultyEnum.Easy, null, new List<MelviNia.Data.BoostType>()));
			Assert.True(FrameLoop.StepUntil(() => Manager != null && !Manager.GuiManager.IsInvoking("StartGui"), 100));
			Game.Server.ReplyDelay = System.TimeSpan.Zero;
			Assert.True(Game.StepUntil(() => Manager != null && Manager.IsInGamePlay));
			return user;
		}

		[Fact]
		public void MatchAgainstCpuPlaysGoalHalfTimeAndEndThenReportsAndRewards()
		{
			server::GameServer.User user = StartMatchAgainstCpu();
			int xp = user.Xp;
			Assert.Equal(2 * MainConfig.Instance.playersPerTeam, Manager.Players.Count);

			Assert.True(FrameLoop.StepUntil(() => Manager.IsInGoalCelebrationCinematic, 1800));
			Assert.Equal(1, Manager.MatchSim.PlayerSimTeam.Score + Manager.MatchSim.RivalSimTeam.Score);
			Assert.True(FrameLoop.StepUntil(() => !Manager.IsInGoalCelebrationCinematic && Manager.IsInGamePlay, 300));
			Assert.True(FrameLoop.StepUntil(() => Manager.InHalftimeState, 3600));
			Assert.True(FrameLoop.StepUntil(() => Manager.MatchSim.CurrentHalf == MatchHalf.Second && Manager.IsInGamePlay, 300));
			Assert.True(FrameLoop.StepUntil(() => Manager.GameSim.GameState == BasicStates.End, 3600));

			FinalMatch final = Object.FindObjectOfType<FinalMatch>();
			Assert.True(Game.StepUntil(() => final.continueBtn.OnPressDelegate != null));
			Assert.True(user.Xp > xp);
			Assert.Equal(user.Silver, GlobalParams.Instance.SilverCoins);
			string next = null;
			FrameLoop.SceneLoadRequested += name => next = next ?? name;
			Game.Press(final.continueBtn);
			Assert.True(Game.StepUntil(() => Application.loadedLevelName == LevelLoader.Instance.mainMenuScene));
			Assert.Equal(LevelLoader.Instance.loadingScreenScene, next);
		}

		[Fact]
		public void GoldenGoalBoughtInMatchChargesGoldOnServer()
		{
			server::GameServer.User user = StartMatchAgainstCpu();
			int gold = GlobalParams.Instance.GoldCoins;
			UnityPowerUp goldenGoal = Manager.GetPowerUp(PowerUpType.GoldenGoal);
			Assert.True(FrameLoop.StepUntil(() => Manager.GameSim.Ball.OwnerTeam == Manager.MatchSim.PlayerSimTeam, 300));
			FrameLoop.Step();

			Game.Press(Object.FindObjectOfType<HudGoldenGoalButton>().GetComponentInChildren<UISSSButton>());
			Assert.Equal(1, goldenGoal.PurchasedCount);
			int cost = goldenGoal.PurchaseCost.GoldCoins;
			Assert.True(cost > 0);
			Assert.True(Game.StepUntil(() => user.Gold == gold - cost));
			Game.StepUntil(() => false, 30); // the reply and the HUD must not charge it again
			Assert.Equal(gold - cost, GlobalParams.Instance.GoldCoins);
		}

		[Fact]
		public void PauseStopsTheMatchAndQuitLeavesWithoutReporting()
		{
			server::GameServer.User user = StartMatchAgainstCpu();
			int xp = user.Xp;
			InGamePanel hud = Manager.GuiManager.InGamePanelManager;
			Game.Press(hud.pauseBtn);
			int timeLeft = Manager.MatchSim.TimeLeft;
			FrameLoop.Step(30);
			Assert.True(hud.gamePlayOptions.IsPauseActive);
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(timeLeft, Manager.MatchSim.TimeLeft);

			string next = null;
			FrameLoop.SceneLoadRequested += name => next = next ?? name;
			Game.Press(hud.gamePlayOptions.quitBtn);
			Assert.True(Game.StepUntil(() => Application.loadedLevelName == LevelLoader.Instance.mainMenuScene));
			Assert.Equal(LevelLoader.Instance.loadingScreenScene, next);
			Assert.Equal(xp, user.Xp);
		}
	}
}
