
/*
 * Draws a debug menu of IMGUI buttons in the main menu that reset saved data, call online dev
 * services, start test matches and force achievements. Buttons stack down from 20% of screen
 * height in one column, then a second column begins to the right. Each action clears
 * isCheatDialogActive after it runs. Reset user chains callbacks: user deletion, then a new online
 * session, then a restart into the main menu.
 */
using UnityEngine;

using MelviNia.GameSimulation;


public class MainMenuCheatManager : CheatManager                                   
{
    protected override void DrawCheatDialog ()
    {
        // Each button is 30% of screen width and 3% of screen height; guiPos.y advances by that
        // height plus 10 pixels after every button, so on a 768-high screen each row is 23.04 + 10
        // = 33.04 apart.
        Vector2 guiPos = new Vector2(4, Screen.height * 0.2f);
        Vector2 buttonSize = new Vector2(Screen.width * 0.3f, Screen.height * 0.03f);

        if(GUI.Button(new Rect(guiPos.x, guiPos.y, buttonSize.x, buttonSize.y), "List textures"))
        {
            // Runs the texture listing as a coroutine on this component.
            StartCoroutine(LoadedAssetsLog.ListTextures());
            isCheatDialogActive = false;
        }
        guiPos.y += buttonSize.y + 10.0f;

        if(GUI.Button(new Rect(guiPos.x, guiPos.y, buttonSize.x, buttonSize.y), "Delete local TalvaniaID"))
        {
            // Clears only the stored last-used user id and leaves other prefs alone.
            LocalStorage.LastUsedUserId = string.Empty;
            isCheatDialogActive = false;
        }
        guiPos.y += buttonSize.y + 10.0f;

        if(GUI.Button(new Rect(guiPos.x, guiPos.y, buttonSize.x, buttonSize.y), "Delete All Player Prefs"))
        {
            // Wipes every PlayerPrefs key, the last-used user id included.
            PlayerPrefs.DeleteAll();
            isCheatDialogActive = false;
        }
        guiPos.y += buttonSize.y + 10.0f;
        
        if(GUI.Button(new Rect(guiPos.x, guiPos.y, buttonSize.x, buttonSize.y), "Reset user"))
        {
            // The success handler is attached before the call starts, and the chain continues in
            // OnDeleteUserSucceded.
            DeleteUserService deleteService = new DeleteUserService();
            deleteService.SucceededEvent += OnDeleteUserSucceded;
            deleteService.StartService(this);
            isCheatDialogActive = false;
        }
        guiPos.y += buttonSize.y + 10.0f;

        if(GUI.Button(new Rect(guiPos.x, guiPos.y, buttonSize.x, buttonSize.y), "Reset Story Mode"))
        {
            // The reset request is started but not awaited: the flag is cleared and the game
            // restarts into the main menu straight away.
            ResetStoryProgressService service = new ResetStoryProgressService();
            service.StartService(this);
            GlobalParams.Instance.RuleTheCityEnded = false;
            isCheatDialogActive = false;
            LevelLoader.Instance.RestartGameInMainMenuLevel();
            isCheatDialogActive = false;
        }
        guiPos.y += buttonSize.y + 10.0f;

        if(GUI.Button(new Rect(guiPos.x, guiPos.y, buttonSize.x, buttonSize.y), "Advance Match In Story Mode"))
        {
            // No success handler is attached, so nothing here reacts to the result.
            UpgradeStoryProgressService service = new UpgradeStoryProgressService();
            service.StartService(this);
            isCheatDialogActive = false;
        }
        guiPos.y += buttonSize.y + 10.0f;

        if(GUI.Button(new Rect(guiPos.x, guiPos.y, buttonSize.x, buttonSize.y), "Delete User Currency"))
        {
            DeleteAllUserCurrenciesService service = new DeleteAllUserCurrenciesService();
            service.StartService(this);
            isCheatDialogActive = false;
        }
        guiPos.y += buttonSize.y + 10.0f;
        
        if(GUI.Button(new Rect(guiPos.x, guiPos.y, buttonSize.x, buttonSize.y), "Play in piranhas"))
        {
            // Each field button starts an Easy exhibition match with zero silver coins and no
            // boosts; the buttons differ only in the field passed to Debug_LoadMatchLevel.
            CurrencyInfo currencyInfo = new CurrencyInfo(CurrencyType.SilverCoins, 0);
            LevelLoader.Instance.Debug_LoadMatchLevel(
                MatchInitializationInfo.CreateExhibitionMatchInfo(MatchDificultyEnum.Easy, currencyInfo, new System.Collections.Generic.List<BoostType>()),
                LevelLoader.Instance.piranhasField);
            isCheatDialogActive = false;
        }
        guiPos.y += buttonSize.y + 10.0f;
        
        if(GUI.Button(new Rect(guiPos.x, guiPos.y, buttonSize.x, buttonSize.y), "Play in fatales"))
        {
            CurrencyInfo currencyInfo = new CurrencyInfo(CurrencyType.SilverCoins, 0);
            LevelLoader.Instance.Debug_LoadMatchLevel(
                MatchInitializationInfo.CreateExhibitionMatchInfo(MatchDificultyEnum.Easy, currencyInfo, new System.Collections.Generic.List<BoostType>()),
                LevelLoader.Instance.fatalesField);
            isCheatDialogActive = false;
        }
        guiPos.y += buttonSize.y + 10.0f;
        
        if(GUI.Button(new Rect(guiPos.x, guiPos.y, buttonSize.x, buttonSize.y), "Play in brainiacs"))
        {
            CurrencyInfo currencyInfo = new CurrencyInfo(CurrencyType.SilverCoins, 0);
            LevelLoader.Instance.Debug_LoadMatchLevel(
                MatchInitializationInfo.CreateExhibitionMatchInfo(MatchDificultyEnum.Easy, currencyInfo, new System.Collections.Generic.List<BoostType>()),
                LevelLoader.Instance.brainiacsField);
            isCheatDialogActive = false;
        }
        guiPos.y += buttonSize.y + 10.0f;
        
        if(GUI.Button(new Rect(guiPos.x, guiPos.y, buttonSize.x, buttonSize.y), "Play in cons"))
        {
            CurrencyInfo currencyInfo = new CurrencyInfo(CurrencyType.SilverCoins, 0);
            LevelLoader.Instance.Debug_LoadMatchLevel(
                MatchInitializationInfo.CreateExhibitionMatchInfo(MatchDificultyEnum.Easy, currencyInfo, new System.Collections.Generic.List<BoostType>()),
                LevelLoader.Instance.consField);
            isCheatDialogActive = false;
        }
        guiPos.y += buttonSize.y + 10.0f;
        
        if(GUI.Button(new Rect(guiPos.x, guiPos.y, buttonSize.x, buttonSize.y), "Play in pros"))
        {
            CurrencyInfo currencyInfo = new CurrencyInfo(CurrencyType.SilverCoins, 0);
            LevelLoader.Instance.Debug_LoadMatchLevel(
                MatchInitializationInfo.CreateExhibitionMatchInfo(MatchDificultyEnum.Easy, currencyInfo, new System.Collections.Generic.List<BoostType>()),
                LevelLoader.Instance.prosField);
            isCheatDialogActive = false;
        }
        guiPos.y += buttonSize.y + 10.0f;
        
        if(GUI.Button(new Rect(guiPos.x, guiPos.y, buttonSize.x, buttonSize.y), "Reset achievements"))
        {
            // The reset goes through the achievement platform object rather than the achievement
            // list.
            AchievementManager.Instance.Platform.ResetAchievements();
            isCheatDialogActive = false;
        }
        guiPos.y += buttonSize.y + 10.0f;
        
        if(GUI.Button(new Rect(guiPos.x, guiPos.y, buttonSize.x, buttonSize.y), "Complete achievements"))
        {
            foreach(Achievement achievement in AchievementManager.Instance.achievements)
            {
                // Adds repetitions one at a time and relies on AddRepetition eventually setting
                // IsAlreadyCompleted, since the loop has no other exit.
                while(!achievement.IsAlreadyCompleted)
                {
                    achievement.AddRepetition();
                }
            }
            isCheatDialogActive = false;
        }

        // Starts the second column back at the top, one button width plus 10 pixels to the right.
        guiPos.y = Screen.height * 0.2f;
        guiPos.x += buttonSize.x + 10.0f;

        if(GUI.Button(new Rect(guiPos.x, guiPos.y, buttonSize.x, buttonSize.y), "Add XP"))
        {
            AddXPService service = new AddXPService();
            service.StartService(this);
            isCheatDialogActive = false;
        }
        guiPos.y += buttonSize.y + 10.0f;

        if(GUI.Button(new Rect(guiPos.x, guiPos.y, buttonSize.x, buttonSize.y), "Rate This game"))
        {
            AlertMessage.Instance.Show(AlertMessage.Instance.rateThisGamePopup);
            // The accept delegate is assigned after the popup is shown. In the editor the URL is
            // only logged; elsewhere it is logged and then opened.
            AlertMessage.Instance.rateThisGamePopup.buttonAccept.TempPressDelegate = () => 
            {
                string url = Helpers.GetRateAppUrl();
                if (!Application.isEditor) 
                {
                    Debug.Log(url);
                    Application.OpenURL(url);
                } 
                else 
                {
                    Debug.Log("Should rate this game. URL: " + url);
                }
            };
            isCheatDialogActive = false;
        }
    }

    void OnDeleteUserSucceded()
    {
        // After deletion, starts a fresh online session with an empty string argument, then waits
        // for that session to succeed.
        OnlineSessionStartService service = new OnlineSessionStartService();
        service.SucceededEvent += OnStartSessionSucceeded;
        service.StartService(this, string.Empty);
    }

    void OnStartSessionSucceeded()
    {
        // The restart into the main menu happens only once the new session has started
        // successfully.
        LevelLoader.Instance.RestartGameInMainMenuLevel();
    }
}
