/*
 * Runs the full match scene through the game's frame loop. Each test boots the main menu with a
 * server user, shortens the halves, and loads an easy exhibition match against the computer. It
 * then steps frames, presses HUD controls or feeds keys and touches, and waits for an expected
 * state. Shared helpers find the active player with the ball, retry actions a rival can interrupt,
 * tap on-screen buttons and collect logged exceptions. Results are checked against the server
 * user's record, the client's GlobalParams balances and the scene the game asks to load next.
 * StartMatchAgainstCpu runs first in every test, because the other helpers read
 * MatchGameManager.Instance.
 */
extern alias server;
using System.Collections.Generic;
using MelviNia.GameSimulation;
using UnityEngine;
using Xunit;
using System.Linq;

namespace MelviNia.Tests
{
	public class MatchSceneTests
	{
		/// <summary>
		/// Read on each use, so it follows whichever manager the loaded scene holds; it can be null
		/// before the match scene has one.
		/// </summary>
		static MatchGameManager Manager => MatchGameManager.Instance;

		/// <summary>
		/// Boots (seed, when given, sets up the server's user), shortens the halves to halfMs of match
		/// time, and loads an easy match against the computer, with the boosts given, up to kick-off.
		/// </summary>
		static server::GameServer.User StartMatchAgainstCpu(int halfMs = 60000, System.Action<server::GameServer.User> seed = null, params MelviNia.Data.BoostType[] boosts)
		{
			// The returned user is the server-side record whose balances the tests compare after
			// the match.
			server::GameServer.User user = Game.StartMainMenu(seed);
			// Reseeded after boot, so the match's random draws repeat from run to run.
			MelviNia.Maths.SimpleMath.randomNumber = new System.Random(1);
			// The shared config object is changed in place before the level loads, so the match
			// reads halfMs as the period time and 500 ms as half-time.
			MelviNia.Config.MatchSimulationConfigs config = GlobalParams.Instance.ConfigManager.configs.matchSim;
			config.PeriodTotalTime = halfMs;
			config.HalfTime = 500;
			// The boosts array is copied into a new list; with no boosts given, the list is empty.
			LevelLoader.Instance.LoadMatchLevel(MatchInitializationInfo.CreateExhibitionMatchInfo(MatchDificultyEnum.Easy, null, new List<MelviNia.Data.BoostType>(boosts)));
			Assert.True(Game.StepUntil(() => Manager != null && Manager.IsInGamePlay));
			return user;
		}

		/// <summary>Plays the match to its end and waits for the report's results on the final board.</summary>
		static FinalMatch PlayToTheEnd()
		{
			// Uses the raw frame loop with a 7200-frame ceiling, which must cover both halves,
			// half-time and any goal pauses.
			Assert.True(FrameLoop.StepUntil(() => Manager.GameSim.GameState == BasicStates.End, 7200));
			FinalMatch final = Object.FindObjectOfType<FinalMatch>();
			// The continue button has no press handler until the results are wired, so callers
			// that press it must wait for this.
			Assert.True(Game.StepUntil(() => final.continueBtn.OnPressDelegate != null));
			return final;
		}

		/// <summary>What the game logs as exceptions while run runs.</summary>
		static string Exceptions(System.Action run)
		{
			// The previous error writer is kept so that the finally block can put it back even
			// when an assertion inside run throws.
			System.IO.TextWriter error = System.Console.Error;
			var log = new System.IO.StringWriter();
			System.Console.SetError(log);
			try
			{
				run();
			}
			finally
			{
				System.Console.SetError(error);
			}
			// Only lines starting with "Exception" are kept and rejoined with newlines; an empty
			// string means none were logged, which Assert.Empty checks.
			return string.Join("\n", log.ToString().Split('\n').Where(l => l.StartsWith("Exception")));
		}

		/// <summary>Steps until the user's active player holds the ball, and gives him.</summary>
		static UnityPlayer ActivePlayerWithBall()
		{
			Assert.True(FrameLoop.StepUntil(() => InGameInputManager.Instance.ActivePlayer != null && InGameInputManager.Instance.ActivePlayer.SimPlayer.HasBall, 1800));
			return InGameInputManager.Instance.ActivePlayer;
		}

		static UnityPlayer Starts(KeyCode key, PlayerAnimationActions action)
		{
			return Starts(() => Game.PressKey(key), action);
		}

