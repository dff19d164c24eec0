extern alias server;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using ServerBot = server::GameServer.Bot;
using ServerUser = server::GameServer.User;

namespace MelviNia.Tests
{
	/// <summary>
	/// The team and captain tabs of the main menu, each driven through its own class after booting
	/// to the main menu, with the inspector wiring each job needs built on plain objects.
	/// </summary>
	public class TeamMenuTests
	{
		/// <summary>
		/// A component on a new object (a prefab outside the scene when asked) whose named inspector
		/// fields get new child objects of their type; it wakes once wired.
		/// </summary>
		static T Build<T>(bool prefab, Action<T> wire, params string[] fields) where T : Component
		{
			GameObject go = prefab ? FrameLoop.CreateAsset(typeof(T).Name) : new GameObject(typeof(T).Name);
			go.SetActive(false);
			T c = go.AddComponent<T>();
			foreach (string f in fields)
			{
				Game.Set(c, f, Child(Game.Field(typeof(T), f).FieldType, f, go.transform));
			}
			if (wire != null)
			{
				wire(c);
			}
			go.SetActive(true);
			return c;
		}

		static T Make<T>(params string[] fields) where T : Component
		{
			return Build<T>(false, null, fields);
		}

		static Component Child(Type type, string name, Transform parent)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent;
			return type == typeof(Transform) ? go.transform : go.AddComponent(type);
		}

		static List<T> MakeList<T>(int count, params string[] fields) where T : Component
		{
			return Enumerable.Range(0, count).Select(i => Make<T>(fields)).ToList();
		}

		/// <summary>Boots to the main menu for a user the seed prepares on the server, with the avatar rigs wired.</summary>
		static ServerUser MainMenu(Action<ServerUser> seed)
		{
			return Game.StartMainMenu(me =>
			{
				foreach (string rig in new[] { "Avatars/Male", "Avatars/Female" })
				{
					GameObject prefab = (GameObject)Resources.Load(rig);
					if (prefab.GetComponent<Animation>() == null)
					{
						prefab.AddComponent<Animation>();
						Transform bone = prefab.transform;
						foreach (string name in "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 Head".Split('/'))
						{
							bone = Child(typeof(Transform), name, bone).transform;
						}
					}
				}
				seed(me);
			});
		}

		static void Hire(ServerUser me, int id, bool active)
		{
			me.Bots[id] = new ServerBot { Id = id, Name = "Bot" + id, Active = active };
		}

		/// <summary>The bot catalogue of the scene: the server's eight bots and two more for spare offers.</summary>
		static void Catalogue()
		{
			for (int i = 1; i <= 10; i++)
			{
				CreatorBot.Instance.Bots.Add(new BotBasicInfo { ID = i, name = "Bot" + i, basicInfo = new GameObject("Bot" + i).AddComponent<OpponentDataInformation>(), stats = new List<StatConfig>() });
			}
		}

		static readonly string[] BotPanelFields = { "closeButton", "playerName", "playerType", "playerSpecialty", "levelPlayer", "speedBar", "defenseBar", "dribbleBar", "shootBar", "passingBar" };

		/// <summary>The Team tab's roster, train and recruit panels.</summary>
		static TeamRoaster TeamTab()
		{
			Catalogue();
			HeaderTeamRoaster header = Make<HeaderTeamRoaster>("description");
			Game.Get<List<ThumbnailRoaster>>(header, "thumbnails").AddRange(MakeList<ThumbnailRoaster>(2, "thumbnail", "button"));
			UITeammate mates = Make<UITeammate>("list", "recruitButton");
			Game.Set(mates, "header", header);
			Game.Set(mates, "itemPrefab", Build<ItemTeamRoaster>(true, null, "button", "selectButton", "trainButton", "dismissButton", "thumbnail", "botName", "botSpecialty", "labelLevel", "checkIcon"));
			TrainPanel train = Make<TrainPanel>(BotPanelFields.Concat(new[] { "speedBarAgree", "defenseBarAgree", "dribbleBarAgree", "shootBarAgree", "passingBarAgree",
				"labelSpeed", "labelDefense", "labelDribble", "labelShoot", "labelPassing", "costTraining", "upgradeButton", "trainPosition" }).ToArray());
			RecruitPanel recruit = Build<RecruitPanel>(false, r => Game.Get<List<ThumnailInformationBot>>(r, "thumbnails").AddRange(MakeList<ThumnailInformationBot>(6, "selectedBackground", "background", "thumbnail", "selectItem")),
				BotPanelFields.Concat(new[] { "recruitCost", "refreshListButton", "recruitButton", "objectPosition" }).ToArray());
			TeamRoaster tab = Make<TeamRoaster>("mainPanel", "trainPanel", "recruitPanel");
			Game.Set(tab, "uiTeamMate", mates);
			Game.Set(tab, "trainController", train);
			Game.Set(tab, "recruitController", recruit);
			FrameLoop.Step();
			tab.Load();
			FrameLoop.Step();
			return tab;
		}

