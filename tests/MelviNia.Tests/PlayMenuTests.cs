/*
 * Boots the main menu against the test server and drives its play sections with presses on the
 * menu's controls. These sections are the daily reward, activities, Rule the City, PvP with the
 * leaderboard and boosts, settings, and a tutorial. Boot records the scenes asked for, so tests
 * can check where a button leads. Me reads the server's user record, and tests compare it with the
 * client's GlobalParams values. They also set story or balance fields on it before a section
 * fetches them. Find looks up controls by object name, and Game.Get reads private fields.
 */
extern alias server;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace MelviNia.Tests
{
	/// <summary>
	/// The main menu's play jobs (daily reward, activities, Rule the City, PvP, boosts and leaderboard,
	/// settings, a menu tutorial), each driven by taps on the controls the start program's menu holds.
	/// </summary>
	public class PlayMenuTests
	{
		/// <summary>
		/// Looked up by the client's user id, so it is only valid after boot.
		/// </summary>
		static server::GameServer.User Me => Game.Server.Users[GlobalParams.Instance.UserID];

		static MainMenuManager Menu => MainMenuManager.Instance;

		/// <summary>Boots to a loaded main menu, then records the scenes asked for.</summary>
		static List<string> Boot()
		{
			Game.StartMainMenu();
			var scenes = new List<string>();
			// Subscribed after boot, so only the loads that menu actions request are recorded.
			FrameLoop.SceneLoadRequested += scenes.Add;
			return scenes;
		}

		/// <summary>Taps the top bar's button (3 gold, 4 silver, 5 settings, 7 activities) or a home tab.</summary>
		static void Tap(SpriteRoot button)
		{
			Game.Press((AutoSpriteControlBase)button);
		}

		static SpriteRoot HomeTab(int index)
		{
			return Menu.homeSection.NavigationBarButtons[index];
		}

		/// <summary>A control of the scene found by its object's name under the given root.</summary>
		static T Find<T>(Component root, string name) where T : Component
		{
			// Includes inactive children; First throws when no control has that name.
			return root.GetComponentsInChildren<T>(true).First(c => c.name == name);
		}

		[Fact]
		public void TheDayRewardShowsOnEnteringTheMenuAndIsClaimedOnce()
		{
			Boot();
			DailyRewardsController daily = Menu.dailyRewards;
			Assert.True(Game.StepUntil(() => daily.IsVisible));
			Assert.Equal(("Today", "50"), (daily.rewardItems[0].day.Text, daily.rewardItems[0].amount.Text));
			// The server's balance already includes today's reward before continue is pressed.
			Assert.Equal(550, Me.Silver);
			Game.Press(daily.continueBtn);
			Assert.True(Game.StepUntil(() => !daily.IsVisible));
			Assert.False(GlobalParams.Instance.HasPendingDailyRewards);

			// A day later on the client's clock the server grants nothing yet: the calendar stays closed.
			GlobalParams.Instance.NextRealTimeDailyReward = 0;
			// A pause broadcast with false stands in for the app resuming.
			FrameLoop.Broadcast("OnApplicationPause", false);
			Game.StepUntil(() => false, 20);
			Assert.False(daily.IsVisible || daily.panel.gameObject.activeSelf);
			Assert.Equal(550, Me.Silver);
		}

		[Fact]
		public void ActivitiesListClaimsAnEventRewardAndRedeemsAnInviteCode()
		{
			Boot();
			ActivityPanel panel = Menu.activityContent;
			Tap(Menu.topBar.buttons[7]);
			// Waits until the panel has listed both activities.
			Assert.True(Game.StepUntil(() => panel.activityItems.Count == 2));
			Assert.Equal("Welcome", panel.activityItems[0].titleLabel.Text);

			int silver = Me.Silver;
			Game.Press(Find<UIButton>(panel, "Get"));
			// The first item's Get adds 200 silver on the client.
			Assert.True(Game.StepUntil(() => GlobalParams.Instance.SilverCoins == silver + 200));
			Assert.Equal("ACTIVITY_GOT_SUCCESS", AlertMessage.Instance.Descriptor.label);
			Assert.False(panel.activityGetBtn.gameObject.activeSelf);
			int gold = Me.Gold;
			// Selecting the second item through its radio button makes Get claim that item's 5
			// gold.
			Game.Press(panel.activityItems[1].GetComponentInChildren<UIRadioBtn>());
			FrameLoop.Step();
			Game.Press(Find<UIButton>(panel, "Get"));
			Assert.True(Game.StepUntil(() => GlobalParams.Instance.GoldCoins == gold + 5));
			Assert.Equal(gold + 5, Me.Gold);

			Game.Press(panel.inviteBtn);
			FrameLoop.Step();
			Assert.True(panel.inviteLayer.activeSelf && !panel.activityLayer.activeSelf);
			panel.inviteCodeLabel.EnterText("rival-1", true);
			Game.Press(Find<UIButton>(panel, "Send"));
			// A valid code adds 100 more silver, 300 in all since the count taken earlier, and
			// clears the field.
			Assert.True(Game.StepUntil(() => GlobalParams.Instance.SilverCoins == silver + 300));
			Assert.Equal("", panel.inviteCodeLabel.Text);
			panel.inviteCodeLabel.EnterText("rival-2", true);
			Game.Press(Find<UIButton>(panel, "Send"));
			// A second code is rejected with an error alert, and the server's silver stays
			// unchanged.
			Assert.True(Game.StepUntil(() => AlertMessage.Instance.Descriptor.label == "TEXT_INPUT_INVITE_CODE_ERROR"));
			Assert.Equal(silver + 300, Me.Silver);
		}

		[Fact]
		public void RuleTheCityShowsTheStoryProgressAndStartsTheNextStoryMatch()
		{
			List<string> scenes = Boot();
			// The server record is set before the tab is opened, so the section shows these
			// values.
			Me.Gang = 2;
			Me.StoryMatch = 2;
			RuleTheCityContent city = Menu.ruleTheCityContent;
			Tap(HomeTab(Menu.homeSection.RuleTheCity));
			Assert.True(Game.StepUntil(() => city.IsVisible));
			Assert.Equal("MATCHES PLAYED 2/6", Game.Get<TalvaniaSpriteText>(city, "matchesPlayedLabel").Text);
			// The first two padlocks are hidden and the remaining three are shown.
			Assert.Equal(new[] { true, true, false, false, false }, city.padlocks.Select(p => p.IsHidden()));
			Assert.Equal("100", city.silverRewardsText.Text);

			Game.Press(city.playButton);
			Assert.True(Menu.boostContent.IsVisible && !city.IsVisible);
			Game.Press(Menu.boostContent.playButton);
			MatchInitializationInfo match = LevelLoader.Instance.MatchInitInfo;
			// StoryMatch 2 leads to GangMatch 3 of the Fatales gang.
			Assert.Equal((MelviNia.GameSimulation.MatchTypesEnum.RuleTheCity, GangName.Fatales, 3), (match.Type, match.Gang, match.GangMatch));
			Assert.Equal(LevelLoader.Instance.loadingScreenScene, scenes.Last());
		}

		[Fact]
		public void RuleTheCityOverOnceTheLastGangIsBeaten()
		{
			Boot();
			Me.Gang = 5;
			Me.StoryMatch = 5;
			Me.StoryFinished = true;
			Tap(HomeTab(Menu.homeSection.RuleTheCity));
			// A finished story ends Rule the City instead of opening its section.
			Assert.True(Game.StepUntil(() => GlobalParams.Instance.RuleTheCityEnded));
			Assert.False(Menu.ruleTheCityContent.IsVisible);
		}

		/// <summary>Opens the head-to-head section and waits until both teams are shown.</summary>
		static PvPContent OpenPvP()
		{
			PvPContent pvp = Menu.rivalsSection.tabsInformation[0].contentObject.GetComponent<PvPContent>();
			Tap(HomeTab(Menu.homeSection.Rivals));
			// hasBeenLoaded is private and is set once both teams are shown.
			Assert.True(Game.StepUntil(() => pvp.IsVisible && Game.Get<bool>(pvp, "hasBeenLoaded")));
			return pvp;
		}

		[Fact]
		public void PvPLeaderboardPagesAndTheBoostStepPassesThePaidBoostsToTheMatch()
		{
			using (var http = new System.Net.Http.HttpClient())
			{
				// New sessions are started over HTTP until the server has 25 users, which is more
				// than one leaderboard page of 20.
				while (Game.Server.Users.Count < 25)
				{
					http.GetStringAsync(Game.Server.BaseUrl + "backend/services/client.php?c=User&f=startSession&p=" + System.Uri.EscapeDataString("{\"brainzid\":\"-1\"}")).Wait();
				}
			}
			List<string> scenes = Boot();
			PvPContent pvp = OpenPvP();
			Game.Press(Game.Get<UISSSButton>(pvp, "leaderboardButton"));
			UIScrollList rows = Find<UIScrollList>(pvp, "list");
			Assert.True(Game.StepUntil(() => rows.Count == 20));
			ItemLeaderboardPvP top = ((Component)rows.GetItem(0)).GetComponent<ItemLeaderboardPvP>();
			Assert.Equal("1.", Game.Get<SpriteText>(top, "positionLabel").Text);
			rows.ScrollPosition = 1.1f; // pulled past the last row
			// The second page loads up to 40 rows, capped by the user count, so 25 here.
			Assert.True(Game.StepUntil(() => rows.Count == System.Math.Min(40, Game.Server.Users.Count)));
			Game.Press(Find<UISSSButton>(pvp, "closeLeaderboardButton"));

			// 130 silver to pay for the boosts.
			GlobalParams.Instance.SilverCoins = 130;
			Game.Press(Game.Get<UISSSButton>(pvp, "playMatchButton"));
			BoostsContent boosts = Menu.boostContent;
			Assert.True(boosts.IsVisible);
			List<UIBoostListItem> items = Game.Get<List<UIBoostListItem>>(boosts, "items");
			UIBoostListItem removeOpponent = items.Single(i => i.info.name == MelviNia.Data.BoostType.RemoveOpponent);
			Game.Press(removeOpponent.button);
			// Selecting RemoveOpponent disables every other boost; pressing it again deselects it.
			Assert.True(items.All(i => i.IsEnabled == (i == removeOpponent)));
			Game.Press(removeOpponent.button);
			foreach (UIBoostListItem speed in items.Where(i => i.info.name == MelviNia.Data.BoostType.DoubleSpeed || i.info.name == MelviNia.Data.BoostType.DoubleShooting))
			{
				Game.Press(speed.button);
			}
			FrameLoop.Step();
			// 130 minus the two boosts leaves 30, so the pair costs 100.
			Assert.Equal("30", Menu.topBar.silverCoinsText.Text); // the boosts' price set aside
			Game.Press(boosts.playButton);
			MatchInitializationInfo match = LevelLoader.Instance.MatchInitInfo;
			Assert.Equal(MelviNia.GameSimulation.MatchTypesEnum.PlayerVsPlayer, match.Type);
			// Sorted by name so that the order of selection does not matter.
			Assert.Equal(new[] { MelviNia.Data.BoostType.DoubleShooting, MelviNia.Data.BoostType.DoubleSpeed }, match.Boosts.OrderBy(b => b.ToString()));
			// The opponent shown is the one passed to the match.
			Assert.Equal(Game.Get<ItemTeamInfoPvP>(pvp, "teamOpponent").TeamInfo.TeamMembers[0].ID, match.OpponentTalvaniaId);
			Assert.Equal(LevelLoader.Instance.loadingScreenScene, scenes.Last());
		}

		[Fact]
		public void PvPAfterAResumeOneSkipChargesOnce()
		{
			Boot();
			PvPContent pvp = OpenPvP();
			ItemTeamInfoPvP opponent = Game.Get<ItemTeamInfoPvP>(pvp, "teamOpponent");
			string first = opponent.TeamInfo.TeamMembers[0].ID;
			// The current service object is kept so the wait below can spot the new one made after
			// the resume.
			object check = Game.Get<object>(pvp, "getStateUserService");
			FrameLoop.Broadcast("OnApplicationPause", false);
			Assert.True(Game.StepUntil(() => Game.Get<object>(pvp, "getStateUserService") != check && Game.Get<ServiceBase>(pvp, "getStateUserService").Info != null));

			int silver = Me.Silver, shown = GlobalParams.Instance.SilverCoins;
			Game.Press(Game.Get<UISSSButton>(pvp, "findAnotherOpponentButton"));
			Assert.True(Game.StepUntil(() => opponent.HasDataLoadCompleted && opponent.TeamInfo.TeamMembers[0].ID != first));
			Game.StepUntil(() => false, 20); // room for a second charge to land
			// The skip is charged 75 silver once, on both the server and the client.
			Assert.Equal((silver - 75, shown - 75), (Me.Silver, GlobalParams.Instance.SilverCoins));
		}

		[Fact]
		public void SettingsKeepTheVolumesTheGraphicsAndTheLanguageAfterARestart()
		{
			Boot();
			GameOptions options = Menu.settingsContent;
			Tap(Menu.topBar.buttons[5]);
			SoundOptions sound = (SoundOptions)options.listData[0];
			FrameLoop.Step();
			sound.musicSlider.Value = 0.25f;
			sound.soundFxSlider.Value = 0.5f;
			Game.Press(options.nextButton);
			GraphicsOptions graphics = (GraphicsOptions)options.listData[1];
			Game.Press(graphics.lowBtn);
			Game.Press(options.nextButton);
			// Two more pages reach the language page, at index 3.
			Game.Press(options.nextButton);
			// The finally block switches back to English, so later tests see English texts.
			try
			{
				Game.Press(((LanguageSelector)options.listData[3]).spanishBtn);
				Assert.Equal(LanguageCode.ES, Language.CurrentLanguage());

				string save = Application.persistentDataPath;
				Game.StartLevel();
				// Put back after StartLevel, so the restarted menu reads the settings saved there.
				Application.persistentDataPath = save;
				Assert.True(Game.StepUntil(() => Menu != null && Menu.HasInitialized));
				options = Menu.settingsContent;
				Tap(Menu.topBar.buttons[5]);
				FrameLoop.Step();
				sound = (SoundOptions)options.listData[0];
				Assert.Equal((0.25f, 0.5f), (sound.musicSlider.Value, sound.soundFxSlider.Value));
				Game.Press(options.nextButton);
				graphics = (GraphicsOptions)options.listData[1];
				// A stroke width of 20 on low and 0 on high marks low as the chosen setting.
				Assert.Equal((20f, 0f), (graphics.lowStroke.width, graphics.highStroke.width));
				Assert.Equal(("ES", LanguageCode.ES), (LocalStorage.SelectedLanguage, Language.CurrentLanguage()));
			}
			finally
			{
				Language.SwitchLanguage(LanguageCode.EN);
			}
		}

		[Fact]
		public void TheRuleTheCityTutorialRunsOnEnteringTheMenuToItsRecordedEnd()
		{
			List<string> scenes = Boot();
			Assert.True(Game.StepUntil(() => UITutorial.Instance != null && UITutorial.Instance.Current != null && UITutorial.Instance.Current.IsVisible));
			Assert.Equal(("Tutorial", "Tap Rule the City to take on the gangs of the city."), (UITutorial.Instance.Current.title.Text, UITutorial.Instance.Current.text.Text));
			Assert.True(Game.StepUntil(() => UITutorial.Instance.Hightlight.IsVisible));

			Tap(HomeTab(Menu.homeSection.RuleTheCity));
			Assert.True(Game.StepUntil(() => UITutorial.Instance.Current.text.Text == "Tap Play to challenge the first gang."));
			// Completion is stored only when OK is pressed.
			Assert.False(LocalStorage.IsTutorialCompleted(SequencialTutorialIds.RuleTheCity));
			Game.Press(UITutorial.Instance.Current.okButton);
			Assert.True(LocalStorage.IsTutorialCompleted(SequencialTutorialIds.RuleTheCity));
			Assert.Equal(LevelLoader.Instance.loadingScreenScene, scenes.Last());

			// The menu it restarts into runs the next tutorial, not this one again.
			Assert.True(Game.StepUntil(() => UITutorial.Instance != null && UITutorial.Instance.Current != null && UITutorial.Instance.Current.IsVisible));
			// The menu that restarts runs the next tutorial in sequence.
			Assert.Equal("Give your captain a new look in the Looks and Clothes tabs.", UITutorial.Instance.Current.text.Text);
		}
	}
}
