/*
 * Coordinates a gang cinematic scene. It finds every CinematicPlayer, loads them one at a time,
 * and then starts audio, camera and player animations together. Start calls OnPlayerAvatarLoaded
 * with the index at -1, which begins the first player. Each player calls back when it is done,
 * which advances the index. After the last player, playback starts, the loading screen is hidden,
 * onPlayersLoaded runs and AllowContinue is scheduled. ContinueToNextScene then loads the match or
 * the main menu, depending on type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GangCinematic : MonoBehaviour
{
    public static GangCinematic Instance { get; private set; }

    public RuleTheCityCinematicType type = RuleTheCityCinematicType.Intro;

    public GangName gangName = GangName.Piranhas;
    public Texture2D gangLogoTexture;
    public int editorMatchNumber = 0;
    public UIPanel cinematicPopUp;
    public AudioSource audioSource;
    public float delatAnimatePanels = 0.5f;
    public float delatTapToContinue = 1.0f;
    public float deltaFinnishGangPopUp = 6.0f;

    /// <summary>
    /// Valid only once loadingAvatarIndex is 0 or more; it is -1 until Start runs.
    /// </summary>
    public CinematicPlayer LoadingPlayer { get { return players[loadingAvatarIndex]; } }

    public bool IsLoading { get; private set; }
    public bool IsContinueAllowed { get; private set; }

    public Action onPlayersLoaded;

    #region private

    private List<CinematicPlayer> players;
    private int loadingAvatarIndex = -1;

    #endregion

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        // Players load in the order FindObjectsOfType returns them.
        players = new List<CinematicPlayer>((CinematicPlayer[])FindObjectsOfType(typeof(CinematicPlayer)));

        IsLoading = true;
        IsContinueAllowed = false;
        useGUILayout = false;
        // Audio is stopped here and starts again only once all players are loaded.
        audioSource.Stop();
    }

    void Start()
    {
        OnPlayerAvatarLoaded();
    }

    public void OnPlayerAvatarLoaded()
    {
        // With 3 players, calls with the index at -1, 0 and 1 start players 0, 1 and 2, and the
        // call at index 2 starts playback. With no players, -1 already equals Count - 1, so
        // playback starts at once.
        if (players.Count - 1 == loadingAvatarIndex)
        {
            audioSource.Play();
            if (Camera.main.transform.parent != null && Camera.main.transform.parent.animation != null)
            {
                Camera.main.transform.parent.animation.Play();
            }

            foreach (CinematicPlayer player in players)
            {   
                player.StartCinematic();
            }

            var teamPanelAnimator = (TeamPanelAnimator)FindObjectOfType(typeof(TeamPanelAnimator));
            if (teamPanelAnimator != null)
            {
                teamPanelAnimator.StartCinematic();
            }

            Helpers.HideLoadingScreen();

            IsLoading = false;

            if (onPlayersLoaded != null)
            {
                onPlayersLoaded();
            }

            // The IsInvoking check keeps AllowContinue from being scheduled twice. Taps are
            // ignored until delatTapToContinue seconds have passed.
            if (!IsInvoking(Helpers.NameOf(new Action(AllowContinue))))
            {
                Invoke(Helpers.NameOf(new Action(AllowContinue)), delatTapToContinue);
            }
        }
        else
        {
            loadingAvatarIndex++;
            players[loadingAvatarIndex].LoadPlayerAssets();
        }
    }

    void AllowContinue()
    {
        IsContinueAllowed = true;
    }

    public void ContinueToNextScene()
    {
        if (IsContinueAllowed == false)
        {
            return;
        }

        switch (type)
        {
            case RuleTheCityCinematicType.Intro:
                LevelLoader.Instance.LoadMatchLevel(LevelLoader.Instance.MatchInitInfo);
                break;
            case RuleTheCityCinematicType.PlayerWins:
            case RuleTheCityCinematicType.PlayerLoses:
                MenuInitializationInfo info;

                // A menu section passed in the results info takes priority. Otherwise the Rule the
                // City menu opens until GlobalParams reports it ended, and after that no section
                // is chosen.
                if (LevelLoader.Instance.CinematicsResultsInitInfo.LoadMenuSection != MainMenuSections.None)
                {
                    info = new MenuInitializationInfo(LevelLoader.Instance.CinematicsResultsInitInfo.LoadMenuSection);
                }
                else if (GlobalParams.Instance.RuleTheCityEnded == false)
                {
                    info = new MenuInitializationInfo(MainMenuSections.RuleTheCity);             
                }
                else
                {
                    info = new MenuInitializationInfo(MainMenuSections.None);
                }

                LevelLoader.Instance.LoadMainMenuLevel(info);
                break;
        }
    }
}