		static List<ItemTeamRoaster> Rows()
		{
			return UnityEngine.Object.FindObjectsOfType(typeof(ItemTeamRoaster)).Cast<ItemTeamRoaster>().OrderBy(r => r.BotBasicInfo.ID).ToList();
		}

		[Fact]
		public void RosterSwapsTheActiveBotAndDismissesABenchedOne()
		{
			ServerUser me = MainMenu(u => { Hire(u, 1, true); Hire(u, 2, false); Hire(u, 3, false); });
			TeamTab();
			List<ItemTeamRoaster> rows = Rows();
			Assert.Equal(new[] { 1, 2, 3 }, rows.Select(r => r.BotBasicInfo.ID));

			Game.Press(Game.Get<UISSSButton>(rows[1], "selectButton"));
			Game.Press(Game.Get<UISSSButton>(Game.Get<List<ThumbnailRoaster>>(UnityEngine.Object.FindObjectOfType(typeof(HeaderTeamRoaster)), "thumbnails")[0], "button"));
			Assert.True(Game.StepUntil(() => me.Bots[2].Active && !me.Bots[1].Active));
			Assert.True(Game.StepUntil(() => rows[1].AvatarInformation.isActive && !MainMenuManager.Instance.TeamInfo.GetTeamMemberById(1).isActive));

			Game.Press(Game.Get<UISSSButton>(rows[2], "dismissButton"));
			Game.Press(AlertMessage.Instance.btnAccept);
			Assert.True(Game.StepUntil(() => MainMenuManager.Instance.TeamInfo.GetTeamMemberById(3) == null));
			Assert.False(me.Bots.ContainsKey(3));
			Assert.Equal(new[] { 1, 2 }, Rows().Select(r => r.BotBasicInfo.ID));
		}
	
		static void WaitForCosts(PanelTeamRoaster panel)
		{
			Assert.True(Game.StepUntil(() => Game.Get<object>(Game.Get<object>(panel, "getUpgradeCostService"), "upgradeCostList") != null));
		}

		[Fact]
		public void TrainingUpgradesABotForGold()
		{
			ServerUser me = MainMenu(u => { Hire(u, 1, true); u.Gold = 20; });
			TeamRoaster tab = TeamTab();
			TrainPanel train = Game.Get<TrainPanel>(tab, "trainController");
			WaitForCosts(train);

			Game.Press(Game.Get<UISSSButton>(Rows()[0], "trainButton"));
			Assert.False(tab.IsMainPanel);
			Assert.Equal("2", Game.Get<SpriteText>(train, "costTraining").Text);
			Game.Press(Game.Get<UISSSButton>(train, "upgradeButton"));
			Assert.True(Game.StepUntil(() => MainMenuManager.Instance.TeamInfo.GetTeamMemberById(1).Level.LevelID == 2));
			Assert.Equal(2, me.Bots[1].Level);
			Assert.Equal(18, me.Gold);
			Assert.Equal(18, GlobalParams.Instance.GoldCoins);
			Assert.Equal("4", Game.Get<SpriteText>(train, "costTraining").Text);
		}

