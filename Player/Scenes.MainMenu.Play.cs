using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using MelviNia.GameSimulation;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The main menu's play side, under the manager's root: the play-mode sections and their shared boost
		/// step, the daily reward calendar, the activities, settings and coin shop popups, and the menu
		/// tutorials. The manager's fields point at them.
		/// </summary>
		static void WirePlay(GameObject root)
		{
			MainMenuManager menu = root.GetComponent<MainMenuManager>();
			menu.boostContent = Boosts(root);
			menu.ruleTheCityContent = City(root);
			menu.ruleTheCitySection = PlaySection(root, "RuleTheCity", "HOME_RULE_THE_CITY", menu.ruleTheCityContent, menu.boostContent);
			menu.rivalsSection = PlaySection(root, "Rivals", "HOME_RIVALS", PvP(root), menu.boostContent);
			menu.dailyRewards = DailyRewards(root);
			menu.activityContent = Activities(root);
			menu.settingsContent = Settings(root);
			menu.getMoreCoins = CoinShop(root);
			MenuTutorials(root);
		}

		/// <summary>The component with its empty leaf view fields filled, as Fill does.</summary>
		static T Filled<T>(T component) where T : Component
		{
			Fill(component, component.gameObject);
			return component;
		}

		/// <summary>A component on a new child that stays inactive (hidden) until the code shows it.</summary>
		static T Hidden<T>(GameObject parent, string name) where T : Component
		{
			T c = Child<T>(parent, name);
			c.gameObject.SetActive(false);
			return c;
		}

		/// <summary>An EZ GUI button that calls the method by name when tapped, as the scene sets it.</summary>
		static UIButton Invoker(GameObject parent, string name, MonoBehaviour target, string method)
		{
			return Invoker<UIButton>(parent, name, target, method);
		}

		static T Invoker<T>(GameObject parent, string name, MonoBehaviour target, string method) where T : InvokingControl
		{
			T b = Child<T>(parent, name);
			b.scriptWithMethodToInvoke = target;
			b.methodToInvoke = method;
			return b;
		}

		static SimpleSprite[] Sprites(GameObject parent, string name, int count)
		{
			var sprites = new SimpleSprite[count];
			for (int i = 0; i < count; i++)
			{
				sprites[i] = Child<SimpleSprite>(parent, name + " " + (i + 1));
				sprites[i].gameObject.AddComponent<MeshRenderer>();
			}
			return sprites;
		}

		/// <summary>A play mode's section (header and a one-tab bar, as the home's other sections) with the mode content first.</summary>
		static PlayModeSectionBase PlaySection(GameObject root, string name, string label, UISectionContentBase content, BoostsContent boosts)
		{
			PlayModeSectionBase section = Section<PlayModeSectionBase>(root, name + "Section", 1);
			section.gameObject.SetActive(false);
			section.boostContent = boosts;
			Tab(section, label, content);
			content.transform.parent = section.transform;
			return section;
		}

		/// <summary>The boost step before a match: the boost list, its row prefab and the match's cost and rewards.</summary>
		static BoostsContent Boosts(GameObject root)
		{
			BoostsContent boosts = Filled(Hidden<BoostsContent>(root, "Boosts"));
			UIBoostListItem item = Asset<UIBoostListItem>("BoostItem");
			item.gameObject.AddComponent<UIListItemContainer>();
			item.gameObject.AddComponent<UIPanelManager>();
			item.localizedTitleKeyPrefix = "BOOST_TITLE_";
			item.localizedTooltipKeyPrefix = "BOOST_TOOLTIP_";
			boosts.itemPrefab = Filled(item);
			UIMatchInformation info = Filled(boosts.matchInformation = Child<UIMatchInformation>(boosts.gameObject, "MatchInformation"));
			info.reward = Indicator<UICurrencyIndicator>(info.gameObject, "Reward");
			info.rewardGold = Indicator<UICurrencyIndicator>(info.gameObject, "RewardGold");
			info.difficulty = Indicator<UIDifficultyIndicator>(info.gameObject, "Difficulty");
			info.difficulty.localizedKeys = new[] { "DIFFICULTY_EASY", "DIFFICULTY_MEDIUM", "DIFFICULTY_HARD" };
			info.difficulty.icons = new Texture2D[3];
			return boosts;
		}

		/// <summary>An icon and a text under one node, as UIIconAndText finds them.</summary>
		static T Indicator<T>(GameObject parent, string name) where T : UIIconAndText
		{
			GameObject node = Node(name, parent);
			Child<SpriteText>(node, "Text");
			Child<SimpleSprite>(node, "Icon").gameObject.AddComponent<MeshRenderer>();
			return node.AddComponent<T>();
		}

		/// <summary>Rule the City: the five gangs' map, the story progress labels and the rewards.</summary>
		static RuleTheCityContent City(GameObject root)
		{
			RuleTheCityContent city = Filled(Hidden<RuleTheCityContent>(root, "RuleTheCity"));
			Wire(city, "matchesPlayedLocalizated", "MATCHES_PLAYED");
			city.easyTextLocalizated = "DIFFICULTY_EASY";
			city.mediumTextLocalizated = "DIFFICULTY_MEDIUM";
			city.hardTextLocalizated = "DIFFICULTY_HARD";
			city.warningIcons = new Texture2D[3];
			var gangs = (GangName[])Enum.GetValues(typeof(GangName));
			city.gangsInfo = Array.ConvertAll(gangs, g => new GangInfo { gangName = g, description = "GANG_DESCRIPTION_" + g.ToString().ToUpper() });
			GameObject map = Node("Map", city.gameObject);
			city.unlockTowns = Sprites(map, "UnlockTown", gangs.Length);
			city.activeTowns = Sprites(map, "ActiveTown", gangs.Length);
			city.padlocks = Sprites(map, "Padlock", gangs.Length);
			city.indicators = Sprites(map, "Indicator", gangs.Length);
			city.logos = Sprites(map, "Logo", gangs.Length);
			city.bigLogos = Sprites(map, "BigLogo", gangs.Length);
			return city;
		}

		/// <summary>Head to head: both teams' cards, the buttons and the leaderboard panel with its row prefab.</summary>
		static PvPContent PvP(GameObject root)
		{
			PvPContent pvp = Hidden<PvPContent>(root, "PvP");
			ItemTeamInfoPvP opponent = Filled(Child<ItemTeamInfoPvP>(pvp.gameObject, "Opponent"));
			Wire(opponent, "isOpponent", true);
			Wire(pvp, "teamPlayer", Filled(Child<ItemTeamInfoPvP>(pvp.gameObject, "Team")), "teamOpponent", opponent);
			UIPanel board = Hidden<UIPanel>(pvp.gameObject, "LeaderboardPanel");
			LeaderboardPVP leaderboard = Filled(board.gameObject.AddComponent<LeaderboardPVP>());
			ItemLeaderboardPvP row = Asset<ItemLeaderboardPvP>("ItemLeaderboardPvP");
			row.gameObject.AddComponent<UIListItemContainer>();
			Wire(leaderboard, "item", Filled(row));
			Wire(pvp, "leaderboardPanel", board, "leaderboard", leaderboard);
			return Filled(pvp);
		}

		/// <summary>
		/// The daily reward calendar: a cell a day up to the special seventh, with the keys naming the days
		/// next to today.
		/// </summary>
		static DailyRewardsController DailyRewards(GameObject root)
		{
			DailyRewardsController daily = Filled(Child<DailyRewardsController>(root, "DailyRewards"));
			daily.panel.gameObject.SetActive(false);
			for (int day = 1; day <= 7; day++)
			{
				DailyRewardItem cell = Filled(Child<DailyRewardItem>(daily.panel.gameObject, "Day " + day));
				cell.todayKey = "TODAY";
				cell.yesterdayKey = "YESTERDAY";
				cell.tomorrowKey = "TOMORROW";
				daily.rewardItems.Add(cell);
			}
			return daily;
		}

		/// <summary>The activities popup: the event list and claim button on one layer, the invite code on the other.</summary>
		static ActivityPanel Activities(GameObject root)
		{
			ActivityPanel panel = Hidden<ActivityPanel>(root, "Activities");
			GameObject go = panel.gameObject;
			panel.activityLayer = Node("ActivityLayer", go);
			panel.inviteLayer = Node("InviteLayer", go);
			panel.activityItemList = Child<UIScrollList>(panel.activityLayer, "ActivityList");
			panel.activityItemDescRoot = Child<UIScrollList>(panel.activityLayer, "DescriptionList");
			panel.desInfo = Filled(Child<ActivityDescInfo>(panel.activityLayer, "Description"));
			panel.desInfo.gameObject.AddComponent<UIListItemContainer>();
			panel.activityGetBtn = Invoker(panel.activityLayer, "Get", panel, "OnActivityGetClick");
			panel.inviteCodeLabel = Child<UITextField>(panel.inviteLayer, "InviteCode");
			Invoker(panel.inviteLayer, "Send", panel, "OnInviteCodeOverClick");
			panel.activityBtn = Invoker<UIRadioBtn>(go, "ActivityTab", panel, "OnActivityClick");
			panel.inviteBtn = Invoker<UIRadioBtn>(go, "InviteTab", panel, "OnInviteClick");
			Invoker(go, "Close", panel, "OnCloseClick");
			GameObject row = Blank("ActivityItem", typeof(UIListItemContainer));
			Invoker<UIRadioBtn>(row, "Select", Filled(row.AddComponent<ActivityItem>()), "OnActivityItemClick");
			panel.activityItemPrefab = row;
			return panel;
		}

		/// <summary>The settings popup: its own panel, paged by the panel manager through sound, graphics, social and language.</summary>
		static GameOptions Settings(GameObject root)
		{
			GameOptions options = Hidden<GameOptions>(root, "Settings");
			GameObject go = options.gameObject;
			options.panel = go.AddComponent<UIPanel>();
			go.AddComponent<UIPanelManager>();
			var pages = new GameOptionsBase[] { Page<SoundOptions>(go, 0), Page<GraphicsOptions>(go, 1), Page<SocialConnectionOptions>(go, 2), Page<LanguageSelector>(go, 3) };
			((GraphicsOptions)pages[1]).borderSize = new Vector2(20, 10);
			SocialConnectionOptions social = (SocialConnectionOptions)pages[2];
			social.logInToFbLabelKey = "SETTINGS_FACEBOOK_LOGIN";
			social.logoutFromFbLabelKey = "SETTINGS_FACEBOOK_LOGOUT";
			options.listData = new List<GameOptionsBase>(pages);
			return Filled(options);
		}

		static T Page<T>(GameObject options, int index) where T : GameOptionsBase
		{
			UIPanel page = Hidden<UIPanel>(options, typeof(T).Name);
			page.index = index;
			T content = Filled(page.gameObject.AddComponent<T>());
			content.label = "SETTINGS_" + typeof(T).Name.ToUpper();
			return content;
		}

		/// <summary>The coin shop popup with its pack row prefab; the top bar's gold and silver buttons open it.</summary>
		static GetMoreCoins CoinShop(GameObject root)
		{
			GetMoreCoins shop = Child<GetMoreCoins>(root, "GetMoreCoins");
			shop.panel = Hidden<UIPanel>(shop.gameObject, "Panel");
			ItemGetMoreCoins row = Asset<ItemGetMoreCoins>("ItemGetMoreCoins");
			row.gameObject.AddComponent<UIListItemContainer>();
			shop.itemGetMoreCoins = Filled(row);
			Fill(shop, shop.panel.gameObject);
			return shop;
		}

		/// <summary>
		/// The menu tutorials, in the order they run: each a prefab holding its steps, showing its messages
		/// through the UITutorial prefab's boxes.
		/// </summary>
		static void MenuTutorials(GameObject root)
		{
			GameObject ui = Blank("UITutorial");
			var messages = new UITutorialSimpleMessage[2];
			foreach (TutorialMessageType type in new[] { TutorialMessageType.Simple, TutorialMessageType.Highlight })
			{
				messages[(int)type] = Filled(Child<UITutorialSimpleMessage>(ui, type.ToString()));
				messages[(int)type].type = type;
			}
			ui.AddComponent<UITutorial>().messages = messages;
			SequencialTutorialStepContainer city = Tutorial(ui, SequencialTutorialIds.RuleTheCity), gear = Tutorial(ui, SequencialTutorialIds.Gear);
			Step<RuleTheCityStep>(city, "Tap Rule the City to take on the gangs of the city.");
			Step<RuleTheCitySecondStep>(city, "Tap Play to challenge the first gang.");
			Step<ShowPlayerTutorialStep>(gear, "Give your captain a new look in the Looks and Clothes tabs.");
			Child<TutorialMenuManager>(root, "TutorialMenuManager").tutorials = new List<SequencialTutorialStepContainer> { city, gear };
		}

		static SequencialTutorialStepContainer Tutorial(GameObject ui, SequencialTutorialIds id)
		{
			SequencialTutorialStepContainer tutorial = Asset<SequencialTutorialStepContainer>("Tutorial" + id);
			tutorial.id = id;
			tutorial.uiTutorialPrefab = ui;
			return tutorial;
		}

		static void Step<T>(SequencialTutorialStepContainer tutorial, string message) where T : TutorialStep
		{
			T step = Child<T>(tutorial.gameObject, typeof(T).Name);
			step.messageText = message;
			typeof(TutorialStep).GetField("messageTitleKey", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(step, "TUTORIAL");
			tutorial.steps.Add(step);
		}

		/// <summary>The reward popup prefab that the end of a match shows for a level up or a Rule the City reward.</summary>
		static RewardsPopup RewardsPopupPrefab()
		{
			RewardsPopup popup = Filled(Asset<RewardsPopup>("RewardsPopup"));
			popup.shine1.gameObject.AddComponent<RotateShine>();
			popup.shine2.gameObject.AddComponent<RotateShine>();
			popup.getStatusLevelUp = "REWARDS_LEVEL_UP";
			popup.getGoldcoinsAgainsAmount = "REWARDS_RULE_THE_CITY";
			popup.getGoldCoinsAmount = "REWARDS_GOLD_AMOUNT";
			popup.getGoldSilverAmount = "REWARDS_SILVER_AMOUNT";
			return popup;
		}

		/// <summary>
		/// The Resources prefabs of the play side, built with the boot: the Facebook "Duality" popup and
		/// each gang's "Gang/Team N" opponents, whose skills and members ship in data/OpponentTeams.json.
		/// </summary>
		static void PlayResources()
		{
			Filled(((GameObject)Resources.Load("Duality")).AddComponent<DualityDetection>());
			var data = new OpponentTeams();
			JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "OpponentTeams.json")), data);
			foreach (OpponentTeams.Team team in data.teams)
			{
				var prefab = (GameObject)Resources.Load(team.path);
				OpponentTeam opponents = prefab.AddComponent<OpponentTeam>();
				opponents.stats = team.stats;
				opponents.teamMembers = team.members.ConvertAll(m =>
				{
					OpponentDataInformation member = Node(m.Name, prefab).AddComponent<OpponentDataInformation>();
					member.playerData = m;
					return member;
				});
			}
		}

		[Serializable]
		class OpponentTeams
		{
			[Serializable]
			public class Team
			{
				public string path;
				public TeamSkills stats;
				public List<OpponentInformation> members;
			}

			public List<Team> teams;
		}
	}
}
