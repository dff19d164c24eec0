/*
 * Controls which match GUI panels are visible, following the states of MatchGameManager and the
 * simulator. Awake finds the downloading, halftime, final and in-game panels, hides every renderer
 * under the GUI and HUD, dismisses the HUD and schedules StartGui. MatchGameManager calls
 * SwitchContent whenever its GameState is set and on goals, halftime and later preparation phases.
 * Each call starts the Switch coroutine, which re-enables the renderers and picks a panel from the
 * current states, while currentElement remembers which board's sequence is running so StopSequence
 * can stop it.
 */
using UnityEngine;
using System.Collections;
using MelviNia.GameSimulation;

public class MatchGuiManager : MonoBehaviour
{
    public GameObject Gui;
    public GameObject Hud;
    public Camera GuiCamera;
    #region Containers

    public GameObject Board;
    #endregion Containers

    #region Elements
    private Downloading downloading;
    private HalfMatch halfTimeBoard;
    private FinalMatch finalBoard;

    #endregion Elements

	/// <summary>
	/// The board whose sequence is running, or null once the HUD has taken over.
	/// </summary>
	MonoBehaviour currentElement;
	
	public InGamePanel InGamePanelManager { get; set; }

    void Awake()
    {
        // Without the main GUI object the rest of the setup is skipped, including the scheduled
        // StartGui.
        if (Gui == null)
        {
            Debug.LogError("Main GUI Panel not found");
            return;
        }
        this.downloading = (Downloading)FindObjectOfType(typeof(Downloading));
        if (this.downloading == null)
        {
            Debug.LogError("Downloading GUI not found");
        }
        this.halfTimeBoard = (HalfMatch)FindObjectOfType(typeof(HalfMatch));
        if (this.halfTimeBoard == null)
        {
            Debug.LogError("Half Time Board GUI not found");
        }
        this.finalBoard = (FinalMatch)FindObjectOfType(typeof(FinalMatch));
        if (this.finalBoard == null)
        {
            Debug.LogError("Final Board GUI not found");
        }
        this.InGamePanelManager = (InGamePanel)FindObjectOfType(typeof(InGamePanel));
        if (this.InGamePanelManager == null)
        {
            Debug.LogError("In Game Panel GUI not found");
        }

		Helpers.EnableRenderersOnChildren(this.Gui.transform, false);
		Helpers.EnableRenderersOnChildren(this.Hud.transform, false);

		//Hide the HUD (which is at the beginning covered by a sponsors)...
		//By sponsors also in MatchGui
		Hud.GetComponent<UIPanel>().Dismiss();

		// Shows the board and hides the HUD after 0.75 scaled seconds, unless the match has started.
		Invoke(Helpers.NameOf(new System.Action(StartGui)), 0.75f);
    }

	
	/// <summary>
	/// Each call starts a new coroutine; an earlier one still waiting out halftime keeps running
	/// alongside it.
	/// </summary>
	public void SwitchContent()
	{
		StartCoroutine(Switch());
	}

	public void ShowDownloading()
	{
		
        downloading.StartSequence();
		
	}
	