		[Fact]
		public void RecruitingABotContractsTheChosenOfferForGold()
		{
			ServerUser me = MainMenu(u => { Hire(u, 1, true); u.Gold = 20; });
			TeamRoaster tab = TeamTab();
			RecruitPanel recruit = Game.Get<RecruitPanel>(tab, "recruitController");
			WaitForCosts(recruit);

			Game.Press(Game.Get<UISSSButton>(Game.Get<object>(tab, "uiTeamMate"), "recruitButton"));
			List<ThumnailInformationBot> offers = Game.Get<List<ThumnailInformationBot>>(recruit, "thumbnails");
			Assert.Equal(6, offers.Select(o => o.BotInfo.ID).Where(id => id != 1).Distinct().Count());
			ThumnailInformationBot chosen = offers.Last(o => o.BotInfo.ID <= 8);
			int id = chosen.BotInfo.ID;
			List<int> others = offers.Select(o => o.BotInfo.ID).Where(o => o != id).ToList();
			Game.Press(Game.Get<UISSSButton>(chosen, "selectItem"));
			Game.Press(Game.Get<UISSSButton>(recruit, "recruitButton"));
			Game.Press(AlertMessage.Instance.btnAccept);
			Assert.True(Game.StepUntil(() => MainMenuManager.Instance.TeamInfo.GetTeamMemberById(id) != null));
			Assert.True(Game.StepUntil(() => me.Bots.ContainsKey(id) && me.Bots[id].Active));
			Assert.Equal(18, me.Gold);
			Assert.Equal(18, GlobalParams.Instance.GoldCoins);
			Assert.Equal(others, offers.Take(5).Select(o => o.BotInfo.ID));
			Assert.NotEqual(id, offers[5].BotInfo.ID);
		}
	
		/// <summary>Another player of the game, signed in with the given Facebook id; gives the server's id of the player.</summary>
		static string FacebookPlayer(string facebookId)
		{
			using (HttpClient http = new HttpClient())
			{
				Func<string, string, string, JsonNode> call = (f, p, token) => JsonNode.Parse(http.GetStringAsync(Game.Server.BaseUrl
					+ "backend/services/client.php?c=User&f=" + f + "&p=" + Uri.EscapeDataString(p) + "&t=" + token).Result);
				JsonNode session = call("startSession", "{\"brainzid\":\"-1\"}", "");
				string id = (string)session["brainzid"];
				call("setSocialNetworkId", "{\"brainzid\":\"" + id + "\",\"snid\":1,\"snuid\":\"" + facebookId + "\"}", (string)session["servertoken"]);
				EditorDebugParameters.Instance.friends.Add(new SocialNetworkFriend { id = facebookId, name = facebookId, isAppUser = true });
				return id;
			}
		}

		[Fact]
		public void RecruitingAFriendSendsThePressedRowNotTheViewedOne()
		{
			ServerUser me = MainMenu(u => Hire(u, 1, true));
			string ann = FacebookPlayer("Ann"), bob = FacebookPlayer("Bob");
			MainMenuManager.Instance.MenuData.recruitPlayerPositions = new List<Transform> { new GameObject("Preview").transform, new GameObject("Mate").transform };
			MainMenuCameraManager.Instance.mainCam = new GameObject("Main Camera").AddComponent<Camera>();
			ReplacePlayerController tab = Build<ReplacePlayerController>(false, c =>
			{
				c.inviteFriendsButtonPrefab = Build<UISSSButton>(true, null).gameObject;
				c.playerItem = Build<PlayerListItem>(true, null, "icon", "nameLabel", "levelLabel", "highlight", "viewButton", "selectButton");
				TeammatesRecruitingLabels row = new TeammatesRecruitingLabels();
				foreach (string f in new[] { "playerName", "playerBonusLabel", "recruitBtn" })
				{
					Game.Set(row, f, Child(Game.Field(typeof(TeammatesRecruitingLabels), f).FieldType, f, c.transform));
				}
				c.teammatesInfo.Add(row);
			}, "list", "coinsRecruitPanel", "playerDescriptionPanel", "panelManager", "playerName", "playerBonusLabel", "inviteFriendsTransform");

			tab.Load();
			Assert.True(Game.StepUntil(() => tab.IsVisible));
			Game.Press(tab.teammatesInfo[0].recruitBtn);
			FrameLoop.Step();
			List<PlayerListItem> rows = Enumerable.Range(0, tab.list.Count).Select(i => ((Component)tab.list.GetItem(i)).GetComponent<PlayerListItem>()).ToList();
			Assert.Equal(new[] { "Ann", "Bob" }, rows.Take(2).Select(r => r.nameLabel.Text));
			Game.Press(rows[0].viewButton);
			Assert.True(Game.StepUntil(() => MainMenuManager.Instance.Avatars.Preview != null));
			Game.Press(rows[1].selectButton);
			Assert.True(Game.StepUntil(() => me.Mates.Contains(bob)));
			Assert.DoesNotContain(ann, me.Mates);
			Assert.False(me.Bots[1].Active);
		}
	
