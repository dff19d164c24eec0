/*
 * Drives the main menu's home, Team and Captain screens by pressing the controls the menu built.
 * Each test starts the menu with Game.StartMainMenu, optionally changing the server-side user
 * first. It then steps frames until client and server agree. Private controls and services are
 * read by field name through Game.Get. Shown waits for a content type to exist and be visible,
 * then steps one more frame before returning it. Helpers open screens in the user's order: Team
 * from the top bar's third button with the roster first, and Captain from the home navigation bar
 * with the upgrade tab first.
 */
extern alias server;
using System;
using System.Collections.Generic;
using System.IO;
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
	/// The main menu's home, top bar, team and captain tabs as the start program builds them, driven by
	/// taps on the controls it built.
	/// </summary>
	public class TeamMenuTests
	{
		static MainMenuManager Menu => MainMenuManager.Instance;

		/// <summary>
		/// Bar entries are SpriteRoots; the pressable button is a component on the same object.
		/// </summary>
		static UISSSButton Button(SpriteRoot[] bar, int index)
		{
			return bar[index].GetComponent<UISSSButton>();
		}

		/// <summary>The back button of the section's header.</summary>
		static UISSSButton Back(UISectionWrapperBase section)
		{
			// First throws if the header has no child named "Back", which fails the test at once.
			return section.GetComponentsInChildren<UISSSButton>().First(b => b.name == "Back");
		}

		static T Shown<T>() where T : UISectionContentBase
		{
			// Both checks are needed: the object can exist before it is shown. The extra step lets
			// rows built on the showing frame appear before the content is returned.
			Assert.True(Game.StepUntil(() => UnityEngine.Object.FindObjectOfType<T>() != null && UnityEngine.Object.FindObjectOfType<T>().IsVisible));
			FrameLoop.Step();
			return UnityEngine.Object.FindObjectOfType<T>();
		}

		[Fact]
		public void ANewUsersHomeShowsTheTeamAndTheTopBarAndHomeTabsOpenTheirSections()
		{
			// Standard error is captured during startup so that any logged "Exception" fails the
			// test. The finally block restores it so later output is not swallowed.
			var errors = new StringWriter();
			TextWriter stderr = Console.Error;
			Console.SetError(errors);
			ServerUser me;
			try
			{
				me = Game.StartMainMenu();
				Assert.True(Game.StepUntil(() => Menu.homeSection.IsVisible));
			}
			finally
			{
				Console.SetError(stderr);
			}
			Assert.DoesNotContain("Exception", errors.ToString());
			// A new user starts with three active bots, and the menu shows all three as teammates.
			Assert.Equal(3, me.Bots.Values.Count(b => b.Active));
			Assert.Equal(3, Menu.Avatars.TeamMateCount);
			Assert.Equal(new[] { "Me", "Bot", "Bot", "Bot" }, Menu.homeNames.playerNames.Select(n => n.name.Text));
			// Home position 0 holds "Me", so teammate index 2 stands at home position 3.
			Assert.Equal(Menu.MenuData.homePlayerPositions[3].localPosition, Menu.Avatars.GetTeamMate(2).transform.localPosition);
			Assert.Equal(me.Gold.ToString(), Menu.topBar.goldCoinsText.Text);
			Assert.Equal(new[] { "Rule the City", "Rivals", "Exhibition", "Team", "Captain" }, Menu.homeSection.NavigationBarButtons.Select(b => ((UISSSButton)b).spriteText.Text));

			// Top-bar button 2 opens the Team section in place of home.
			Game.Press(Button(Menu.topBar.buttons, 2));
			Assert.False(Menu.homeSection.IsVisible);
			Assert.True(Menu.teamSection.IsVisible);
			Shown<TeamRoaster>();
			Game.Press(Back(Menu.teamSection));
			Assert.True(Menu.homeSection.IsVisible);
			Assert.False(Menu.teamSection.IsVisible);

			Game.Press(Button(Menu.homeSection.NavigationBarButtons, Menu.homeSection.Capitan));
			// A new user is below level 2, so the upgrade controls show their requirement instead
			// of a cost.
			Assert.Equal("Requires level 2", Shown<UpgradeController>().controls[0].requirementLabel.Text);
			Assert.Equal(MainMenuSections.Upgrade, Menu.CurrentSection);
			// The upgrade content's parent carries the Captain UISection; its Back returns home
			// and resets CurrentSection to None.
			Game.Press(Back(UnityEngine.Object.FindObjectOfType<UpgradeController>().transform.parent.GetComponent<UISection>()));
			Assert.True(Menu.homeSection.IsVisible);
			Assert.Equal(MainMenuSections.None, Menu.CurrentSection);
		}

		static void Hire(ServerUser me, int id)
		{
			// The bot is written straight into the server's record, so it only shows up if the
			// menu starts after this seed.
			me.Bots[id] = new ServerBot { Id = id, Name = "Bot" + id };
		}

		/// <summary>Opens the Team tab from the top bar, as a new user whose bench the seed fills, once its costs are in.</summary>
		static TeamRoaster TeamTab(Action<ServerUser> seed, out ServerUser me)
		{
			// The seed changes the server user before the menu loads it.
			me = Game.StartMainMenu(seed);
			Game.Press(Button(Menu.topBar.buttons, 2));
			TeamRoaster tab = Shown<TeamRoaster>();
			// Presses before both panels hold their upgrade cost lists would find no costs to
			// show.
			Assert.True(Game.StepUntil(() => CostsIn(Game.Get<TrainPanel>(tab, "trainController")) && CostsIn(Game.Get<RecruitPanel>(tab, "recruitController"))));
			return tab;
		}

		static bool CostsIn(PanelTeamRoaster panel)
		{
			// The service field is null until the panel creates it, so it is checked before the
			// list is read.
			object service = Game.Get<object>(panel, "getUpgradeCostService");
			return service != null && Game.Get<object>(service, "upgradeCostList") != null;
		}

		static List<ItemTeamRoaster> Rows()
		{
			// FindObjectsOfType has no fixed order. Sorting by bot ID makes the indexes stable:
			// rows[3] is bot 4 and rows[4] is bot 5.
			return UnityEngine.Object.FindObjectsOfType(typeof(ItemTeamRoaster)).Cast<ItemTeamRoaster>().OrderBy(r => r.BotBasicInfo.ID).ToList();
		}

		[Fact]
		public void RosterSwapsABenchedBotOntoTheFieldAndDismissesAnother()
		{
			// Bots 1 to 3 are the starting field; 4 and 5 are hired onto the bench.
			TeamTab(u => { Hire(u, 4); Hire(u, 5); }, out ServerUser me);
			List<ItemTeamRoaster> rows = Rows();
			Assert.Equal(new[] { 1, 2, 3, 4, 5 }, rows.Select(r => r.BotBasicInfo.ID));

			// Selecting bot 4, then pressing the header's first thumbnail, swaps bot 4 into that
			// field slot. Bot 1 is then benched.
			Game.Press(Game.Get<UISSSButton>(rows[3], "selectButton"));
			var header = UnityEngine.Object.FindObjectOfType<HeaderTeamRoaster>();
			Game.Press(Game.Get<UISSSButton>(Game.Get<List<ThumbnailRoaster>>(header, "thumbnails")[0], "button"));
			Assert.True(Game.StepUntil(() => me.Bots[4].Active && !me.Bots[1].Active));
			Assert.True(Game.StepUntil(() => rows[3].AvatarInformation.isActive && !Menu.TeamInfo.GetTeamMemberById(1).isActive));
			Assert.True(Game.StepUntil(() => Menu.Avatars.GetTeamMate(0).AvatarInfo.ID == "4"));

			// Dismissing asks for confirmation; accepting removes bot 5 from both the server and
			// the roster.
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
			// Training opens a sub-panel, so the tab is no longer on its main panel until Back is
			// pressed.
			Assert.False(tab.IsMainPanel);
			Assert.Equal("2", Game.Get<SpriteText>(train, "costTraining").Text);
			// A second tap before the reply charges nothing more.
			Game.Press(Game.Get<UISSSButton>(train, "upgradeButton"));
			// The second press arrives before the reply. Gold is expected to fall once, from 20 to
			// 18, not to 16.
			Game.Press(Game.Get<UISSSButton>(train, "upgradeButton"));
			Assert.True(Game.StepUntil(() => Menu.TeamInfo.GetTeamMemberById(1).Level.LevelID == 2));
			Assert.Equal((2, 18, 18), (me.Bots[1].Level, me.Gold, GlobalParams.Instance.GoldCoins));
			// After the bot reaches level 2, the next training cost doubles from 2 to 4.
			Assert.Equal("4", Game.Get<SpriteText>(train, "costTraining").Text);
			// Back first closes the sub-panel and stays inside the Team section.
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
			// Six distinct offers are shown, none of them the starting bots 1 to 3.
			Assert.Equal(6, offers.Select(o => o.BotInfo.ID).Where(id => id > 3).Distinct().Count());
			ThumnailInformationBot chosen = offers[2];
			int id = chosen.BotInfo.ID;
			List<int> others = offers.Select(o => o.BotInfo.ID).Where(o => o != id).ToList();
			Game.Press(Game.Get<UISSSButton>(chosen, "selectItem"));
			Game.Press(Game.Get<UISSSButton>(recruit, "recruitButton"));
			// The recruit costs 2 gold after confirmation, leaving 18 of the seeded 20.
			Game.Press(AlertMessage.Instance.btnAccept);
			Assert.True(Game.StepUntil(() => Menu.TeamInfo.GetTeamMemberById(id) != null && me.Bots.ContainsKey(id)));
			// Extra frames give any late activation time to happen before the bench is checked.
			FrameLoop.Step(5);
			Assert.False(me.Bots[id].Active);
			Assert.False(Menu.TeamInfo.GetTeamMemberById(id).isActive);
			Assert.Equal(3, me.Bots.Values.Count(b => b.Active));
			Assert.Equal((18, 18), (me.Gold, GlobalParams.Instance.GoldCoins));
			// The five offers not taken keep their order. The sixth slot gets a new bot that is
			// none of the known IDs.
			Assert.Equal(others, offers.Take(5).Select(o => o.BotInfo.ID));
			Assert.DoesNotContain(offers[5].BotInfo.ID, others.Append(id).Append(1).Append(2).Append(3));
		}

		/// <summary>Another player of the game, signed in with the Facebook id of one of the editor's friends; gives the server's id of the player.</summary>
		static string FacebookPlayer(string facebookId)
		{
			using (HttpClient http = new HttpClient())
			{
				// Each call is an HTTP GET to the server's client.php, carrying the function, the
				// URL-escaped JSON parameters and the session token. The reply is parsed as JSON.
				Func<string, string, string, JsonNode> call = (f, p, token) => JsonNode.Parse(http.GetStringAsync(Game.Server.BaseUrl
					+ "backend/services/client.php?c=User&f=" + f + "&p=" + Uri.EscapeDataString(p) + "&t=" + token).Result);
				// The brainzid and servertoken returned here identify the new player and authorise
				// the next call.
				JsonNode session = call("startSession", "{\"brainzid\":\"-1\"}", "");
				string id = (string)session["brainzid"];
				// Network 1 is the same one that SocialOwner is asked about for Facebook in these
				// tests.
				call("setSocialNetworkId", "{\"brainzid\":\"" + id + "\",\"snid\":1,\"snuid\":\"" + facebookId + "\"}", (string)session["servertoken"]);
				return id;
			}
		}

		[Fact]
		public void AFacebookConnectFromTheFriendsTabKeepsTheTokenAndRecruitsThePressedFriendNotTheViewedOneWhoseNameShowsOnTheHome()
		{
			ServerUser me = Game.StartMainMenu();
			string ann = FacebookPlayer("200000001"), bob = FacebookPlayer("200000002");
			Game.Press(Button(Menu.topBar.buttons, 2));
			Shown<TeamRoaster>();
			// Team navigation button 1 needs Facebook. Accepting the alert connects the editor's
			// account and then opens the friends tab.
			Game.Press(Button(Menu.teamSection.NavigationBarButtons, 1));
			Assert.Equal(AlertMessage.Instance.facebookRequieredConnectionMsg, AlertMessage.Instance.Descriptor);
			Game.Press(AlertMessage.Instance.btnAccept);
			ReplacePlayerController tab = Shown<ReplacePlayerController>();
			Assert.Equal(GlobalParams.Instance.UserID, Game.Server.SocialOwner(1, SocialNetworkManager.Instance.Facebook.UserData.id));

			// Pressing the recruit button of the first teammate slot lists the friends first, then
			// a bot.
			Game.Press(tab.teammatesInfo[0].recruitBtn);
			FrameLoop.Step();
			List<PlayerListItem> rows = Enumerable.Range(0, tab.list.Count).Select(i => ((Component)tab.list.GetItem(i)).GetComponent<PlayerListItem>()).ToList();
			Assert.Equal(new[] { "Ann", "Bob", "Bot" }, rows.Select(r => r.nameLabel.Text));
			// Viewing only previews the friend and shows its bonus text; it recruits no one.
			Game.Press(rows[0].viewButton);
			Assert.True(Game.StepUntil(() => Menu.Avatars.Preview != null));
			Assert.EndsWith("ANN" + Color.white + " brings your team a bonus of 100 coins.", tab.playerName.Text);
			// The pressed friend, not the viewed one, is added to the server's mates. Bot 1 leaves
			// the field, and teammate 0 becomes that friend.
			Game.Press(rows[1].selectButton);
			Assert.True(Game.StepUntil(() => me.Mates.Contains(bob) && Menu.Avatars.Preview == null));
			Assert.DoesNotContain(ann, me.Mates);
			Assert.False(me.Bots[1].Active);
			Assert.Equal(bob, Menu.Avatars.GetTeamMate(0).AvatarInfo.ID);

			Game.Press(Back(Menu.teamSection));
			// Home name index 1 is the first teammate, so it shows the recruit after returning.
			Assert.True(Game.StepUntil(() => Menu.homeNames.playerNames[1].name.Text == "Bob"));
		}

		/// <summary>Opens a tab of the Team section, the roster first.</summary>
		static T TeamSectionTab<T>(int tab) where T : UISectionContentBase
		{
			Game.Press(Button(Menu.topBar.buttons, 2));
			Shown<TeamRoaster>();
			// Waiting for the roster first makes sure the Team section's navigation bar exists
			// before its tab is pressed.
			Game.Press(Button(Menu.teamSection.NavigationBarButtons, tab));
			return Shown<T>();
		}

		[Fact]
		public void TeamNameAndBadgeAreSavedAndATakenOrMalformedNameIsRefused()
		{
			ServerUser me = Game.StartMainMenu();
			TeamBadgeController tab = TeamSectionTab<TeamBadgeController>(2);
			UIScrollList badges = Game.Get<UIScrollList>(tab, "list");
			// The first badge's frame only appears once the current badge has loaded, so the test
			// waits for it before editing.
			Assert.True(Game.StepUntil(() => !((Component)badges.GetItem(0)).GetComponent<TeamBadgeItem>().selectedFrame.IsHidden()));
			UITextField name = Game.Get<UITextField>(tab, "teamName");
			// A taken name and a malformed name are each refused with their own alert, which is
			// closed before the next try.
			foreach ((string text, MessageDescriptor alert) in new[] { ("Fatales", AlertMessage.Instance.teamNameAlreadyExist), ("Bad-Name!", AlertMessage.Instance.theFormatNameIsInvalid) })
			{
				name.EnterText(text, true);
				Game.Press(Game.Get<UISSSButton>(tab, "assignBtn"));
				Assert.True(Game.StepUntil(() => AlertMessage.Instance.Descriptor == alert));
				Game.Press(AlertMessage.Instance.btnClose);
			}
			// Neither refusal changed the server's name.
			Assert.Equal("My Team", me.TeamName);

			// nextButton moves the badge selection on, so badge 1 is saved with the name.
			Game.Press(Game.Get<UISSSButton>(tab, "nextButton"));
			name.EnterText("Rockets", true);
			Game.Press(Game.Get<UISSSButton>(tab, "assignBtn"));
			// Local storage keeps the name in upper case, while the server keeps it as typed.
			Assert.True(Game.StepUntil(() => LocalStorage.TeamName == "ROCKETS"));
			Assert.Equal(("Rockets", 1, 1), (me.TeamName, me.Badge, GlobalParams.Instance.TeamFlagIndex));
		}

		/// <summary>Opens a tab of the Captain section from home, the upgrade tab first.</summary>
		static T CaptainTab<T>(int tab) where T : UISectionContentBase
		{
			Game.Press(Button(Menu.homeSection.NavigationBarButtons, Menu.homeSection.Capitan));
			UpgradeController upgrade = Shown<UpgradeController>();
			// Tab 0 is the upgrade content already shown, so it is cast through the base type
			// instead of shown again.
			if (tab == 0)
			{
				return (T)(UISectionContentBase)upgrade;
			}
			// The other tabs are on the navigation bar of the UISection that is the upgrade
			// content's parent.
			Game.Press(Button(upgrade.transform.parent.GetComponent<UISection>().NavigationBarButtons, tab));
			return Shown<T>();
		}

		[Fact]
		public void UpgradingAStatSpendsGoldAndRaisesTheTeamSkill()
		{
			ServerUser me = Game.StartMainMenu(u => { u.Xp = 100; u.Gold = 25; });
			UpgradeController tab = CaptainTab<UpgradeController>(0);
			UIUpgradeControl speed = tab.controls.Single(c => c.skill == MelviNia.Data.SkillType.Speed);
			// With 25 gold, an upgrade costing 10 leaves 15, and the next upgrade costs 15.
			Assert.Equal("10", speed.costLabel.Text);
			Game.Press(speed.upgradeButton);
			Assert.True(Game.StepUntil(() => speed.levelLabel.Text == "2"));
			Assert.Equal((2, 2, 15), (me.Stats["Speed"], (int)Menu.TeamSkills.speed, GlobalParams.Instance.GoldCoins));
			Assert.Equal("15", speed.costLabel.Text);
		}

		[Fact]
		public void LooksOpenedAfterAnotherCaptainTabReshapesThePreviewAndSavesOnLeaving()
		{
			ServerUser me = Game.StartMainMenu();
			LooksController tab = CaptainTab<LooksController>(1);
			Assert.True(Game.StepUntil(() => Menu.Avatars.Preview != null && !AvatarFactory.Instance.IsCreatingAvatar));
			Assert.Equal(0.75f, tab.heightSlider.Value);
			tab.heightSlider.Value = 0.5f;
			tab.weightSlider.Value = 0.25f;
			Assert.Equal(Vector3.one, Menu.Avatars.Preview.transform.localScale);

			// Switching to the first Captain tab hides Looks and saves the slider values on the
			// server.
			Game.Press(Button(tab.transform.parent.GetComponent<UISection>().NavigationBarButtons, 0));
			Assert.True(Game.StepUntil(() => !tab.IsVisible && me.Height == 0.5));
			Assert.Equal((0.5f, 0.25), (Menu.Avatars.Captain.AvatarInfo.Size.Height, me.Width));
		}

		[Fact]
		public void ClothesAreBoughtWithSilverAndTheOldOnesWornAgain()
		{
			ServerUser me = Game.StartMainMenu(u => u.Xp = 1000);
			// Worn[1] is the hair slot, matched below against the avatar's hair product.
			int silver = me.Silver, oldHair = me.Worn[1];
			ClothesController tab = CaptainTab<ClothesController>(2);
			Assert.True(Game.StepUntil(() => tab.hairList.Count == 3 && Menu.Avatars.Preview != null));
			FrameLoop.Step();
			List<GearItem> hair = Enumerable.Range(0, 3).Select(i => ((Component)tab.hairList.GetItem(i)).GetComponent<GearItem>()).ToList();
			// The worn hair is the active row; the one to buy is the first row not already owned.
			GearItem worn = hair.Single(h => h.Product.isActive), bought = hair.First(h => !h.Product.alreadyBought);

			Game.Press(bought.silverButton);
			Game.Press(AlertMessage.Instance.btnAccept);
			Assert.True(Game.StepUntil(() => !AvatarFactory.Instance.IsCreatingAvatar && Menu.Avatars.Captain.AvatarInfo.Products.Hair.ID == bought.Product.productId));
			// The purchase costs 300 silver, and the new hair is both worn on the server and shown
			// on the captain.
			Assert.Equal((bought.Product.productId, silver - 300, me.Silver), (me.Worn[1], me.Silver, GlobalParams.Instance.SilverCoins));
			Assert.False(worn.Product.isActive);

			// Wearing an owned item again costs nothing: silver stays at the post-purchase amount.
			Game.Press(worn.wearButton);
			Assert.True(Game.StepUntil(() => !AvatarFactory.Instance.IsCreatingAvatar && Menu.Avatars.Captain.AvatarInfo.Products.Hair.ID == oldHair));
			Assert.Equal((oldHair, silver - 300), (me.Worn[1], me.Silver));
			Assert.True(worn.Product.isActive);
			Assert.False(bought.Product.isActive);
		}

		[Fact]
		public void ResettingTheCustomFaceClearsItOnBothSidesAndTurnsTheResetButtonOff()
		{
			// Seeding a skin and a face URL gives the user a custom face, so the reset button
			// starts enabled.
			ServerUser me = Game.StartMainMenu(u => { u.Skin = new[] { 1.0, 0.8, 0.6 }; u.FaceUrl = Game.Server.BaseUrl + "faces/" + u.Id + ".png"; });
			FaceSelectorController tab = CaptainTab<FaceSelectorController>(3);
			Assert.True(Game.StepUntil(() => Menu.Avatars.Preview != null));
			Assert.True(tab.resetCustomFaceButton.controlIsEnabled);

			Game.Press(tab.resetCustomFaceButton);
			Assert.True(Game.StepUntil(() => me.FaceUrl == null && Menu.Avatars.Captain.AvatarInfo.FaceURL == null && !tab.resetCustomFaceButton.controlIsEnabled));
			// The press delegate is removed as well as the button being disabled.
			Assert.Null(tab.resetCustomFaceButton.OnPressDelegate);
		}

		/// <summary>Drags a face marker to the point of the photo given (0..1 from its lower left), as a finger does.</summary>
		static void Drag(UIButton marker, FaceImageModifier modifier, float x, float y)
		{
			FrameLoop.Step();
			Game.Touch(marker, POINTER_INFO.INPUT_EVENT.PRESS);
			Game.Touch(marker, POINTER_INFO.INPUT_EVENT.DRAG);
			// Marker positions are centred on the photo. For x 0.3 on a 200-pixel-wide image, the
			// local x is (0.3 − 0.5) × 200 = −40.
			marker.transform.localPosition = new Vector3((x - 0.5f) * modifier.selectedImage.width, (y - 0.5f) * modifier.selectedImage.height, 0f);
			Game.Touch(marker, POINTER_INFO.INPUT_EVENT.RELEASE);
		}

		[Fact]
		public void ACustomFaceFromAFacebookPhotoIsUploadedAndWornWhileTheHeadTemplateStaysBlank()
		{
			ServerUser me = Game.StartMainMenu();
			FaceSelectorController tab = CaptainTab<FaceSelectorController>(3);
			FaceImageSelector selector = tab.imageSelector;
			FaceImageModifier modifier = tab.imageModifier;
			// The template's pixels are copied before editing, so the last assert can show the
			// template was not drawn on.
			Color[] template = modifier.maleBaseTemplate.texture.GetPixels();
			EditorDebugParameters.Instance.ConnectionParameters.User = UserIds.Juanes; // a Facebook account that no other test binds
			Game.Press(tab.socialNetworkImagesButton);
			Game.Press(AlertMessage.Instance.btnAccept);
			Assert.True(Game.StepUntil(() => selector.scrollList.Count == 1));
			Assert.Equal("Choose an album", selector.titleLabel.Text);
			Game.Press(((Component)selector.scrollList.GetItem(0)).GetComponent<FaceAlbumItem>().actionButton);
			Assert.True(Game.StepUntil(() => selector.scrollList.Count == 2 && ((Component)selector.scrollList.GetItem(1)).GetComponent<FacePhotoItem>() != null));
			Game.Press(selector.nextButton);
			// Forty frames give the list time to move after nextButton before the first item is
			// tapped.
			FrameLoop.Step(40);
			// The first photo, tapped while the second is the centred one, is the one opened.
			FacePhotoItem first = ((Component)selector.scrollList.GetItem(0)).GetComponent<FacePhotoItem>();
			Game.Press(first.actionButton);
			Assert.True(Game.StepUntil(() => modifier.SelectedImage != null));
			// The photo is fetched on its own so the opened image can be compared pixel for pixel.
			WWW photo = new WWW(first.Data.sourceUrl);
			Assert.True(Game.StepUntil(() => photo.isDone));
			Assert.Equal(photo.texture.GetPixels32(), modifier.SelectedImage.GetPixels32());

			Drag(modifier.leftEye, modifier, 0.3f, 0.6f);
			Drag(modifier.rightEye, modifier, 0.7f, 0.6f);
			Drag(modifier.mouth, modifier, 0.5f, 0.3f);
			Assert.Equal("Drag the markers onto the eyes and the mouth.", modifier.markerName.Text);
			Game.Press(modifier.applyImageModifier);
			Assert.True(Game.StepUntil(() => me.Face != null && Menu.Avatars.Captain.AvatarInfo.FaceURL == me.FaceUrl));
			// The 2×2 size is only a starting point; LoadImage replaces it with the uploaded
			// image's size.
			var uploaded = new Texture2D(2, 2);
			uploaded.LoadImage(me.Face);
			var face = (Texture2D)tab.finalFaceTexture.renderer.material.mainTexture;
			Assert.Equal(face.GetPixels32(), uploaded.GetPixels32());
			// The cheek is sampled at (0.5, 0.45), and each channel must match the server's saved
			// skin within 0.01.
			Color cheek = face.GetPixelBilinear(0.5f, 0.45f);
			Assert.Equal(new[] { cheek.r, cheek.g, cheek.b }, me.Skin.Select(c => (float)c), (a, b) => Math.Abs(a - b) < 0.01f);
			Assert.True(tab.resetCustomFaceButton.controlIsEnabled);
			Assert.Equal(template, modifier.maleBaseTemplate.texture.GetPixels());
		}
	}
}