	private IEnumerator Switch()
    {        
       
			// The first switch turns back on the renderers hidden in Awake.
			Helpers.EnableRenderersOnChildren(this.Gui.transform, true);
			Helpers.EnableRenderersOnChildren(this.Hud.transform, true);

        if (MatchGameManager.Instance.GameState == GameManagerStates.Downloading)
        {
			downloading.AssignData();
			
			// The state is read again after AssignData, so the sequence starts only if the manager
			// is still downloading; a challenge pop-up, when present, is shown instead of the
			// downloading sequence.
			if (MatchGameManager.Instance.GameState == GameManagerStates.Downloading)
			{
                if (MatchGameManager.Instance.StartManager.ChallengeStartEndPopUp == null)
				    		downloading.StartSequence();	
                else
                    MatchGameManager.Instance.StartManager.ChallengeStartEndPopUp.BringIn();

                Helpers.HideLoadingScreen();
				currentElement = downloading;
			}
        }
        else if (MatchGameManager.Instance.GameState == GameManagerStates.Simulating)
        {
           if(MatchGameManager.Instance.GameSim.GameState == MelviNia.GameSimulation.BasicStates.GamePreparation)
            {

                InGamePanelManager.AssignData();
				
				//RALATIVEUI
				Hud.GetComponent<UIPanel>().BringIn();
                // The downloading board is dismissed only if it was the one showing.
                if (currentElement == downloading)
                {
                    downloading.StopSequence();
                    Board.GetComponent<UIPanel>().Dismiss();
                }
				
				currentElement = null;
            }
           else if(MatchGameManager.Instance.GameSim.GameState == MelviNia.GameSimulation.BasicStates.InGame)
            {
                if (MatchGameManager.Instance.MatchSim.InGameState == InGameStates.HalfTime)
                {
                    //Show halftime screen.

                    halfTimeBoard.AssignData();
				
					//RALATIVEUI
					Board.GetComponent<UIPanel>().BringIn();
					Hud.GetComponent<UIPanel>().Dismiss();
					halfTimeBoard.StartSequence();
					currentElement = halfTimeBoard;

                    // Waits the configured halftime length divided by 1000, in scaled seconds: a
                    // value of 15000 holds the board for 15 seconds, and a time scale of 0 holds
                    // it indefinitely.
                    yield return new WaitForSeconds(GlobalParams.Instance.ConfigManager.configs.matchSim.HalfTime / 1000f);

                    halfTimeBoard.StopSequence();
					
					//RALATIVEUI
					Board.GetComponent<UIPanel>().Dismiss();

                    this.InGamePanelManager.time.Text = Helpers.FormatTime(MatchGameManager.Instance.MatchSim.GetMatchTime());
                    this.InGamePanelManager.time.SetColor(Color.black);
					
					Hud.GetComponent<UIPanel>().BringIn();
					
                    // The second-half countdown is started from here, once the board is gone and
                    // the clock text has been reset.
                    MatchGameManager.Instance.MatchSim.StartCountdown();
                }
                else if (MatchGameManager.Instance.MatchSim.InGameState == InGameStates.Goal)
                {
					//RALATIVEUI
					Hud.GetComponent<UIPanel>().Dismiss();
                }
            }
            else if(MatchGameManager.Instance.GameSim.GameState == MelviNia.GameSimulation.BasicStates.End)
            {
                // When a tutorial prefab name is set, the tutorial end prefab is spawned in place
                // of the final board.
                if (LevelLoader.Instance.MatchInitInfo.TutorialPrefabName != null &&
                    LevelLoader.Instance.MatchInitInfo.TutorialPrefabName != string.Empty)
                {
                    Instantiate(Resources.Load(LevelLoader.Instance.MatchInitInfo.TutorialEndPrefabName));
                }
                else
                {
                    currentElement = finalBoard;

                    finalBoard.AssignData();
                    finalBoard.StartSequence();
					
					//RALATIVEUI
					Board.GetComponent<UIPanel>().BringIn();
					Hud.GetComponent<UIPanel>().Dismiss();
                }
            }
        }
    }
	
	/// <summary>
	/// Stops only the board recorded in currentElement; does nothing when it is null.
	/// </summary>
	public void StopSequence()
	{
		if( currentElement == downloading)
		{
           downloading.StopSequence();		
		}
		else if(currentElement == halfTimeBoard)
		{
           halfTimeBoard.StopSequence();		
		}
		else if(currentElement == finalBoard)
		{
            finalBoard.StopSequence();		
		}
	}
	
	void StartGui ()
    {
			// Start data that came first has already brought in the HUD.
			if (MatchGameManager.Instance.GameState == GameManagerStates.Simulating) return;
			//RALATIVEUI
			Board.GetComponent<UIPanel>().BringIn();
			Hud.GetComponent<UIPanel>().Dismiss();
    }

}
