using System;
using System.IO;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Builds the root objects of each scene, as the scenes the game was made with would: the
	/// components with the defaults their code gives, plus the inspector values that ship in data/.
	/// </summary>
	public static partial class Scenes
	{
		public const string StartLevel = "StartLevel";

		/// <summary>
		/// Builds the first scene: the boot scene (then scene, if given, after its managers), or for a Chinese build the
		/// server selection (Precinct); and every scene the game asks for from then on.
		/// </summary>
		public static void Start(string scene = null)
		{
			FrameLoop.SceneLoadRequested += name => FrameLoop.LoadScene(name, () => Build(name));
			string first = BuildVariant != null ? Precinct : StartLevel;
			FrameLoop.LoadScene(first, () => Build(first));
			if (scene != null)
			{
				FrameLoop.LoadScene(scene, () => Build(scene));
			}
		}

		public static void Build(string name)
		{
			LevelLoader levels = LevelLoader.Instance;
			if (name == StartLevel)
			{
				BuildStartLevel();
			}
			else if (name == Precinct)
			{
				BuildPrecinct();
			}
			else if (name == levels.loadingScreenScene)
			{
				Root("LoadingScreen", typeof(LoadingScreen));
			}
			else if (name == levels.mainMenuScene)
			{
				BuildMainMenu();
			}
			else if (name == levels.piranhasField || name == levels.fatalesField || name == levels.brainiacsField
				|| name == levels.consField || name == levels.prosField)
			{
				BuildMatch();
				BuildTutorialPrefabs();
				WireUnlockPopup();
			}
			else if (name == levels.ruleTheCityIntroScene || name == levels.ruleTheCityWinScene || name == levels.ruleTheCityLoseScene)
			{
				BuildCinematic(name);
			}
			else if (name == ServiceTest)
			{
				BuildServiceTest();
			}
			else
			{
				Debug.LogWarning("Player: no root objects known for scene " + name);
			}
		}

		/// <summary>The boot scene's managers, with the avatars' art; ObjectPersister keeps the first set built.</summary>
		static LevelLoader BuildManagers()
		{
			GameObject managers = Root("Managers", root => { WireAlert(root); WireMarketBridge(root); }, typeof(ObjectPersister), typeof(DebugOptions), typeof(EditorDebugParameters),
				typeof(MainConfig), typeof(ConfigManager), typeof(GlobalParams), typeof(IAPManager), typeof(SocialNetworkManager),
				typeof(LevelLoader), typeof(Energy), typeof(AlertMessage), typeof(LoadingMessage), typeof(LocalizationHolder),
				typeof(AssetFactory), typeof(AvatarFactory), typeof(AchievementManager), typeof(PlayerPrefSettings), typeof(AudioSource), typeof(UISoundAttributes));
			BuildAvatars(managers.GetComponent<AvatarFactory>());
			return managers.GetComponent<LevelLoader>();
		}

		static void BuildStartLevel()
		{
			LevelLoader levels = BuildManagers();
			Root("AppStarter", typeof(AppStarter));
			PlayResources();
			FrameLoop.Scenes = new[] { StartLevel, levels.loadingScreenScene, levels.mainMenuScene, levels.ruleTheCityIntroScene,
				levels.ruleTheCityWinScene, levels.ruleTheCityLoseScene, levels.piranhasField, levels.fatalesField,
				levels.brainiacsField, levels.consField, levels.prosField };
		}

		/// <summary>
		/// A root object whose components wake, in the order given, once the inspector values that
		/// ship for them are applied.
		/// </summary>
		public static GameObject Root(string name, params Type[] components)
		{
			return Root(name, null, components);
		}

		/// <summary>As Root, with wire building the views the components hold before they wake.</summary>
		public static GameObject Root(string name, Action<GameObject> wire, params Type[] components)
		{
			var root = new GameObject(name);
			root.SetActive(false);
			foreach (Type type in components)
			{
				Component c = root.AddComponent(type);
				ApplyValues(c);
			}
			wire?.Invoke(root);
			root.SetActive(true);
			return root;
		}

		/// <summary>The alert's view: its panel, labels, buttons and energy bar; the UI sounds' source.</summary>
		static void WireAlert(GameObject root)
		{
			AlertMessage alert = root.GetComponent<AlertMessage>();
			alert.panel = Child<UIPanel>(root, "AlertPanel");
			alert.labelTitle = Child<SpriteText>(alert.panel.gameObject, "Title");
			alert.labelDescription = Child<SpriteText>(alert.panel.gameObject, "Description");
			alert.labelFillCost = Child<SpriteText>(alert.panel.gameObject, "FillCost");
			alert.btnAccept = Child<UISSSButton>(alert.panel.gameObject, "Accept");
			alert.btnDecline = Child<UISSSButton>(alert.panel.gameObject, "Decline");
			alert.btnClose = Child<UISSSButton>(alert.panel.gameObject, "Close");
			alert.energyBar = Child<UIProgressBar>(alert.panel.gameObject, "EnergyBar");
			root.GetComponent<UISoundAttributes>().soundSource = root.GetComponent<AudioSource>();
		}

		public static T Child<T>(GameObject parent, string name) where T : Component
		{
			var child = new GameObject(name);
			child.transform.parent = parent.transform;
			return child.AddComponent<T>();
		}
	}
}
