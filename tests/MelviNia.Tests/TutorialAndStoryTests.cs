using System.Collections;
using System.Collections.Generic;
using MelviNia.GameSimulation;
using UnityEngine;
using Xunit;

namespace MelviNia.Tests
{
	/// <summary>
	/// The scenes the start program builds around a match: a new save's in-game tutorial, and the Rule the
	/// City cinematics before and after a story match.
	/// </summary>
	public class TutorialAndStoryTests
	{
		static MatchGameManager Manager => MatchGameManager.Instance;

		/// <summary>Shortens the matches through the simulation config.</summary>
		static void ShortMatches()
		{
			MelviNia.Config.MatchSimulationConfigs config = GlobalParams.Instance.ConfigManager.configs.matchSim;
			config.PeriodTotalTime = 3000;
			config.HalfTime = 500;
		}

		/// <summary>
		/// Taps a control during the next frame, as EZ GUI does from its Update: a scene that the tap asks
		/// for loads once that frame ends.
		/// </summary>
		static void Tap(AutoSpriteControlBase control)
		{
			control.StartCoroutine(Press(control));
			FrameLoop.Step();
		}

		static IEnumerator Press(AutoSpriteControlBase control)
		{
			yield return null;
			Game.Press(control);
		}

		[Fact]
		public void ANewSavePlaysTheTutorialMatchToTheMenuAndThenBootsToTheMenu()
		{
			List<string> scenes = Boot.Start();
			ShortMatches();
			UITutorialSimpleMessage Box() => UITutorial.Instance != null && UITutorial.Instance.Current != null
				&& UITutorial.Instance.Current.IsVisible ? UITutorial.Instance.Current : null;
			// The tips come once the user has an active player, one after the other as OK is tapped.
			for (int tip = 0; tip < 3; tip++)
			{
				Assert.True(Game.StepUntil(() => Box() != null));
				Assert.Equal("Tutorial", Box().title.Text);
				Assert.True(Manager.MatchSim.PlayerSimTeam.TeamController.ActivePlayer != null);
				Tap(Box().okButton);
			}
			Assert.Null(Box());
			Assert.Equal("Tap to skip", Object.FindObjectOfType<InGamePanel>().SkipLabel.Text);
			// The user plays: a tap on a teammate, away from the ball, takes control of him.
			InGameInputManager input = InGameInputManager.Instance;
			// The finger lands on the teammate alone: not on the stick's area or an on-screen button, nor with a rival standing in front of him.
			UnityPlayer mate = null;
			Vector3 at = Vector3.zero;
			Rect stick = Game.Get<Rect>(input.joystick, "validPositionsInPixels");
			Assert.True(FrameLoop.StepUntil(() => !input.ActivePlayer.SimPlayer.HasBall && (mate = Manager.Players.Find(p => p.SimPlayer.SimTeam == input.LocalPlayerTeam && p != input.ActivePlayer
				&& !stick.Contains(new Vector2((at = Camera.main.WorldToScreenPoint(p.transform.position + Vector3.up)).x, Screen.height - at.y))
				&& !input.shootButton.IsPointInsideButton(at) && !input.passButton.IsPointInsideButton(at)
				&& InputManager.Instance.TouchInputDevice.GetPlayerFromScreenPos(at, out UnityPlayer picked) && picked == p)) != null, 300));
			Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began, position = at });
			FrameLoop.Step();
			Input.SetTouches();
			FrameLoop.Step(2);
			Assert.Same(mate, input.ActivePlayer);
			Assert.True(Game.StepUntil(() => Manager.GameSim.GameState == BasicStates.End, 6000));
			Assert.False(LocalStorage.IsTutorialCompleted(SequencialTutorialIds.InGame));

			// At the final whistle the end of the tutorial takes the board's place; its OK goes to the menu.
			Assert.True(Game.StepUntil(() => Box() != null));
			Tap(Box().okButton);
			Assert.True(Game.StepUntil(() => MainMenuManager.Instance != null && MainMenuManager.Instance.HasInitialized));
			Assert.Equal(new[] { "LoadingScreen", "PiranhasField", "LoadingScreen", "FrontEnd" }, scenes);
			Assert.True(LocalStorage.IsTutorialCompleted(SequencialTutorialIds.InGame));
			Assert.True(Game.Server.Users[GlobalParams.Instance.UserID].Tutorial);

			string saveFolder = Application.persistentDataPath;
			Assert.Equal(new[] { "LoadingScreen", "FrontEnd" }, Boot.Run(() => Application.persistentDataPath = saveFolder));
		}

		[Fact]
		public void StoryMatchGoesThroughTheIntroTheMatchAndTheResultSceneBackToTheMenu()
		{
			Game.StartMainMenu();
			ShortMatches();
			var scenes = new List<string>();
			FrameLoop.SceneLoadRequested += scenes.Add;
			MainMenuManager menu = MainMenuManager.Instance;
			Game.Press((AutoSpriteControlBase)menu.homeSection.NavigationBarButtons[menu.homeSection.RuleTheCity]);
			Assert.True(Game.StepUntil(() => menu.ruleTheCityContent.IsVisible));
			Game.Press(menu.ruleTheCityContent.playButton);
			Tap(menu.boostContent.playButton);
			Assert.True(Game.StepUntil(() => GangCinematic.Instance != null && GangCinematic.Instance.IsContinueAllowed));
			Assert.Equal("The gang is waiting on its field. Beat them to win this part of the city!", Object.FindObjectOfType<CinematicsGUI>().MatchTxt.Text);
			Tap(Object.FindObjectOfType<ContinueToMatch>().transBtn);
			Assert.True(Game.StepUntil(() => Manager != null && Manager.IsInGamePlay));
			Assert.True(Game.StepUntil(() => Manager.GameSim.GameState == BasicStates.End, 6000));
			FinalMatch final = Object.FindObjectOfType<FinalMatch>();
			Assert.True(Game.StepUntil(() => final.continueBtn.OnPressDelegate != null));
			bool won = Manager.MatchResult == MatchResult.PlayerWins;
			Tap(final.continueBtn);

			// The win or the lose scene, whose tap goes back to the menu, at Rule the City.
			Assert.True(Game.StepUntil(() => GangCinematic.Instance != null && GangCinematic.Instance.IsContinueAllowed));
			Assert.Equal(won ? "You beat the gang! This part of the city is yours." : "The gang won this time. Train your team and come back!",
				Object.FindObjectOfType<CinematicsGUI>().MatchTxt.Text);
			Tap(Object.FindObjectOfType<CinematicsGUI>().transBtn);
			Assert.True(Game.StepUntil(() => Application.loadedLevelName == LevelLoader.Instance.mainMenuScene));
			LevelLoader levels = LevelLoader.Instance;
			Assert.Equal(new[] { levels.loadingScreenScene, levels.ruleTheCityIntroScene, levels.loadingScreenScene, levels.piranhasField,
				levels.loadingScreenScene, won ? levels.ruleTheCityWinScene : levels.ruleTheCityLoseScene, levels.loadingScreenScene,
				levels.mainMenuScene }, scenes);
			Assert.Equal(MainMenuSections.RuleTheCity, levels.MenuInitInfo.LoadMenuSection);
			Assert.True(Game.StepUntil(() => MainMenuManager.Instance != null && MainMenuManager.Instance.HasInitialized));
		}
	}
}