		[Fact]
		public void UpgradingAStatSpendsGoldAndRaisesTheTeamSkill()
		{
			ServerUser me = MainMenu(u => { u.Xp = 100; u.Gold = 25; });
			UIUpgradeControl speed = Build<UIUpgradeControl>(false, c => c.skill = MelviNia.Data.SkillType.Speed,
				"levelBar", "levelLabel", "costLabel", "requirementLabel", "upgradeButton");
			UpgradeController tab = Make<UpgradeController>();
			tab.controls = new[] { speed };
			tab.Load();
			Assert.True(Game.StepUntil(() => tab.IsVisible));
			Assert.Equal("10", speed.costLabel.Text);

			Game.Press(speed.upgradeButton);
			Assert.True(Game.StepUntil(() => speed.levelLabel.Text == "2"));
			Assert.Equal(2, me.Stats["Speed"]);
			Assert.Equal(2, (int)MainMenuManager.Instance.TeamSkills.speed);
			Assert.Equal(15, GlobalParams.Instance.GoldCoins);
			Assert.Equal("15", speed.costLabel.Text);
		}

		/// <summary>The captain's preview avatar, as the captain section's other tabs leave it.</summary>
		static void PreviewOfAnotherCaptainTab()
		{
			Action<AvatarInformation, GameObject> created = null;
			created = (info, avatar) =>
			{
				AvatarFactory.Instance.AvatarCreated -= created;
				MainMenuManager.Instance.Avatars.Preview = avatar.GetComponent<MainMenuAvatar>();
			};
			AvatarFactory.Instance.AvatarCreated += created;
			AvatarFactory.Instance.CreateAvatar(MainMenuManager.Instance.Avatars.Captain.AvatarInfo, AvatarInitType.MainMenu);
			Assert.True(Game.StepUntil(() => MainMenuManager.Instance.Avatars.Preview != null));
		}

		[Fact]
		public void LooksSlidersReshapeThePreviewAndAreSavedOnLeaving()
		{
			ServerUser me = MainMenu(u => { });
			MainMenuManager.Instance.MenuData.captainPosition = new GameObject("Captain").transform;
			MainMenuCameraManager.Instance.mainCam = new GameObject("Main Camera").AddComponent<Camera>();
			LooksController tab = Build<LooksController>(false, c =>
			{
				c.heightLabels = MakeList<SpriteText>(6);
				c.weightLabels = MakeList<SpriteText>(5);
			}, "heightSlider", "weightSlider");
			PreviewOfAnotherCaptainTab();
			tab.Load();
			Assert.True(Game.StepUntil(() => !AvatarFactory.Instance.IsCreatingAvatar));
			Assert.Equal(0.75f, tab.heightSlider.Value);

			tab.heightSlider.Value = 0.5f;
			tab.weightSlider.Value = 0.25f;
			Assert.Equal(Vector3.one, MainMenuManager.Instance.Avatars.Preview.transform.localScale);
			tab.IsVisible = false;
			Assert.Equal(0.5f, MainMenuManager.Instance.Avatars.Captain.AvatarInfo.Size.Height);
			Assert.True(Game.StepUntil(() => me.Height == 0.5));
			Assert.Equal(0.25, me.Width);
		}

