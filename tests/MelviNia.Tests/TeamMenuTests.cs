extern alias server;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using ServerUser = server::GameServer.User;

namespace MelviNia.Tests
{
	/// <summary>
	/// The main menu's home, top bar, team and captain tabs as the start program builds them, driven by
	/// taps on the controls it built.
	/// </summary>
	public class TeamMenuTests
	{
		static MainMenuManager Menu => MainMenuManager.Instance;

		static UISSSButton Button(SpriteRoot[] bar, int index)
		{
			return bar[index].GetComponent<UISSSButton>();
		}

		/// <summary>The back button of the section's header.</summary>
		static UISSSButton Back(UISectionWrapperBase section)
		{
			return section.GetComponentsInChildren<UISSSButton>().First(b => b.name == "Back");
		}

		static T Shown<T>() where T : UISectionContentBase
		{
			Assert.True(Game.StepUntil(() => UnityEngine.Object.FindObjectOfType<T>() != null && UnityEngine.Object.FindObjectOfType<T>().IsVisible));
			return UnityEngine.Object.FindObjectOfType<T>();
		}

		[Fact]
		public void ANewUsersHomeShowsTheTeamAndTheTopBarAndHomeTabsOpenTheirSections()
		{
			ServerUser me = Game.StartMainMenu();
			Assert.True(Game.StepUntil(() => Menu.homeSection.IsVisible));
			Assert.Equal(3, me.Bots.Values.Count(b => b.Active));
			Assert.Equal(3, Menu.Avatars.TeamMateCount);
			Assert.Equal(new[] { "ME_HOME_LABEL", "BOT_HOME_LABEL", "BOT_HOME_LABEL", "BOT_HOME_LABEL" }, Menu.homeNames.playerNames.Select(n => n.name.Text));
			Assert.Equal(Menu.MenuData.homePlayerPositions[3].localPosition, Menu.Avatars.GetTeamMate(2).transform.localPosition);
			Assert.Equal(me.Gold.ToString(), Menu.topBar.goldCoinsText.Text);

			Game.Press(Button(Menu.topBar.buttons, 2));
			Assert.False(Menu.homeSection.IsVisible);
			Assert.True(Menu.teamSection.IsVisible);
			Shown<TeamRoaster>();
			Game.Press(Back(Menu.teamSection));
			Assert.True(Menu.homeSection.IsVisible);
			Assert.False(Menu.teamSection.IsVisible);

			Game.Press(Button(Menu.homeSection.NavigationBarButtons, Menu.homeSection.Capitan));
			Shown<UpgradeController>();
			Assert.Equal(MainMenuSections.Upgrade, Menu.CurrentSection);
			Game.Press(Back(UnityEngine.Object.FindObjectOfType<UpgradeController>().transform.parent.GetComponent<UISection>()));
			Assert.True(Menu.homeSection.IsVisible);
			Assert.Equal(MainMenuSections.None, Menu.CurrentSection);
		}
	}
}
