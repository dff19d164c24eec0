extern alias server;
using UnityEngine;
using Xunit;

namespace MelviNia.Tests
{
	public class LanguageTests
	{
		static MainMenuManager Menu => MainMenuManager.Instance;

		/// <summary>
		/// The home's name label of the player, and the alert of a failed call (the cheat menu's "Add XP"),
		/// whose closing restarts the menu.
		/// </summary>
		static (string, string) LabelAndAlert()
		{
			Assert.True(Game.StepUntil(() => Menu != null && Menu.HasInitialized && Menu.homeSection.IsVisible));
			MainMenuManager menu = Menu;
			Game.Server.FailNextCall = server::WebServiceErrorCodes.QueryError;
			Input.SetKey(KeyCode.C, true);
			FrameLoop.Step();
			Input.SetKey(KeyCode.C, false);
			FrameLoop.Step();
			GUI.Click("Add XP");
			Assert.True(Game.StepUntil(() => AlertMessage.Instance.IsVisible));
			string alert = AlertMessage.Instance.labelDescription.Text;
			string label = menu.homeNames.playerNames[0].name.Text;
			Game.Press(AlertMessage.Instance.btnClose);
			Assert.True(Game.StepUntil(() => Menu != menu && Menu != null && Menu.HasInitialized));
			return (label, alert);
		}

		[Fact]
		public void ALabelAndAnAlertShowTheChosenLanguageAndKeepItAfterARestart()
		{
			Game.StartMainMenu();
			string save = Application.persistentDataPath;
			Assert.Equal(("Me", "Something went wrong (error 1).\nPlease try again."), LabelAndAlert());

			// Settings (the top bar's last button), language page: Spanish restarts the menu in it.
			Game.Press((AutoSpriteControlBase)Menu.topBar.buttons[5]);
			FrameLoop.Step();
			for (int page = 0; page < 3; page++)
			{
				Game.Press(Menu.settingsContent.nextButton);
			}
			MainMenuManager english = Menu;
			Game.Press(((LanguageSelector)Menu.settingsContent.listData[3]).spanishBtn);
			Assert.True(Game.StepUntil(() => Menu != english && Menu != null));
			(string, string) spanish = ("Yo", "Algo salió mal (error 1).\nInténtalo de nuevo.");
			Assert.Equal(spanish, LabelAndAlert());

			Game.StartLevel();
			Application.persistentDataPath = save;
			Assert.Equal(spanish, LabelAndAlert());
		}
	}
}
