/*
 * Offers once per match a timed prompt to buy extra match time with gold coins, near the end of
 * the second half. Update watches CanShowMessageNow, and the first time it holds, the simulation
 * is paused and the panel is brought in. The countdown starts only when the panel's transition
 * finishes. The progress bar then drains over timeToShow real seconds before the panel closes and
 * play resumes. Buying executes the power-up and moves extendTime from elapsed to remaining match
 * time. Lacking coins opens a coins panel whose closing reopens the prompt.
 */
using UnityEngine;
using MelviNia.GameSimulation;

[AddComponentMenu("Talvania/UI/Hud Golden Goal Button")]


public class HudTimeExtendButton : MonoBehaviour
{
    [SerializeField]
    private UISSSButton activationButton;
    [SerializeField]
    private UISSSButton closeButton;
    [SerializeField]
    private UIPanel panel;
    [SerializeField]
    private SpriteText label;
    [SerializeField]
    private SpriteText cost;
    [SerializeField]
    private UIProgressBar progressBar;

    [SerializeField]
    private float timeToShow=3;  

    /// <summary>
    /// Time.realtimeSinceStartup deadline set in OnShowPanel.
    /// </summary>
    float finalTime;

    UnityPowerUp unityTimeExtend;
    TimeExtend timeExtendPowerUp;

    /// <summary>
    /// True while the countdown runs; it gates the bar, the automatic close and the close button.
    /// </summary>
    bool hasStartCoolDown = false;
    /// <summary>
    /// Limits each showing of the panel to one applied extension.
    /// </summary>
    bool canExtendTime=false;
    /// <summary>
    /// One-shot flag, cleared the first time the panel is shown, so the end-of-match condition
    /// never triggers the prompt again.
    /// </summary>
    bool canShowExtendTimeButton = true;

    private bool HasEnoughMoney
    {
        get
        {
            // Reads unityTimeExtend, which is only assigned once ShowExtendTimeButton has found
            // the power-up.
            return CurrencyInfo.GetCurrencyByType(CurrencyType.GoldCoins, unityTimeExtend.PurchaseCost.list) <= GlobalParams.Instance.GoldCoins;
        }
    }
    // Use this for initialization
    void Start()
    {

        activationButton.AddInputDelegate(OnButtonPressed);
        closeButton.AddInputDelegate(OnClosePanel);
        // Replaces {x} with extendTime divided by 1000 and truncated, so an extendTime of 30000
        // reads as 30.
        label.Text =
            label.Text.Replace("{x}", ((int)(MatchGameManager.Instance.MatchSim.Config.specialMoves.timeExtend.extendTime
             / 1000.0f)).ToString());

        panel.Dismiss();
    }