		/// <summary>
		/// Taps (a key, a finger) for the active player with the ball until he starts the action (a rival may take
		/// the ball first), and gives him.
		/// </summary>
		static UnityPlayer Starts(System.Action tap, PlayerAnimationActions action)
		{
			// Each round fetches the active player with the ball again, since a rival may have
			// taken it or input may have switched player.
			for (int tries = 0; tries < 5; tries++)
			{
				UnityPlayer player = ActivePlayerWithBall();
				tap();
				// The action gets 30 frames to appear before the tap is retried.
				if (FrameLoop.StepUntil(() => player.SimPlayer.AnimAction.action == action, 30))
				{
					return player;
				}
			}
			// Reached only after five rounds without the action starting.
			throw new Xunit.Sdk.XunitException("The active player never started " + action);
		}

		/// <summary>A finger's tap, a frame long, on the middle of an on-screen button (its rect in screen fractions, y down).</summary>
		static void Tap(VirtualButton button)
		{
			// The rect counts y down from the top while touches count up from the bottom, so y is
			// flipped: a middle at (0.5, 0.2) on a 1024x576 screen gives (512, 460.8).
			Vector2 middle = button.position.center;
			Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(middle.x * Screen.width, (1f - middle.y) * Screen.height), phase = TouchPhase.Began });
			FrameLoop.Step();
			// With no arguments, SetTouches lifts the finger, and the next step gives the release
			// its frame.
			Input.SetTouches();
			FrameLoop.Step();
		}

		/// <summary>Whether the ball leaves the player's foot (rather than being taken from it).</summary>
		static bool LeavesTheFoot(UnityPlayer player, int frames)
		{
			// Steps until the ball's owner is no longer this player, then also requires that the
			// ball's LastOwner is still him.
			return FrameLoop.StepUntil(() => Manager.GameSim.Ball.Owner != player.SimPlayer, frames) && Manager.GameSim.Ball.LastOwner == player.SimPlayer;
		}

		[Fact]
		public void MatchAgainstCpuPlaysGoalHalfTimeAndEndThenReportsAndRewards()
		{
			server::GameServer.User user = StartMatchAgainstCpu(boosts: MelviNia.Data.BoostType.DoubleXPAndSilver);
			int xp = user.Xp, silver = user.Silver;
			// Both teams field playersPerTeam each.
			Assert.Equal(2 * MainConfig.Instance.playersPerTeam, Manager.Players.Count);
			// The start data came before the board's intro ended: the intro leaves the HUD up.
			FrameLoop.Step(30);
			Assert.True(Manager.GuiManager.Hud.activeSelf);

			Assert.True(FrameLoop.StepUntil(() => Manager.IsInGoalCelebrationCinematic, 3600));
			// Exactly one goal, by either side, at the first celebration.
			Assert.Equal(1, Manager.MatchSim.PlayerSimTeam.Score + Manager.MatchSim.RivalSimTeam.Score);
			Assert.True(FrameLoop.StepUntil(() => !Manager.IsInGoalCelebrationCinematic && Manager.IsInGamePlay, 300));
			Assert.True(FrameLoop.StepUntil(() => Manager.InHalftimeState, 3600));
			Assert.True(FrameLoop.StepUntil(() => Manager.MatchSim.CurrentHalf == MatchHalf.Second && Manager.IsInGamePlay, 300));

			FinalMatch final = PlayToTheEnd();
			// The boost pays twice the easy match's table reward (50 silver and 10 xp a win, half a tie, a quarter a loss).
			int mine = Manager.MatchSim.PlayerSimTeam.Score, theirs = Manager.MatchSim.RivalSimTeam.Score;
			// Share is counted in quarters: 4 for a win, 2 for a tie, 1 for a loss.
			int share = mine > theirs ? 4 : mine == theirs ? 2 : 1;
			// Integer division runs before doubling; for a loss, 10*1/4 = 2 xp and 50*1/4 = 12
			// silver, so the gain is 4 xp and 24 silver.
			Assert.Equal((xp + 2 * (10 * share / 4), silver + 2 * (50 * share / 4)), (user.Xp, user.Silver));
			// The client's cached balances must agree with the server's record.
			Assert.Equal((user.Xp, user.Silver), (GlobalParams.Instance.UserXP, GlobalParams.Instance.SilverCoins));
			// The board's total shows the silver gained, not the xp.
			Assert.Equal((2 * (50 * share / 4)).ToString(), final.rewards.totalAmountLabel.Text);
			Assert.False(final.rewards.x2BoostSprite.IsHidden());
			Assert.Contains(GA.Recorded, e => e.StartsWith("design:Match Played:Match Type:"));
			string next = null;
			// Only the first scene requested after this point is kept; later requests leave next
			// unchanged.
			FrameLoop.SceneLoadRequested += name => next = next ?? name;
			Game.Press(final.continueBtn);
			Assert.True(Game.StepUntil(() => Application.loadedLevelName == LevelLoader.Instance.mainMenuScene));
			// The menu is reached by way of the loading screen, which is requested first.
			Assert.Equal(LevelLoader.Instance.loadingScreenScene, next);
		}

		[Fact]
		public void ContinueAfterALevelUpGoesThroughTheRewardToTheMainMenu()
		{
			// 5000 ms halves for a short match, and a user starting at 25 xp so that the match's
			// xp lifts him to level 2.
			server::GameServer.User user = StartMatchAgainstCpu(5000, u => u.Xp = 25);
			FinalMatch final = PlayToTheEnd();
			Assert.Equal(2, GameData.PlayerDataUtilities.ReturnLevel(user.Xp));
			Game.Press(final.continueBtn);
			FrameLoop.Step(2);
			// The first continue switches from the results panel to the level-up panel instead of
			// leaving the scene.
			Assert.True(final.levelUpPanel.gameObject.activeSelf && !final.resultsPanel.gameObject.activeSelf);
			LevelUpScreenControl levels = final.levelUpPanel.GetComponentInChildren<LevelUpScreenControl>();
			// oldLevel and newLevel are private fields, read through Game.Get.
			Assert.Equal(("1", "2"), (Game.Get<SpriteText>(levels, "oldLevel").Text, Game.Get<SpriteText>(levels, "newLevel").Text));
			Game.Press(final.continueBtn);
			FrameLoop.Step();
			// The second continue opens a RewardsPopup, and its action button leads to the menu.
			Game.Press(Object.FindObjectOfType<RewardsPopup>().actionButton);
			Assert.True(Game.StepUntil(() => Application.loadedLevelName == LevelLoader.Instance.mainMenuScene));
		}

		[Fact]
		public void AMatchIsReportedOnceTheStoryIsFinished()
		{
			// No achievement on this platform: the finished story has nothing to count.
			StartMatchAgainstCpu(5000, u => u.StoryFinished = true);
			PlayToTheEnd();
			Assert.True(GlobalParams.Instance.RuleTheCityEnded);
		}

		[Fact]
		public void KeysAndTheStickMoveAndKeysAndTheButtonsPassAndShootWithTheActivePlayer()
		{
			StartMatchAgainstCpu();
			ActivePlayerWithBall();
			Input.SetKey(KeyCode.RightArrow, true);
			FrameLoop.Step(2);
			Input.SetKey(KeyCode.RightArrow, false);
			SimPlayer player = InGameInputManager.Instance.ActivePlayer.SimPlayer;
			// The right arrow, held for two frames, sets a movement target more than 4 units ahead
			// along +z.
			Assert.True(player.BotController.MovementTarget.z - player.Position.z > 4f);
			// A finger down on the screen's lower left takes the stick; drawn upwards it sends the player up the screen
			// (tried again when a rival takes the ball, and the user another player, in between).
			bool up = false;
			for (int tries = 0; tries < 5 && !up; tries++)
			{
				player = ActivePlayerWithBall().SimPlayer;
				// The finger goes down at (256, 144) and then moves 100 pixels up to (256, 244).
				Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(256f, 144f), phase = TouchPhase.Began });
				FrameLoop.Step();
				Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(256f, 244f), phase = TouchPhase.Moved });
				// This counts only if the same player is still active and his target lies more
				// than 4 units toward -x.
				up = FrameLoop.StepUntil(() => player == InGameInputManager.Instance.ActivePlayer.SimPlayer && player.Position.x - player.BotController.MovementTarget.x > 4f, 10);
				Input.SetTouches();
			}
			Assert.True(up);

			// A pass gets 30 frames for the ball to leave the foot, and a kick gets 60.
			Assert.True(LeavesTheFoot(Starts(KeyCode.S, PlayerAnimationActions.Pass), 30));
			Assert.True(LeavesTheFoot(Starts(KeyCode.A, PlayerAnimationActions.Kick), 60));
			// The on-screen pass and shoot buttons each do their own.
			Assert.True(LeavesTheFoot(Starts(() => Tap(InGameInputManager.Instance.passButton), PlayerAnimationActions.Pass), 30));
			Assert.True(LeavesTheFoot(Starts(() => Tap(InGameInputManager.Instance.shootButton), PlayerAnimationActions.Kick), 60));
		}

		[Fact]
		public void ASpecialKickShowsItsCameraTakesAndLeavesTheFoot()
		{
			StartMatchAgainstCpu();
			// Set to 1 so that the kick this test starts turns special.
			GlobalParams.Instance.ConfigManager.configs.player.specialKickPct = 1f;
			SpecialKickCamera camera = Manager.CameraManager.SpecialKickCamera;
			Assert.Empty(Exceptions(() =>
			{
				UnityPlayer player = Starts(KeyCode.A, PlayerAnimationActions.Kick);
				Assert.True(FrameLoop.StepUntil(() => Manager.CameraManager.ActiveCamera == camera && Manager.IsSpecialKickTimePauseFXActive, 60));
				Assert.True(LeavesTheFoot(player, 120));
				// The special camera must hand back within 120 frames after the ball leaves.
				Assert.True(FrameLoop.StepUntil(() => Manager.CameraManager.ActiveCamera != camera, 120));
			}));
		}

		[Fact]
		public void PinBallLightsTheBallWhileItHoldsIt()
		{
			StartMatchAgainstCpu();
			// Cast to reach its SimPowerUp and the private ballFlareInstance.
			var pinBall = (UnityPinBallSM)Manager.GetPowerUp(PowerUpType.PinBall);
			ActivePlayerWithBall();
			Assert.Empty(Exceptions(() =>
			{
				// Fired on the team directly, without the HUD.
				Assert.True(Manager.MatchSim.PlayerSimTeam.TryExecutePowerUp(pinBall.SimPowerUp));
				FrameLoop.Step(60);
			}));
			Assert.True(Game.Get<GameObject>(pinBall, "ballFlareInstance").activeSelf);
		}

		[Fact]
		public void ATimeExtendIsOfferedNearTheEndAndChargedOnTheServer()
		{
			// 20000 ms halves bring the near-end offer sooner.
			server::GameServer.User user = StartMatchAgainstCpu(20000);
			HudTimeExtendButton offer = Object.FindObjectOfType<HudTimeExtendButton>();
			UIPanel panel = Game.Get<UIPanel>(offer, "panel");
			// cost and timeLeft are assigned inside the lambda, and the asserts after it read
			// them.
			int gold = user.Gold, cost = 0, timeLeft = 0;
			Assert.Empty(Exceptions(() =>
			{
				Assert.True(FrameLoop.StepUntil(() => panel.gameObject.activeSelf && Manager.IsSimulationPaused, 3600));
				cost = Manager.GetPowerUp(PowerUpType.ExtendTime).PurchaseCost.GoldCoins;
				Assert.Equal("Add 10 seconds to the match?", Game.Get<SpriteText>(offer, "label").DisplayText);
				timeLeft = Manager.MatchSim.TimeLeft;
				Game.Touch(Game.Get<UISSSButton>(offer, "activationButton"), POINTER_INFO.INPUT_EVENT.PRESS);
			}));
			// The clock grows by exactly extendTime, truncated to int.
			Assert.Equal(timeLeft + (int)Manager.MatchSim.Config.specialMoves.timeExtend.extendTime, Manager.MatchSim.TimeLeft);
			Assert.False(Manager.IsSimulationPaused);
			// Charged on the client at once; after the end, the server and the client both show a
			// single charge.
			Assert.Equal(gold - cost, GlobalParams.Instance.GoldCoins);
			PlayToTheEnd();
			Assert.Equal(gold - cost, user.Gold);
			Assert.Equal(gold - cost, GlobalParams.Instance.GoldCoins);
		}

		[Fact]
		public void GoldenGoalBoughtInMatchChargesGoldOnServer()
		{
			server::GameServer.User user = StartMatchAgainstCpu();
			int gold = GlobalParams.Instance.GoldCoins;
			UnityPowerUp goldenGoal = Manager.GetPowerUp(PowerUpType.GoldenGoal);
			// The button is pressed only while the player team holds the ball, one frame after
			// that starts.
			Assert.True(FrameLoop.StepUntil(() => Manager.GameSim.Ball.OwnerTeam == Manager.MatchSim.PlayerSimTeam, 1800));
			FrameLoop.Step();

			Game.Press(Object.FindObjectOfType<HudGoldenGoalButton>().GetComponentInChildren<UISSSButton>());
			Assert.Equal(1, goldenGoal.PurchasedCount);
			int cost = goldenGoal.PurchaseCost.GoldCoins;
			Assert.True(cost > 0);
			// The server's charge arrives through its reply, so the test steps until it shows.
			Assert.True(Game.StepUntil(() => user.Gold == gold - cost));
			Game.StepUntil(() => false, 30); // the reply and the HUD must not charge it again
			Assert.Equal(gold - cost, GlobalParams.Instance.GoldCoins);
			// Nor does a change of the balance elsewhere (a shop purchase).
			GlobalParams.Instance.GoldCoins += 5;
			// Waits until the HUD is back and the team has the ball again; the balance must still
			// include the +5.
			Assert.True(FrameLoop.StepUntil(() => Manager.GuiManager.Hud.activeSelf && Manager.GameSim.Ball.OwnerTeam == Manager.MatchSim.PlayerSimTeam, 3600));
			FrameLoop.Step();
			Assert.Equal(gold - cost + 5, GlobalParams.Instance.GoldCoins);
			// The shot held the match clock; once it is over the clock runs again.
			GoldenGoal shot = (GoldenGoal)Manager.GameSim.GetPowerUp(PowerUpType.GoldenGoal);
			Assert.True(FrameLoop.StepUntil(() => shot.ExecutingPlayer == null && Manager.MatchSim.IsMatchTimeAdvancing, 3600));
			int timeLeft = Manager.MatchSim.TimeLeft;
			FrameLoop.Step(30);
			// The clock runs again once the golden goal shot is over.
			Assert.True(Manager.MatchSim.TimeLeft < timeLeft);
		}

		[Fact]
		public void GoldenGoalPressedWhileTheActivePlayerIsMidActionChargesNothing()
		{
			server::GameServer.User user = StartMatchAgainstCpu();
			int gold = user.Gold;
			// The active player is mid-pass when the button is pressed.
			Starts(KeyCode.S, PlayerAnimationActions.Pass);
			Game.Press(Object.FindObjectOfType<HudGoldenGoalButton>().GetComponentInChildren<UISSSButton>());
			// 30 frames leave room for any charge to show.
			Game.StepUntil(() => false, 30);
			Assert.Equal(0, Manager.GetPowerUp(PowerUpType.GoldenGoal).PurchasedCount);
			Assert.Equal(gold, user.Gold);
			Assert.Equal(gold, GlobalParams.Instance.GoldCoins);
		}

		[Fact]
		public void GoldenGoalShortOfGoldOpensTheCoinShop()
		{
			server::GameServer.User user = StartMatchAgainstCpu(seed: u => u.Gold = 0);
			Assert.True(FrameLoop.StepUntil(() => Manager.GameSim.Ball.OwnerTeam == Manager.MatchSim.PlayerSimTeam, 1800));
			FrameLoop.Step();
			GetMoreCoins shop = Manager.GuiManager.InGamePanelManager.getMoreCoins;
			Assert.Empty(Exceptions(() =>
			{
				Game.Press(Object.FindObjectOfType<HudGoldenGoalButton>().GetComponentInChildren<UISSSButton>());
				// The press pauses the simulation at once, before the shop appears.
				Assert.True(Manager.IsSimulationPaused);
				Assert.True(Game.StepUntil(() => shop.IsVisible));
			}));
			shop.CloseButtonPressed();
			// Closing the shop resumes play.
			Assert.False(Manager.IsSimulationPaused);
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
			// Pausing sets Time.timeScale to 0, and the match clock holds over 30 frames.
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(timeLeft, Manager.MatchSim.TimeLeft);

			string next = null;
			FrameLoop.SceneLoadRequested += name => next = next ?? name;
			Game.Press(hud.gamePlayOptions.quitBtn);
			Assert.True(Game.StepUntil(() => Application.loadedLevelName == LevelLoader.Instance.mainMenuScene));
			Assert.Equal(LevelLoader.Instance.loadingScreenScene, next);
			// Quitting reports nothing: the server's xp is unchanged.
			Assert.Equal(xp, user.Xp);
		}
	}
}
