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

		/// <summary>Builds the boot scene and builds every scene the game asks for from then on.</summary>
		public static void Start()
		{
			FrameLoop.SceneLoadRequested += name => FrameLoop.LoadScene(name, () => Build(name));
			FrameLoop.LoadScene(StartLevel, () => Build(StartLevel));
		}

		public static void Build(string name)
		{
			LevelLoader levels = LevelLoader.Instance;
			if (name == StartLevel)
			{
				BuildStartLevel();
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
			}
			else
			{
				Debug.LogWarning("Player: no root objects known for scene " + name);
			}
		}

		static void BuildStartLevel()
		{
			GameObject managers = Root("Managers", typeof(ObjectPersister), typeof(DebugOptions), typeof(EditorDebugParameters),
				typeof(MainConfig), typeof(ConfigManager), typeof(GlobalParams), typeof(IAPManager), typeof(SocialNetworkManager),
				typeof(LevelLoader), typeof(Energy), typeof(AlertMessage), typeof(LoadingMessage), typeof(LocalizationHolder),
				typeof(AssetFactory), typeof(AvatarFactory));
			Root("AppStarter", typeof(AppStarter));
			LevelLoader levels = managers.GetComponent<LevelLoader>();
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
			var root = new GameObject(name);
			root.SetActive(false);
			foreach (Type type in components)
			{
				Component c = root.AddComponent(type);
				string values = Path.Combine(AppContext.BaseDirectory, "data", type.Name + ".json");
				if (File.Exists(values))
				{
					JsonUtility.FromJsonOverwrite(File.ReadAllText(values), c);
				}
			}
			root.SetActive(true);
			return root;
		}
	}
}
