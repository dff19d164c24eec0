extern alias server;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using ServerBot = server::GameServer.Bot;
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
			Assert.Equal(new[] { "Me", "Bot", "Bot", "Bot" }, Menu.homeNames.playerNames.Select(n => n.name.Text));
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

		static void Hire(ServerUser me, int id)
		{
			me.Bots[id] = new ServerBot { Id = id, Name = "Bot" + id };
		}

		/// <summary>Opens the Team tab from the top bar, as a new user whose bench the seed fills, once its costs are in.</summary>
		static TeamRoaster TeamTab(Action<ServerUser> seed, out ServerUser me)
		{
			me = Game.StartMainMenu(seed);
			Game.Press(Button(Menu.topBar.buttons, 2));
			TeamRoaster tab = Shown<TeamRoaster>();
			Assert.True(Game.StepUntil(() => CostsIn(Game.Get<TrainPanel>(tab, "trainController")) && CostsIn(Game.Get<RecruitPanel>(tab, "recruitController"))));
			return tab;
		}

		static bool CostsIn(PanelTeamRoaster panel)
		{
			object service = Game.Get<object>(panel, "getUpgradeCostService");
			return service != null && Game.Get<object>(service, "upgradeCostList") != null;
		}

		static List<ItemTeamRoaster> Rows()
		{
			return UnityEngine.Object.FindObjectsOfType(typeof(ItemTeamRoaster)).Cast<ItemTeamRoaster>().OrderBy(r => r.BotBasicInfo.ID).ToList();
		}

		[Fact]
		public void RosterSwapsABenchedBotOntoTheFieldAndDismissesAnother()
		{
			TeamTab(u => { Hire(u, 4); Hire(u, 5); }, out ServerUser me);
			List<ItemTeamRoaster> rows = Rows();
			Assert.Equal(new[] { 1, 2, 3, 4, 5 }, rows.Select(r => r.BotBasicInfo.ID));

			Game.Press(Game.Get<UISSSButton>(rows[3], "selectButton"));
			var header = UnityEngine.Object.FindObjectOfType<HeaderTeamRoaster>();
			Game.Press(Game.Get<UISSSButton>(Game.Get<List<ThumbnailRoaster>>(header, "thumbnails")[0], "button"));
			Assert.True(Game.StepUntil(() => me.Bots[4].Active && !me.Bots[1].Active));
			Assert.True(Game.StepUntil(() => rows[3].AvatarInformation.isActive && !Menu.TeamInfo.GetTeamMemberById(1).isActive));
			Assert.True(Game.StepUntil(() => Menu.Avatars.GetTeamMate(0).AvatarInfo.ID == "4"));

			Game.Press(Game.Get<UISSSButton>(rows[4], "dismissButton"));
			Game.Press(AlertMessage.Instance.btnAccept);
			Assert.True(Game.StepUntil(() => Menu.TeamInfo.GetTeamMemberById(5) == null));
			Assert.False(me.Bots.ContainsKey(5));
			Assert.Equal(new[] { 1, 2, 3, 4 }, Rows().Select(r => r.BotBasicInfo.ID));
		}

		[Fact]
		public void TrainingUpgradesABotForGold()
		{
			TeamRoaster tab = TeamTab(u => u.Gold = 20, out ServerUser me);
			TrainPanel train = Game.Get<TrainPanel>(tab, "trainController");
			Game.Press(Game.Get<UISSSButton>(Rows()[0], "trainButton"));
			Assert.False(tab.IsMainPanel);
			Assert.Equal("2", Game.Get<SpriteText>(train, "costTraining").Text);
			Game.Press(Game.Get<UISSSButton>(train, "upgradeButton"));
			Assert.True(Game.StepUntil(() => Menu.TeamInfo.GetTeamMemberById(1).Level.LevelID == 2));
			Assert.Equal((2, 18, 18), (me.Bots[1].Level, me.Gold, GlobalParams.Instance.GoldCoins));
			Assert.Equal("4", Game.Get<SpriteText>(train, "costTraining").Text);
			Game.Press(Back(Menu.teamSection));
			Assert.True(tab.IsMainPanel);
			Assert.True(Menu.teamSection.IsVisible);
		}

		[Fact]
		public void ARecruitedOfferJoinsTheBenchWhenTheFieldIsFull()
		{
			TeamRoaster tab = TeamTab(u => u.Gold = 20, out ServerUser me);
			RecruitPanel recruit = Game.Get<RecruitPanel>(tab, "recruitController");
			Game.Press(Game.Get<UISSSButton>(Game.Get<UITeammate>(tab, "uiTeamMate"), "recruitButton"));
			List<ThumnailInformationBot> offers = Game.Get<List<ThumnailInformationBot>>(recruit, "thumbnails");
			Assert.Equal(6, offers.Select(o => o.BotInfo.ID).Where(id => id > 3).Distinct().Count());
			ThumnailInformationBot chosen = offers[2];
			int id = chosen.BotInfo.ID;
			List<int> others = offers.Select(o => o.BotInfo.ID).Where(o => o != id).ToList();
			Game.Press(Game.Get<UISSSButton>(chosen, "selectItem"));
			Game.Press(Game.Get<UISSSButton>(recruit, "recruitButton"));
			Game.Press(AlertMessage.Instance.btnAccept);
			Assert.True(Game.StepUntil(() => Menu.TeamInfo.GetTeamMemberById(id) != null && me.Bots.ContainsKey(id)));
			FrameLoop.Step(5);
			Assert.False(me.Bots[id].Active);
			Assert.False(Menu.TeamInfo.GetTeamMemberById(id).isActive);
			Assert.Equal(3, me.Bots.Values.Count(b => b.Active));
			Assert.Equal((18, 18), (me.Gold, GlobalParams.Instance.GoldCoins));
			Assert.Equal(others, offers.Take(5).Select(o => o.BotInfo.ID));
			Assert.DoesNotContain(offers[5].BotInfo.ID, others.Append(id).Append(1).Append(2).Append(3));
		}
	}
}