    private void OnClosePanel(ref POINTER_INFO ptr)
    {
        if (Helpers.HasUITouched)
            return;

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            if (hasStartCoolDown)
            {
                CloseExtendTime();
            }

        }
        
    }

    // Update is called once per frame
    void Update()
    {
        // Only the show call depends on this condition; the countdown lines below run every frame.
        if(CanShowMessageNow())      
            ShowExtendTimeButton();
             
            if (!hasStartCoolDown)
                return;

            UpdateBar();


            // Real time keeps the countdown running while the simulation is paused.
            if ((finalTime) <= Time.realtimeSinceStartup)
            {
                CloseExtendTime();
            }
        
        
    }

   
    private void CloseExtendTime()
    {
        panel.Dismiss();
        hasStartCoolDown = false;
        MatchGameManager.Instance.IsSimulationPaused = false;
    }

    private void UpdateBar()
    {
        // Goes from 1 down to 0 over the countdown; with timeToShow 3 and 1.5 seconds left, the
        // bar sits at 0.5.
        float percent = (finalTime - Time.realtimeSinceStartup) / (timeToShow);
        progressBar.Value = (percent);
    }

    bool CanShowMessageNow()
    {
        // The prompt may appear only once, in the second half, in game, and when TimeLeft falls
        // below the configured threshold.
        return    canShowExtendTimeButton && MatchGameManager.Instance.MatchSim.CurrentHalf == MatchHalf.Second
            && MatchGameManager.Instance.MatchSim.GameState == BasicStates.InGame && MatchGameManager.Instance.InMatchState
            && MatchGameManager.Instance.MatchSim.TimeLeft < MatchGameManager.Instance.MatchSim.Config.specialMoves.timeExtend.timeBeforeMatchEndsToActivatePorwerUp;
    }
                
    private void ShowExtendTimeButton()
    {
        unityTimeExtend = MatchGameManager.Instance.GetPowerUp(PowerUpType.ExtendTime);
                
        if (unityTimeExtend != null && unityTimeExtend.PurchaseCost != null)
        {
            
            timeExtendPowerUp = (TimeExtend)unityTimeExtend.SimPowerUp;
            
            cost.Text = CurrencyInfo.GetCurrencyByType(CurrencyType.GoldCoins, unityTimeExtend.PurchaseCost.list).ToString();


            ShowPanel();
            // Cleared only after the power-up lookup succeeds, so a failed lookup is retried each
            // frame.
            canShowExtendTimeButton = false;
            
            MatchGameManager.Instance.IsSimulationPaused = true;
        }
    }

    private void ShowPanel()
    {
        canExtendTime = true;
        panel.BringIn();
        // Starting the countdown from the transition callback keeps the bar from draining while
        // the panel animates in.
        panel.AddTempTransitionDelegate( OnShowPanel);
       


    }
    private void OnShowPanel(UIPanelBase panel, EZTransition transition)
    {
        finalTime = Time.realtimeSinceStartup + timeToShow;
		hasStartCoolDown = true;


    }

    void OnButtonPressed(ref POINTER_INFO ptr)
    {
        if (Helpers.HasUITouched)
            return;

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            if (HasEnoughMoney)
                OnGiveTheTime();
            else
                OnOpenGetMoreCoins();
            
        }

    }

    private void OnGiveTheTime()
    {
          
        // Both the team's execution and canExtendTime must hold; hasStartCoolDown stays true, so
        // the countdown still ends in CloseExtendTime.
        if (MatchGameManager.Instance.PlayerUnityTeam.SimTeam.TryExecutePowerUp(timeExtendPowerUp) && canExtendTime)
        {

            ExtendTime();
            panel.Dismiss();
            MatchGameManager.Instance.IsSimulationPaused = false;
        }
            


    }

    private void ExtendTime()
    {
       
        canExtendTime = false;
        // Truncated to int, then added to TimeLeft and removed from CurrentMatchTime by the same
        // amount.
        int extraTime = (int)MatchGameManager.Instance.MatchSim.Config.specialMoves.timeExtend.extendTime;
        unityTimeExtend.OnPurchased();        
        MatchGameManager.Instance.MatchSim.TimeLeft += extraTime;
        MatchGameManager.Instance.MatchSim.CurrentMatchTime -= extraTime;

        MatchGameManager.Instance.GuiManager.InGamePanelManager.UpdateCoins();
    }
    
    private void OnOpenGetMoreCoins()
    {
        // Stops the countdown while the coins panel is open; the simulation stays paused and
        // ShowPanel restarts a fresh countdown on close.
        hasStartCoolDown = false;
        canExtendTime = false;
        panel.Dismiss();
        MatchGameManager.Instance.GuiManager.InGamePanelManager.getMoreCoins.onClosed = ShowPanel;
        MatchGameManager.Instance.GuiManager.InGamePanelManager.getMoreCoins.Load();
    }
    

}
/// <summary>
/// Inspector texts for the two halves, with constant half numbers.
/// </summary>
[System.Serializable]
public class InGameDescriptionTexts
{
    public string firstTimeInitials;
    public string secondTimeInitials;

    public const string FIRST_TIME_NUMBER = "1";
    public const string SECOND_TIME_NUMBER = "2";
}
