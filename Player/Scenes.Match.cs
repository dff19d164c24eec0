/*
 * Builds a match field scene in code. BuildMatch creates an inactive "Match" root and hangs the
 * managers, indicators, ball, cameras, one node per power-up and the GUI under it through Node and
 * Child. It then runs BuildMatchGui and WireMatch, and only then activates the root. Prefabs come
 * from Blank and Asset, which build through FrameLoop.CreateAsset rather than parenting into the
 * scene. Wire sets fields by name through reflection, taking names and values as alternating
 * arguments.
 */
using System;
using System.Reflection;
using MelviNia.GameSimulation;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// A match field scene: its managers, cameras, power-ups, boards and HUD, wired as the scene
		/// holds them, under one root that wakes once everything is in place. Prefabs are blank
		/// assets carrying the components the code reads.
		/// </summary>
		static void BuildMatch()
		{
			var scene = new GameObject("Match");
			// While the root is inactive, every object parented under it holds off Awake and
			// OnEnable. Activating it at the end wakes them with their fields already set, so any
			// wiring moved after SetActive(true) would run after the components woke with nulls.
			scene.SetActive(false);

			// Components are added in the order listed, and they all share the one "Managers"
			// object.
			GameObject managers = Node("Managers", scene, typeof(AudioSource), typeof(MatchGameManager), typeof(MatchStartManager),
				typeof(MatchCheatsManager), typeof(ResourcePool), typeof(SoundContainer), typeof(InGameMusic), typeof(AnimationData),
				typeof(OnScreenDebugInfo), typeof(InGameInputManager), typeof(CameraManager));
			managers.GetComponent<MatchStartManager>().randomCpuTeamNames.Add("Rival Team");
			var indicators = Child<MatchIndicatorManager>(scene, "Indicators");
			// Asset returns the component, but the indicator manager stores GameObjects, hence
			// .gameObject on each prefab.
			indicators.playerIndicatorPrefab = Asset<PlayerActionIndicator>("PlayerIndicator").gameObject;
			indicators.groundIndicatorPrefab = Asset<GroundIndicator>("GroundIndicator").gameObject;
			indicators.ballIndicatorPrefab = Asset<BallIndicator>("BallIndicator").gameObject;
			var ball = Asset<UnityBall>("Ball");
			// The returned renderer is discarded; the "Model" child stays attached to the ball
			// prefab.
			Child<MeshRenderer>(ball.gameObject, "Model");
			ball.defaultTrailPrefab = Asset<TrailRenderer>("Trail");
			// Fully qualified because the using of System.Reflection also brings a FieldInfo type
			// into scope.
			Child<GameData.FieldInfo>(scene, "FieldInfo").ballPrefab = ball;

			Child<GameplayCamera>(scene, "Gameplay Camera");
			GameObject celebration = Node("Celebration", scene, typeof(Animation));
			Child<GoalCelebrationCamera>(celebration, "Celebration Camera").defaultAnimClip = new AnimationClip { name = "celebration_camera", length = 2f };
			GameObject kick = Node("Special Kick Camera", scene, typeof(ShakeEffect), typeof(SpecialKickCamera));
			// WireMatch later adds MeshRenderers through specialGfxPlane.gameObject and
			// specialGfxText.gameObject, so these two fields must be set here first.
			kick.GetComponent<SpecialKickCamera>().specialGfxPlane = Child<SimplePositionAnim>(kick, "Plane").transform;
			kick.GetComponent<SpecialKickCamera>().specialGfxText = Node("Text", kick, typeof(SpriteText), typeof(ShakeEffect)).GetComponent<SpriteText>();

			// The order is load-bearing. Index i becomes skillType (PowerUpType)i, and the casts
			// below pick entries by index. For example, UnityOilyMessSM sits at 4 and gets
			// (PowerUpType)4 and the oil spot.
			Type[] types = { typeof(UnityUnreachableSM), typeof(UnityTheWallSM), typeof(UnityTheChosenOneSM), typeof(UnityPinBallSM),
				typeof(UnityOilyMessSM), typeof(UnityTakenSM), typeof(UnityDrivenBySM), typeof(UnityGoldenGoalSM), typeof(UnityTimeExtendSM) };
			var powerUps = new UnityPowerUp[types.Length];
			for (int i = 0; i < types.Length; i++)
			{
				// Each node is named after its type, such as "UnityPinBallSM". The cast throws
				// InvalidCastException at run time for any listed type that does not derive from
				// UnityPowerUp.
				powerUps[i] = (UnityPowerUp)Node(types[i].Name, scene, typeof(AudioSource), types[i]).GetComponent(types[i]);
				powerUps[i].skillType = (PowerUpType)i;
			}
			var unreachable = (UnityUnreachableSM)powerUps[0];
			// Own and rival teams each get their own pair of blank assets, not one shared pair.
			unreachable.fxPrefabsOwnTeam = new PlayerTrailFx { particleFX = Blank("TrailFx"), trailObject = Blank("Trail", typeof(TrailRenderer)) };
			unreachable.fxPrefabsRivalTeam = new PlayerTrailFx { particleFX = Blank("TrailFx"), trailObject = Blank("Trail", typeof(TrailRenderer)) };
			var wall = (UnityTheWallSM)powerUps[1];
			wall.wallPrefab = Blank("Wall", typeof(BlinkEffect));
			wall.startParticlesPrefab = Asset<ParticleSystem>("WallStart");
			wall.brokenParticlesPrefab = Asset<ParticleSystem>("WallBroken");
			((UnityOilyMessSM)powerUps[4]).oilSpotPrefab = Blank("OilSpot");
			var ufo = Asset<UfoController>("Ufo");
			// The UFO has no separate mesh child, so its own transform serves as the mesh
			// transform.
			ufo.meshTransform = ufo.transform;
			ufo.abductionLightPrefab = Blank("AbductionLight", typeof(Animation), typeof(MeshRenderer));
			// The Animation component read here is the one Blank added on the line above.
			ufo.abductionLightPrefab.animation.clip = new AnimationClip { name = "abduction" };
			((UnityTakenSM)powerUps[5]).ufoPrefab = ufo;
			var car = Asset<LowriderController>("Lowrider");
			car.shotOnFloorParticlesPrefab = Asset<ParticleSystem>("ShotOnFloor");
			car.shotFromCarParticlesPrefab = Asset<ParticleSystem>("ShotFromCar");
			car.carTransform = car.transform;
			car.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "lowrider" };
			((UnityDrivenBySM)powerUps[6]).lowriderPrefab = car;

			BuildMatchGui(scene, Child<MatchGuiManager>(scene, "GuiManager"));
			// WireMatch finds its targets with In<T>, which takes element [0] of
			// GetComponentsInChildren. It must therefore run after BuildMatchGui has made the
			// InGamePanel; otherwise the lookup throws IndexOutOfRangeException.
			WireMatch(scene);
			scene.SetActive(true);
		}

		/// <summary>
		/// Fills the MatchGuiManager's Gui, Hud and Board roots, then the boards (downloading, half
		/// time, final results, level up, rewards) and the HUD panel's references.
		/// </summary>
		static void BuildMatchGui(GameObject scene, MatchGuiManager gui)
		{
			gui.Gui = Node("Gui", scene);
			GameObject boards = gui.Gui;
			gui.Hud = Child<UIPanel>(boards, "Hud").gameObject;
			gui.Board = Child<UIPanel>(boards, "Board").gameObject;

			// The Downloading panel is a sibling under the boards, not a child of the Downloading
			// object.
			Child<Downloading>(boards, "Downloading").panel = Child<UIPanel>(boards, "Downloading Panel");
			var half = Child<HalfMatch>(boards, "HalfMatch");
			half.panel = Child<UIPanel>(boards, "HalfMatch Panel");
			half.TeamALogo = Child<SimpleSprite>(half.panel.gameObject, "LogoA");
			half.TeamBLogo = Child<SimpleSprite>(half.panel.gameObject, "LogoB");
			var final = Child<FinalMatch>(boards, "FinalMatch");
			final.resultsPanel = Child<UIPanel>(boards, "Results");
			final.innerPanel = Child<UIPanel>(final.resultsPanel.gameObject, "Inner");
			final.levelUpPanel = Child<UIPanel>(boards, "LevelUp");
			var levelUp = Child<LevelUpScreenControl>(final.levelUpPanel.gameObject, "Levels");
			// Wire is used for these fields, which plain assignment does not reach; it covers
			// private ones too.
			Wire(levelUp, "oldLevel", Child<SpriteText>(levelUp.gameObject, "OldLevel"), "newLevel", Child<SpriteText>(levelUp.gameObject, "NewLevel"), "finalMatch", final);
			final.replayVideoPanel = Child<UIPanel>(boards, "ReplayVideo");
			final.continueBtn = Child<UISSSButton>(boards, "Continue");
			final.TeamALogo = Child<SimpleSprite>(boards, "LogoA");
			final.TeamBLogo = Child<SimpleSprite>(boards, "LogoB");
			final.rewards = Child<SilverRewards>(final.innerPanel.gameObject, "Rewards");
			final.rewards.panel = Child<UIPanel>(final.rewards.gameObject, "Panel");
			final.rewards.list = Child<UIScrollList>(final.rewards.gameObject, "List");
			// The reward item is a prefab outside the scene, so its text children and the list
			// container below are attached to that prefab.
			final.rewards.item = Asset<SilverRewardsItem>("RewardItem");
			final.rewards.item.skillName = Child<TalvaniaSpriteText>(final.rewards.item.gameObject, "Name");
			final.rewards.item.skillAmount = Child<SpriteText>(final.rewards.item.gameObject, "Amount");
			final.rewards.item.gameObject.AddComponent<UIListItemContainer>();
			final.rewards.totalAmountLabel = Child<SpriteText>(final.rewards.gameObject, "Total");
			final.rewards.x2BoostSprite = Child<SimpleSprite>(final.rewards.gameObject, "x2");
			final.rewardsPopUp = RewardsPopupPrefab();

			GameObject hud = gui.Hud;
			var panel = Child<InGamePanel>(hud, "InGamePanel");
			Wire(panel, "scoreBoard", Node("ScoreBoard", hud).transform);
			panel.time = Child<SpriteText>(hud, "Time");
			panel.goldCoinsText = Child<SpriteText>(hud, "Gold");
			panel.silverCoinsText = Child<SpriteText>(hud, "Silver");
			panel.powerUpIcon = Child<SimpleSprite>(hud, "PowerUpIcon");
			panel.skillDisplayPanel = Child<UIPanel>(hud, "SkillDisplay");
			panel.skillDisplayLabel = Child<SpriteText>(panel.skillDisplayPanel.gameObject, "Label");
			panel.opponentSkillDisplayPanel = Child<UIPanel>(hud, "OpponentSkillDisplay");
			panel.opponentSkillDisplayLabel = Child<SpriteText>(panel.opponentSkillDisplayPanel.gameObject, "Label");
			// Makes two icons per PowerUpType value, one for the player and one for the rival,
			// named from the enum name. For example, "Icon " + type and "Rival Icon " + type.
			foreach (PowerUpType type in Enum.GetValues(typeof(PowerUpType)))
			{
				panel.skillDisplayIcons.Add(new HudDisplayPowerUpIcons { type = type, iconElement = Child<SimpleSprite>(hud, "Icon " + type) });
				panel.opponentSkillDisplayIcons.Add(new HudDisplayPowerUpIcons { type = type, iconElement = Child<SimpleSprite>(hud, "Rival Icon " + type) });
			}
			panel.SkipLabel = Child<TalvaniaSpriteText>(hud, "Skip");
			panel.skipCelebrationKey = "SKIP_CELEBRATION";
			panel.pauseBtn = Child<UISSSButton>(hud, "Pause");

			GameObject skill = Node("SkillButton", hud);
			var toggle = Child<PowerUpToggleButton>(skill, "Toggle");
			toggle.selected = Child<SimpleSprite>(skill, "Selected");
			// HudPowerUpButton sits on the SkillButton node itself, while its toggle is a child of
			// that node.
			panel.skillButton = skill.AddComponent<HudPowerUpButton>();
			panel.skillButton.activationButton = toggle;
			panel.skillButton.icon = Child<SimpleSprite>(skill, "Icon");
			panel.skillButton.bgIcon = Child<SimpleSprite>(skill, "BgIcon");
			panel.skillButton.bgActive = Child<SimpleSprite>(skill, "BgActive");

			panel.gamePlayOptions = Child<GamePlayOptions>(hud, "GamePlayOptions");
			// The options panel hangs under the HUD, not under the GamePlayOptions object, and its
			// two buttons are children of that panel.
			panel.gamePlayOptions.panel = Child<UIPanel>(hud, "Options");
			panel.gamePlayOptions.continueBtn = Child<UISSSButton>(panel.gamePlayOptions.panel.gameObject, "Continue");
			panel.gamePlayOptions.quitBtn = Child<UISSSButton>(panel.gamePlayOptions.panel.gameObject, "Quit");

			panel.goldenGoalButton = Child<HudGoldenGoalButton>(hud, "GoldenGoal");
			GameObject golden = panel.goldenGoalButton.gameObject;
			var active = Child<UIPanel>(golden, "Active");
			// The activation button is a child of the Active panel, so it shows and hides with
			// that panel.
			Wire(panel.goldenGoalButton, "panelActiveButton", active, "panelInactiveButton", Child<UIPanel>(golden, "Inactive"),
				"activationButton", Child<UISSSButton>(active.gameObject, "Button"), "enabledIconPanel", Child<UIPanel>(golden, "EnabledIcon"),
				"enabledIcon", Child<SimpleSprite>(golden, "Enabled"), "disabledIcon", Child<SimpleSprite>(golden, "Disabled"),
				"activeIcon", Child<SimpleSprite>(golden, "ActiveIcon"), "number", Child<SpriteText>(golden, "Number"));
		}

		/// <summary>
		/// Parents a new object under parent and adds the components in the order given. Under the
		/// inactive match root, these components do not wake until the root is activated.
		/// </summary>
		static GameObject Node(string name, GameObject parent, params Type[] components)
		{
			var node = new GameObject(name);
			node.transform.parent = parent.transform;
			foreach (Type type in components)
			{
				node.AddComponent(type);
			}
			return node;
		}

		/// <summary>A prefab: an asset outside the scene that Instantiate copies.</summary>
		static T Asset<T>(string name) where T : Component
		{
			// Returns the single T that Blank just added to the new object.
			return Blank(name, typeof(T)).GetComponent<T>();
		}

		static GameObject Blank(string name, params Type[] components)
		{
			// Components are added in argument order to the object CreateAsset returns; nothing is
			// parented into the scene.
			GameObject asset = FrameLoop.CreateAsset(name);
			foreach (Type type in components)
			{
				asset.AddComponent(type);
			}
			return asset;
		}

		/// <summary>Sets serialized fields by name, private ones too, as the scene file does.</summary>
		static void Wire(Component component, params object[] namesAndValues)
		{
			// Walks the pairs two at a time. An odd-length argument list makes namesAndValues[i +
			// 1] throw IndexOutOfRangeException, and a non-string name throws
			// InvalidCastException.
			for (int i = 0; i < namesAndValues.Length; i += 2)
			{
				// GetType() uses the runtime type. With these flags, private fields declared on a
				// base class are not found. A name that matches nothing makes GetField return null
				// and SetValue throw NullReferenceException, and a value of the wrong type makes
				// SetValue throw ArgumentException.
				component.GetType().GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.SetValue(component, namesAndValues[i + 1]);
			}
		}
	}
}
