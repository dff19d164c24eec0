extern alias server;
using System;
using UnityEngine;
using Xunit;

namespace MelviNia.Tests
{
	public class LanguageTests
	{
		/// <summary>The alert of a failed server call, asked for through the main menu's cheat "Add XP".</summary>
		static string ServiceErrorAlert()
		{
			Game.Server.FailNextCall = server::WebServiceErrorCodes.QueryError;
			Input.SetKey(KeyCode.C, true);
			FrameLoop.Step();
			Input.SetKey(KeyCode.C, false);
			FrameLoop.Step();
			GUI.Click("Add XP");
			Assert.True(Game.StepUntil(() => AlertMessage.Instance.IsVisible));
			string text = AlertMessage.Instance.labelDescription.Text;
			Game.Press(AlertMessage.Instance.btnClose);
			return text;
		}

		[Fact]
		public void TextsShowInTheChosenLanguageAndKeepItAfterARestart()
		{
			Game.StartMainMenu();
			string save = Application.persistentDataPath;
			Assert.Equal("Something went wrong (error 1).\nPlease try again.", ServiceErrorAlert());

			Language.SwitchLanguage(LanguageCode.ES);
			LocalStorage.SelectedLanguage = "ES";
			Assert.Equal("Algo salió mal (error 1).\nInténtalo de nuevo.", ServiceErrorAlert());

			Game.StartLevel();
			Application.persistentDataPath = save;
			Assert.True(Game.StepUntil(() => MainMenuManager.Instance != null && MainMenuManager.Instance.HasInitialized));
			Assert.Equal("Algo salió mal (error 1).\nInténtalo de nuevo.", ServiceErrorAlert());
		}
	}
}