		[Fact]
		public void ClothesAreBoughtWithSilverAndTheOldOnesWornAgain()
		{
			ServerUser me = MainMenu(u => u.Xp = 1000);
			MainMenuManager.Instance.MenuData.captainPosition = new GameObject("Captain").transform;
			MainMenuCameraManager.Instance.mainCam = new GameObject("Main Camera").AddComponent<Camera>();
			int silver = me.Silver, oldHair = me.Worn[1];
			GearItem item = Build<GearItem>(true, g => { g.gameObject.AddComponent<UIListItemContainer>(); g.background.gameObject.AddComponent<MeshRenderer>(); }, "goldButton", "silverButton", "wearButton", "itemButton", "background",
				"goldButtonContainer", "silverButtonContainer", "lockedProductPanel", "newBadge", "checkBadge", "newLabelText", "productNameText", "productDescriptionText", "lockedLabelText");
			ClothesController tab = Build<ClothesController>(false, c =>
			{
				c.transform.parent = new GameObject("Clothes section").transform;
				c.listItem = item;
				foreach (string f in new[] { "headButton", "topTurnButton", "bottomButton", "shoesButton" })
				{
					Game.Set(c, f, Make<UIStateButtonFlex>("left", "center", "right"));
				}
			}, "hairList", "topList", "bottomList", "shoesList", "headPanel", "topPanel", "bottomPanel", "shoesPanel");
			tab.Load();
			Assert.True(Game.StepUntil(() => tab.hairList.Count == 3 && MainMenuManager.Instance.Avatars.Preview != null));
			FrameLoop.Step();
			List<GearItem> hair = Enumerable.Range(0, 3).Select(i => ((Component)tab.hairList.GetItem(i)).GetComponent<GearItem>()).ToList();
			GearItem worn = hair.Single(h => h.Product.isActive), bought = hair.First(h => !h.Product.alreadyBought);

			Game.Press(bought.silverButton);
			Game.Press(AlertMessage.Instance.btnAccept);
			Assert.True(Game.StepUntil(() => !AvatarFactory.Instance.IsCreatingAvatar && MainMenuManager.Instance.Avatars.Captain.AvatarInfo.Products.Hair.ID == bought.Product.productId));
			Assert.Equal(bought.Product.productId, me.Worn[1]);
			Assert.Equal(silver - 300, me.Silver);
			Assert.Equal(me.Silver, GlobalParams.Instance.SilverCoins);
			Assert.False(worn.Product.isActive);

			Game.Press(worn.wearButton);
			Assert.True(Game.StepUntil(() => !AvatarFactory.Instance.IsCreatingAvatar && MainMenuManager.Instance.Avatars.Captain.AvatarInfo.Products.Hair.ID == oldHair));
			Assert.Equal(oldHair, me.Worn[1]);
			Assert.True(worn.Product.isActive);
			Assert.False(bought.Product.isActive);
			Assert.Equal(silver - 300, me.Silver);
		}

		static TeamBadgeController BadgeTab()
		{
			TeamBadgeController tab = Build<TeamBadgeController>(false, c => Game.Set(c, "item", Build<TeamBadgeItem>(true, null, "logo", "selectedFrame", "teamName")),
				"list", "teamName", "labelName", "assignBtn", "nextButton", "backButton");
			tab.Load();
			return tab;
		}

		[Fact]
		public void TeamNameAndBadgeAreSaved()
		{
			ServerUser me = MainMenu(u => { });
			TeamBadgeController tab = BadgeTab();
			UIScrollList badges = Game.Get<UIScrollList>(tab, "list");
			Assert.True(Game.StepUntil(() => !((Component)badges.GetItem(0)).GetComponent<TeamBadgeItem>().selectedFrame.IsHidden()));
			Game.Press(Game.Get<UISSSButton>(tab, "nextButton"));
			Game.Get<UITextField>(tab, "teamName").EnterText("Rockets", true);
			Game.Press(Game.Get<UISSSButton>(tab, "assignBtn"));
			Assert.True(Game.StepUntil(() => LocalStorage.TeamName == "ROCKETS"));
			Assert.Equal("Rockets", me.TeamName);
			Assert.Equal(1, me.Badge);
			Assert.Equal(1, GlobalParams.Instance.TeamFlagIndex);
		}

		[Fact]
		public void ATakenOrMalformedTeamNameIsRefusedWithItsAlert()
		{
			ServerUser me = MainMenu(u => { });
			TeamBadgeController tab = BadgeTab();
			UITextField name = Game.Get<UITextField>(tab, "teamName");
			name.EnterText("Fatales", true);
			Game.Press(Game.Get<UISSSButton>(tab, "assignBtn"));
			Assert.True(Game.StepUntil(() => AlertMessage.Instance.Descriptor == AlertMessage.Instance.teamNameAlreadyExist));
			name.EnterText("Bad-Name!", true);
			Game.Press(Game.Get<UISSSButton>(tab, "assignBtn"));
			Assert.True(Game.StepUntil(() => AlertMessage.Instance.Descriptor == AlertMessage.Instance.theFormatNameIsInvalid));
			Assert.Equal("My Team", me.TeamName);
		}
	}
}
