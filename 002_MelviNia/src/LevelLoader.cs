using UnityEngine;

/// <summary>
/// Moves between scenes. Every load goes first to the loading screen scene, whose LoadingScreen
/// then calls StartLoadingInLoadScreen to load the scene asked for. The init infos are kept here
/// for the next scene, so this object must persist across loads.
/// </summary>
public class LevelLoader : MonoBehaviour
{
	public string loadingScreenScene = "LoadingScreen";
	public string mainMenuScene = "FrontEnd";
	public string ruleTheCityIntroScene = "RuleTheCityIntro";
	public string ruleTheCityWinScene = "RuleTheCityWin";
	public string ruleTheCityLoseScene = "RuleTheCityLose";

	/// <summary>
	/// Match fields, one per gang.
	/// </summary>
	public string piranhasField = "PiranhasField";
	public string fatalesField = "FatalesField";
	public string brainiacsField = "BrainiacsField";
	public string consField = "ConsField";
	public string prosField = "ProsField";

	/// <summary>
	/// Resources names of the in-game tutorial and of the board that ends it.
	/// </summary>
	public string ingameTutorialPrefabName = "InGameTutorial";
	public string ingameTutorialEndPrefabName = "InGameTutorialEnd";

	private string nextScene;

	public static LevelLoader Instance { get; private set; }

	public MatchInitializationInfo MatchInitInfo { get; private set; }

	public MenuInitializationInfo MenuInitInfo { get; private set; }

	public CinematicsResultsInitializationInfo CinematicsResultsInitInfo { get; private set; }

	/// <summary>
	/// Time.realtimeSinceStartup when the last load was asked for.
	/// </summary>
	public float LastLoadLevelStartTime { get; private set; }

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			MatchInitInfo = new MatchInitializationInfo();
			MenuInitInfo = new MenuInitializationInfo(MainMenuSections.None);
			CinematicsResultsInitInfo = new CinematicsResultsInitializationInfo(false, MainMenuSections.None);
		}
	}

	public bool IsMainMenuLevel()
	{
		return Application.loadedLevelName == mainMenuScene;
	}

	public void RestartGameInMainMenuLevel()
	{
		LoadMainMenuLevel(new MenuInitializationInfo(MainMenuSections.None));
	}

	public void LoadMainMenuLevel(MenuInitializationInfo info)
	{
		MenuInitInfo = info;
		LoadThroughLoadingScreen(mainMenuScene);
	}

	public void StartGameInTutorialMatchLevel()
	{
		LoadMatchLevel(MatchInitializationInfo.CreateTutorialMatchInfo(ingameTutorialPrefabName, ingameTutorialEndPrefabName));
	}

	/// <summary>
	/// Rule the City matches show their gang's intro cinematic first; the intro then calls this
	/// again to reach the field. Other matches are played in the field of the player's gang.
	/// </summary>
	public void LoadMatchLevel(MatchInitializationInfo info)
	{
		MatchInitInfo = info;
		if (info.Type == MelviNia.GameSimulation.MatchTypesEnum.RuleTheCity)
		{
			LoadThroughLoadingScreen(Helpers.IsInCinematicsScene ? GetGangField(info.Gang) : ruleTheCityIntroScene);
		}
		else
		{
			LoadThroughLoadingScreen(GetGangField(GlobalParams.Instance.CurrentGang));
		}
	}

	public void Debug_LoadMatchLevel(MatchInitializationInfo info, string field)
	{
		MatchInitInfo = info;
		LoadThroughLoadingScreen(field);
	}

	public void LoadRuleTheCityResultsScene(CinematicsResultsInitializationInfo info)
	{
		CinematicsResultsInitInfo = info;
		LoadThroughLoadingScreen(info.PlayerWon ? ruleTheCityWinScene : ruleTheCityLoseScene);
	}

	/// <summary>
	/// Called by the loading screen scene once it is up.
	/// </summary>
	public void StartLoadingInLoadScreen()
	{
		Application.LoadLevel(nextScene);
	}

	private void LoadThroughLoadingScreen(string scene)
	{
		nextScene = scene;
		LastLoadLevelStartTime = Time.realtimeSinceStartup;
		Application.LoadLevel(loadingScreenScene);
	}

	private string GetGangField(GangName gang)
	{
		switch (gang)
		{
			case GangName.Fatales:
				return fatalesField;
			case GangName.Brainiacs:
				return brainiacsField;
			case GangName.Cons:
				return consField;
			case GangName.Pros:
				return prosField;
			default:
				return piranhasField;
		}
	}
}
