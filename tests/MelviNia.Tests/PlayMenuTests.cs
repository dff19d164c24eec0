extern alias server;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace MelviNia.Tests
{
	/// <summary>
	/// The main menu's play jobs (daily reward, activities, Rule the City, PvP, boosts and
	/// leaderboard, settings, a tutorial), each driven through its own class on a booted main menu.
	/// </summary>
	public class PlayMenuTests
	{
		static server::GameServer.User Me => Game.Server.Users[GlobalParams.Instance.UserID];

		/// <summary>Boots to a loaded main menu, then records the scenes asked for.</summary>
		static List<string> Menu()
		{
			Game.StartMainMenu();
			var scenes = new List<string>();
			FrameLoop.SceneLoadRequested += scenes.Add;
			return scenes;
		}

		[Fact]
		public void DailyRewardShowsThePendingDayThenOnResumeTheDayTheServerGrants()
		{
			Menu();
			DailyRewardsController daily = Ui.Off<DailyRewardsController>();
			daily.panel = Ui.Add<UIPanel>();
			daily.continueBtn = Ui.Add<UISSSButton>();
			daily.rewardItems = Enumerable.Range(0, 5).Select(_ => Ui.DailyCell()).ToList();
			daily.gameObject.SetActive(true);
			MainMenuManager.Instance.dailyRewards = daily;

			FrameLoop.Broadcast("OnApplicationPause", false);
			Assert.True(Game.StepUntil(() => daily.IsVisible));
			Assert.Equal("TODAY", daily.rewardItems[0].day.Text);
			Assert.Equal("50", daily.rewardItems[0].amount.Text);
			Game.Press(daily.continueBtn);
			Assert.True(Game.StepUntil(() => !daily.IsVisible));
			Assert.False(GlobalParams.Instance.HasPendingDailyRewards);

			// The server grants day 3 on the next sync; the calendar is filled again in place.
			Me.DailyDay = 2;
			Me.NextDaily = System.DateTime.MinValue;
			int silver = Me.Silver;
			GlobalParams.Instance.NextRealTimeDailyReward = 0;
			FrameLoop.Broadcast("OnApplicationPause", false);
			Assert.True(Game.StepUntil(() => daily.IsVisible));
			Assert.Equal(silver + 150, Me.Silver);
			Assert.Equal(3, GlobalParams.Instance.DailyRewardData.currentDay);
			DailyRewardItem yesterday = daily.rewardItems[1], today = daily.rewardItems[2];
			Assert.Equal(("YESTERDAY", 95f, 0f), (yesterday.day.Text, yesterday.checkIMG.width, yesterday.iconIMG.width));
			Assert.Equal(("TODAY", 0f, 120f), (today.day.Text, today.checkIMG.width, today.iconIMG.width));
		}

		[Fact]
		public void ActivitiesListClaimsAnEventRewardAndRedeemsAnInviteCode()
		{
			Menu();
			ActivityPanel panel = Ui.Activities();
			panel.Load();
			Assert.True(Game.StepUntil(() => panel.activityItems.Count == 2));
			Assert.Equal("Welcome", panel.activityItems[0].titleLabel.Text);
			Assert.True(panel.activityGetBtn.gameObject.activeSelf);

			int silver = Me.Silver;
			Game.Press(Ui.Invoker(panel, "OnActivityGetClick"));
			Assert.True(Game.StepUntil(() => GlobalParams.Instance.SilverCoins == silver + 200));
			Assert.Contains(1, Me.Claimed);
			Assert.Equal("ACTIVITY_GOT_SUCCESS", AlertMessage.Instance.Descriptor.label);
			Assert.False(panel.activityGetBtn.gameObject.activeSelf);

			panel.inviteCodeLabel.EnterText("rival-1", true);
			Game.Press(Ui.Invoker(panel, "OnInviteCodeOverClick"));
			Assert.True(Game.StepUntil(() => GlobalParams.Instance.SilverCoins == silver + 300));
			Assert.Equal("Invite code accepted! You got: Silver:100", AlertMessage.Instance.Descriptor.label);
			Assert.Equal("", panel.inviteCodeLabel.Text);

			// A code used a second time is refused by the server: an error alert, no coins.
			panel.inviteCodeLabel.EnterText("rival-2", true);
			Game.Press(Ui.Invoker(panel, "OnInviteCodeOverClick"));
			Assert.True(Game.StepUntil(() => AlertMessage.Instance.Descriptor.label == "TEXT_INPUT_INVITE_CODE_ERROR"));
			Assert.Equal(silver + 300, Me.Silver);
		}

		[Fact]
		public void RuleTheCityShowsTheStoryProgressAndStartsTheNextStoryMatch()
		{
			List<string> scenes = Menu();
			Me.Gang = 2;
			Me.StoryMatch = 2;
			RuleTheCityContent city = Ui.City();
			BoostsContent boosts = Ui.Boosts();
			Ui.Section(city, boosts).Open();
			Assert.True(Game.StepUntil(() => city.IsVisible));
			Assert.Equal("MATCHES_PLAYED 2/6", Game.Get<TalvaniaSpriteText>(city, "matchesPlayedLabel").Text);
			Assert.False(city.activeTowns[1].IsHidden());
			Assert.Equal(new[] { true, true, false, false, false }, city.padlocks.Select(p => p.IsHidden()));
			Assert.Equal("100", city.silverRewardsText.Text);

			Game.Press(city.playButton);
			Assert.True(boosts.IsVisible && !city.IsVisible);
			Assert.Equal(6, Ui.Items(boosts).Count);
			Game.Press(boosts.playButton);
			MatchInitializationInfo match = LevelLoader.Instance.MatchInitInfo;
			Assert.Equal((MelviNia.GameSimulation.MatchTypesEnum.RuleTheCity, GangName.Fatales, 3), (match.Type, match.Gang, match.GangMatch));
			Assert.Equal(LevelLoader.Instance.loadingScreenScene, scenes.Last());
		}

		[Fact]
		public void RuleTheCityOverOnceTheLastGangIsBeaten()
		{
			Menu();
			Me.Gang = 5;
			Me.StoryMatch = 5;
			Me.StoryFinished = true;
			RuleTheCityContent city = Ui.City();
			PlayModeSectionBase section = Ui.Section(city, Ui.Boosts());
			bool failed = false;
			city.OnRuleTheCityValidationFailed += () => failed = true;
			section.Open();
			Assert.True(Game.StepUntil(() => failed));
			Assert.False(city.IsVisible);
		}

		[Fact]
		public void PvPShowsAnOpponentAndAfterAResumeOneSkipChargesOnce()
		{
			Menu();
			PvPContent pvp = Ui.PvP();
			Ui.Section(pvp, Ui.Boosts()).Open();
			ItemTeamInfoPvP opponent = Game.Get<ItemTeamInfoPvP>(pvp, "teamOpponent");
			Assert.True(Game.StepUntil(() => pvp.IsVisible && Game.Get<bool>(pvp, "hasBeenLoaded")));
			string first = opponent.TeamInfo.TeamMembers[0].ID;
			Assert.NotEqual(GlobalParams.Instance.UserID, first);

			// A resume checks the user state again and wires the buttons again.
			object check = Game.Get<object>(pvp, "getStateUserService");
			FrameLoop.Broadcast("OnApplicationPause", false);
			Assert.True(Game.StepUntil(() => Game.Get<object>(pvp, "getStateUserService") != check && Game.Get<ServiceBase>(pvp, "getStateUserService").Info != null));

			int silver = Me.Silver, shown = GlobalParams.Instance.SilverCoins;
			Game.Press(Game.Get<UISSSButton>(pvp, "findAnotherOpponentButton"));
			Assert.True(Game.StepUntil(() => opponent.HasDataLoadCompleted && opponent.TeamInfo.TeamMembers[0].ID != first));
			Game.StepUntil(() => false, 20); // room for a second charge to land
			Assert.Equal(silver - 75, Me.Silver);
			Assert.Equal(shown - 75, GlobalParams.Instance.SilverCoins);
		}

		[Fact]
		public void PvPLeaderboardListsTheRanksAndTheBoostStepPassesThePaidBoostsToTheMatch()
		{
			List<string> scenes = Menu();
			PvPContent pvp = Ui.PvP();
			BoostsContent boosts = Ui.Boosts();
			Ui.Section(pvp, boosts).Open();
			Assert.True(Game.StepUntil(() => pvp.IsVisible && Game.Get<bool>(pvp, "hasBeenLoaded")));

			Game.Press(Game.Get<UISSSButton>(pvp, "leaderboardButton"));
			UIScrollList rows = Game.Get<UIScrollList>(Game.Get<LeaderboardPVP>(pvp, "leaderboard"), "list");
			Assert.True(Game.StepUntil(() => rows.Count > 0));
			ItemLeaderboardPvP top = ((Component)rows.GetItem(0)).GetComponent<ItemLeaderboardPvP>();
			Assert.Equal("1.", Game.Get<SpriteText>(top, "positionLabel").Text);
			Assert.Equal(Vector3.one, Game.Get<SimpleSprite>(top, "goldBadge").transform.localScale);

			GlobalParams.Instance.SilverCoins = 130;
			Game.Press(Game.Get<UISSSButton>(pvp, "playMatchButton"));
			Assert.True(boosts.IsVisible);
			List<UIBoostListItem> items = Ui.Items(boosts);
			UIBoostListItem removeOpponent = items.Single(i => i.info.name == MelviNia.Data.BoostType.RemoveOpponent);
			Game.Press(removeOpponent.button);
			Assert.True(items.All(i => i.IsEnabled == (i == removeOpponent)));
			Game.Press(removeOpponent.button);
			foreach (UIBoostListItem speed in items.Where(i => i.info.name == MelviNia.Data.BoostType.DoubleSpeed || i.info.name == MelviNia.Data.BoostType.DoubleShooting))
			{
				Game.Press(speed.button);
			}
			Game.Press(boosts.playButton);
			MatchInitializationInfo match = LevelLoader.Instance.MatchInitInfo;
			Assert.Equal(MelviNia.GameSimulation.MatchTypesEnum.PlayerVsPlayer, match.Type);
			Assert.Equal(new[] { MelviNia.Data.BoostType.DoubleShooting, MelviNia.Data.BoostType.DoubleSpeed }, match.Boosts.OrderBy(b => b.ToString()));
			Assert.Equal(Game.Get<ItemTeamInfoPvP>(pvp, "teamOpponent").TeamInfo.TeamMembers[0].ID, match.OpponentTalvaniaId);
			Assert.Equal(LevelLoader.Instance.loadingScreenScene, scenes.Last());
		}

		[Fact]
		public void SettingsSetTheVolumesTheGraphicsQualityAndTheLanguage()
		{
			List<string> scenes = Menu();
			GameOptions options = Ui.Settings();
			options.Load();
			SoundOptions sound = (SoundOptions)options.listData[0];
			FrameLoop.Step();
			Assert.Equal(GlobalParams.Instance.MusicVol, sound.musicSlider.Value);
			sound.musicSlider.Value = 0.25f;
			sound.soundFxSlider.Value = 0.5f;
			Assert.Equal((0.25f, 0.5f), (LocalStorage.MusicVolumen, GlobalParams.Instance.SoundFXVol));

			Game.Press(options.nextButton);
			GraphicsOptions graphics = (GraphicsOptions)options.listData[1];
			Game.Press(graphics.lowBtn);
			Assert.Equal(0, LocalStorage.GfxQualityLevel);
			Assert.Equal((20f, 0f), (graphics.lowStroke.width, graphics.highStroke.width));
			Game.Press(graphics.highBtn);
			Assert.Equal(1, LocalStorage.GfxQualityLevel);

			Game.Press(options.nextButton);
			try
			{
				Game.Press(((LanguageSelector)options.listData[2]).spanishBtn);
				Assert.Equal(LanguageCode.ES, Language.CurrentLanguage());
				Assert.Equal("ES", LocalStorage.SelectedLanguage);
				Assert.Equal(LevelLoader.Instance.loadingScreenScene, scenes.Last());
			}
			finally
			{
				Language.SwitchLanguage(LanguageCode.EN);
			}
		}

		[Fact]
		public void TutorialSequenceRunsItsStepsAndRecordsItsCompletion()
		{
			List<string> scenes = Menu();
			SequencialTutorialStepContainer tutorial = Ui.Off<SequencialTutorialStepContainer>();
			tutorial.id = SequencialTutorialIds.Gear;
			tutorial.startTutorialOnAwake = true;
			tutorial.uiTutorialPrefab = Ui.TutorialPrefab();
			TutorialStep message = Ui.Add<TutorialStep>(tutorial.gameObject), timed = Ui.Add<TutorialStep>(tutorial.gameObject);
			message.messageText = "Pick your gear";
			timed.duration = 0.5f;
			tutorial.steps = new List<TutorialStep> { message, timed };
			tutorial.gameObject.SetActive(true);

			Assert.True(Game.StepUntil(() => UITutorial.Instance != null && UITutorial.Instance.Current != null && UITutorial.Instance.Current.IsVisible));
			Assert.Equal("Pick your gear", UITutorial.Instance.Current.text.Text);
			Game.Press(UITutorial.Instance.Current.okButton);
			Assert.True(timed.enabled && !UITutorial.Instance.Current.IsVisible);
			Assert.False(LocalStorage.IsTutorialCompleted(SequencialTutorialIds.Gear));

			Assert.True(Game.StepUntil(() => LocalStorage.IsTutorialCompleted(SequencialTutorialIds.Gear), 60));
			Assert.Equal(1, PlayerPrefs.GetInt("TutorialCompleted_Gear"));
			Assert.Contains(LevelLoader.Instance.loadingScreenScene, scenes);
			Assert.True(Game.StepUntil(() => Me.Tutorial));
		}

		/// <summary>The inspector wiring of each job, as small as the code lets it be.</summary>
		static class Ui
		{
			public static GameObject Go(string name, GameObject parent = null)
			{
				var g = new GameObject(name);
				if (parent != null)
				{
					g.transform.parent = parent.transform;
				}
				return g;
			}

			public static T Add<T>(GameObject parent = null) where T : Component
			{
				return Go(typeof(T).Name, parent).AddComponent<T>();
			}

			/// <summary>A component on an inactive object, to wire before it wakes (SetActive(true)).</summary>
			public static T Off<T>(GameObject parent = null) where T : Component
			{
				GameObject g = Go(typeof(T).Name, parent);
				g.SetActive(false);
				return g.AddComponent<T>();
			}

			public static SimpleSprite Sprite(GameObject parent = null)
			{
				GameObject g = Go("Sprite", parent);
				g.AddComponent<MeshRenderer>();
				return g.AddComponent<SimpleSprite>();
			}

			public static SimpleSprite[] Sprites(int n)
			{
				return Enumerable.Range(0, n).Select(_ => Sprite()).ToArray();
			}

			/// <summary>An EZ GUI button whose press calls the method by name, as the scene sets it.</summary>
			public static UIButton Invoker(MonoBehaviour target, string method)
			{
				UIButton b = Add<UIButton>();
				b.scriptWithMethodToInvoke = target;
				b.methodToInvoke = method;
				return b;
			}

			public static List<UIBoostListItem> Items(BoostsContent boosts)
			{
				return Game.Get<List<UIBoostListItem>>(boosts, "items");
			}

			public static DailyRewardItem DailyCell()
			{
				DailyRewardItem cell = Add<DailyRewardItem>();
				cell.todayKey = "TODAY";
				cell.yesterdayKey = "YESTERDAY";
				cell.tomorrowKey = "TOMORROW";
				cell.day = Add<TalvaniaSpriteText>();
				cell.amount = Add<SpriteText>();
				cell.checkIMG = Sprite();
				cell.iconIMG = Sprite();
				cell.bgActive = Sprite();
				cell.bgNormal = Sprite();
				return cell;
			}

			public static ActivityPanel Activities()
			{
				ActivityPanel panel = Off<ActivityPanel>();
				panel.activityBtn = Add<UIRadioBtn>();
				panel.activityGetBtn = Add<UIButton>();
				panel.desInfo = Add<ActivityDescInfo>();
				panel.desInfo.gameObject.AddComponent<UIListItemContainer>();
				panel.desInfo.timeLabel = Add<TalvaniaSpriteText>();
				panel.desInfo.describeLabel = Add<TalvaniaSpriteText>();
				panel.activityItemList = Add<UIScrollList>();
				panel.activityItemDescRoot = Add<UIScrollList>();
				panel.activityLayer = Go("ActivityLayer");
				panel.inviteLayer = Go("InviteLayer");
				panel.inviteCodeLabel = Add<UITextField>();
				GameObject row = FrameLoop.CreateAsset("ActivityItem");
				row.AddComponent<UIListItemContainer>();
				Add<UIRadioBtn>(row);
				row.AddComponent<ActivityItem>().titleLabel = Add<TalvaniaSpriteText>(row);
				panel.activityItemPrefab = row;
				panel.gameObject.SetActive(true);
				return panel;
			}

			/// <summary>A play-mode section whose first tab is the content, with a one-button tab bar.</summary>
			public static PlayModeSectionBase Section(UISectionContentBase content, BoostsContent boosts)
			{
				GameObject bar = FrameLoop.CreateAsset("NavigationBar");
				GameObject tab = Go("Tab", bar);
				bar.AddComponent<UINavigationBar>().buttons = new SpriteRoot[] { tab.AddComponent<UISSSButton>() };
				PlayModeSectionBase section = Off<PlayModeSectionBase>();
				section.navigationBarPrefab = bar;
				section.boostContent = boosts;
				section.tabsInformation = new List<SectionTabInformation> { new SectionTabInformation { contentObject = content.gameObject, buttonInformation = new NavigationButtonInformation() } };
				section.gameObject.SetActive(true);
				return section;
			}

			public static BoostsContent Boosts()
			{
				BoostsContent boosts = Off<BoostsContent>();
				boosts.list = Add<UIScrollList>();
				boosts.playButton = Add<UISSSButton>();
				GameObject prefab = FrameLoop.CreateAsset("BoostItem");
				UIBoostListItem item = prefab.AddComponent<UIBoostListItem>();
				item.button = Add<UIButton>(prefab);
				item.infoButton = Add<UIButtonMash>(prefab);
				item.unlockDescription = Add<SpriteText>(prefab);
				boosts.itemPrefab = item;
				UIMatchInformation info = boosts.matchInformation = Add<UIMatchInformation>();
				info.costLabel = Add<SpriteText>();
				Game.Set(info, "xpToGainToWinMatch", Add<SpriteText>());
				info.reward = Indicator<UICurrencyIndicator>();
				info.rewardGold = Indicator<UICurrencyIndicator>();
				info.difficulty = Indicator<UIDifficultyIndicator>();
				info.difficulty.localizedKeys = new[] { "EASY", "MEDIUM", "HARD" };
				info.difficulty.icons = new Texture2D[3];
				return boosts;
			}

			static T Indicator<T>() where T : UIIconAndText
			{
				GameObject g = Go(typeof(T).Name);
				g.SetActive(false);
				g.AddComponent<SpriteText>();
				Sprite(g);
				T t = g.AddComponent<T>();
				g.SetActive(true);
				return t;
			}

			public static RuleTheCityContent City()
			{
				RuleTheCityContent city = Off<RuleTheCityContent>();
				foreach (GangName gang in new[] { GangName.Piranhas, GangName.Fatales, GangName.Brainiacs, GangName.Cons, GangName.Pros })
				{
					GameObject team = (GameObject)Resources.Load(gang + "/Team " + Mathf.Clamp(Me.StoryMatch + 1, 1, 6));
					if (team.GetComponent<OpponentTeam>() == null)
					{
						team.AddComponent<OpponentTeam>();
					}
				}
				city.gangsInfo = System.Enum.GetValues(typeof(GangName)).Cast<GangName>().Select(g => new GangInfo { gangName = g, description = g + "_DESCRIPTION" }).ToArray();
				Game.Set(city, "matchesPlayedLocalizated", "MATCHES_PLAYED");
				Game.Set(city, "matchesPlayedLabel", Add<TalvaniaSpriteText>());
				city.xpReceived = Add<SpriteText>();
				city.warningIcon = Sprite();
				city.warningIcons = new Texture2D[3];
				city.description = Add<TalvaniaSpriteText>();
				city.energyCost = Add<SpriteText>();
				city.difficultyText = Add<TalvaniaSpriteText>();
				city.silverRewardsPanel = Add<UIPanel>();
				city.silverRewardsText = Add<SpriteText>();
				city.goldRewardsPanel = Add<UIPanel>();
				city.goldRewardsText = Add<SpriteText>();
				city.playButton = Add<UISSSButton>();
				city.skillsBtn = Add<UIButtonMash>();
				city.unlockTowns = Sprites(5);
				city.activeTowns = Sprites(5);
				city.padlocks = Sprites(5);
				city.indicators = Sprites(5);
				city.logos = Sprites(5);
				city.bigLogos = Sprites(5);
				return city;
			}

			static ItemTeamInfoPvP Team(bool opponent)
			{
				ItemTeamInfoPvP team = Add<ItemTeamInfoPvP>();
				Game.Set(team, "isOpponent", opponent);
				Game.Set(team, "badge", Sprite());
				Game.Set(team, "teamName", Add<SysFontText>());
				Game.Set(team, "pvpPoints", Add<SpriteText>());
				foreach (string bar in new[] { "speed", "defense", "dribbling", "shooting", "passing" })
				{
					Game.Set(team, bar, Add<UIProgressBar>());
				}
				return team;
			}

			public static PvPContent PvP()
			{
				PvPContent pvp = Off<PvPContent>();
				Game.Set(pvp, "teamPlayer", Team(false));
				Game.Set(pvp, "teamOpponent", Team(true));
				foreach (string button in new[] { "findAnotherOpponentButton", "playMatchButton", "leaderboardButton" })
				{
					Game.Set(pvp, button, Add<UISSSButton>());
				}
				Game.Set(pvp, "mainPanel", Add<UIPanel>());
				UIPanel board = Add<UIPanel>();
				board.gameObject.SetActive(false);
				Game.Set(pvp, "leaderboardPanel", board);
				LeaderboardPVP leaderboard = Add<LeaderboardPVP>(board.gameObject);
				Game.Set(leaderboard, "list", Add<UIScrollList>());
				Game.Set(leaderboard, "closeLeaderboardButton", Add<UISSSButton>());
				GameObject row = FrameLoop.CreateAsset("LeaderboardRow");
				row.AddComponent<UIListItemContainer>();
				ItemLeaderboardPvP item = row.AddComponent<ItemLeaderboardPvP>();
				foreach (string sprite in new[] { "bronzeBadge", "silverBadge", "goldBadge", "badge" })
				{
					Game.Set(item, sprite, Sprite(row));
				}
				Game.Set(item, "positionLabel", Add<SpriteText>(row));
				Game.Set(item, "pointsLabel", Add<SpriteText>(row));
				Game.Set(item, "teamNameLabel", Add<SysFontText>(row));
				Game.Set(item, "itemUser", Go("User", row).transform);
				Game.Set(item, "item", Go("Other", row).transform);
				Game.Set(leaderboard, "item", item);
				Game.Set(pvp, "leaderboard", leaderboard);
				return pvp;
			}

			public static GameOptions Settings()
			{
				GameObject root = Go("Settings");
				GameOptions options = Off<GameOptions>(root);
				options.panel = root.AddComponent<UIPanel>();
				options.closeButton = Add<UISSSButton>();
				options.nextButton = Add<UISSSButton>();
				options.backButton = Add<UISSSButton>();
				options.label = Add<TalvaniaSpriteText>();
				options.labelColor = Sprite();
				options.gameObject.AddComponent<UIPanelManager>();
				SoundOptions sound = Page<SoundOptions>(options, 0);
				sound.musicSlider = Add<UISlider>();
				sound.soundFxSlider = Add<UISlider>();
				GraphicsOptions graphics = Page<GraphicsOptions>(options, 1);
				graphics.lowBtn = Add<UISSSButton>();
				graphics.highBtn = Add<UISSSButton>();
				graphics.lowStroke = Sprite();
				graphics.lowGradient = Sprite();
				graphics.highStroke = Sprite();
				graphics.highGradient = Sprite();
				graphics.borderSize = new Vector2(20, 10);
				LanguageSelector language = Page<LanguageSelector>(options, 2);
				language.englishBtn = Add<UISSSButton>();
				language.spanishBtn = Add<UISSSButton>();
				language.portugueseBtn = Add<UISSSButton>();
				language.arrowSprite = Sprite();
				options.listData = new List<GameOptionsBase> { sound, graphics, language };
				options.gameObject.SetActive(true);
				return options;
			}

			static T Page<T>(GameOptions options, int index) where T : GameOptionsBase
			{
				UIPanel page = Add<UIPanel>(options.gameObject);
				page.index = index;
				page.gameObject.SetActive(false);
				return page.gameObject.AddComponent<T>();
			}

			public static GameObject TutorialPrefab()
			{
				GameObject prefab = FrameLoop.CreateAsset("UITutorial");
				prefab.AddComponent<UITutorial>().messages = new[] { Message(prefab, TutorialMessageType.Simple), Message(prefab, TutorialMessageType.Highlight) };
				return prefab;
			}

			static UITutorialSimpleMessage Message(GameObject prefab, TutorialMessageType type)
			{
				UITutorialSimpleMessage message = Add<UITutorialSimpleMessage>(prefab);
				message.type = type;
				message.title = Add<SpriteText>(message.gameObject);
				message.text = Add<SpriteText>(message.gameObject);
				message.okButton = Add<UISSSButton>(message.gameObject);
				message.frame = Sprite(message.gameObject);
				return message;
			}
		}
	}
}
