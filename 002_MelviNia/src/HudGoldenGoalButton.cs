/*
 * Shows a gold-coin golden goal button on the HUD while the player's team owns the ball, and walks
 * it through a small state machine. Each frame, Update first shrinks the cooldown fill. Then, only
 * during possession, it checks for coin changes, advances the state and pulses the active icon.
 * The Init state keeps looking up the power-up until one with a purchase cost exists. A tap while
 * Enabled either executes the power-up and enters Cooldown, or pauses the simulation behind a
 * get-more-coins panel. SetState records the previous state, and the Disabled and Enabled rules
 * depend on it.
 */
using UnityEngine;
using MelviNia.GameSimulation;

[AddComponentMenu("Talvania/UI/Hud Golden Goal Button")]
public class HudGoldenGoalButton : MonoBehaviour
{
    /// <summary>
    /// Enabled has no per-frame handler in ManagesButtonStates, so it only leaves through a
    /// successful tap or SetEnabled.
    /// </summary>
    private enum GoldenGoalButtonState
    {
        Init,
        Enabled,
        Disabled,
        Cooldown
    }

    [SerializeField] private UISSSButton activationButton;
    [SerializeField] private SimpleSprite enabledIcon;
    [SerializeField] private SimpleSprite disabledIcon;
    [SerializeField] private SimpleSprite activeIcon;
    [SerializeField] private UIPanel enabledIconPanel;
    /// <summary>
    /// Tint for the enabled icon while its fill grows during cooldown.
    /// </summary>
    [SerializeField] private Color cooldownEnabledIconColor;
    [SerializeField] private SpriteText number;
    [SerializeField] private UIPanel panelActiveButton;
    [SerializeField] private UIPanel panelInactiveButton;
    /// <summary>
    /// Real-time seconds the active icon keeps pulsing after the button is shown enabled.
    /// </summary>
    [SerializeField] private float animationTime = 3.7f;

    private IUseGoldenGoalService useGoldenGoldService;
    private UnityPowerUp unityGoldenGoal;
    private GoldenGoal goldenGoal;
    private GoldenGoalButtonState state;
    /// <summary>
    /// Starting at Disabled means a first SetState(Enabled) is downgraded to Disabled if the golden
    /// goal is already being executed.
    /// </summary>
    private GoldenGoalButtonState prevState = GoldenGoalButtonState.Disabled;
    private Color transitionColor = Color.white;

    private Color enabledColor;
    /// <summary>
    /// Full width and pixel width are captured in Start so cooldown can scale the fill from zero
    /// back to full size.
    /// </summary>
    private float filledIconSpriteWidth;
    private float filledIconSpritePixelDimensionX;
    /// <summary>
    /// Cached coin total; CheckGoldCoinsPurchase refreshes the cost label only when the global
    /// total differs from it.
    /// </summary>
    private int playerGoldCoins;
    private bool isAnimationTime = false;
    /// <summary>
    /// Time.realtimeSinceStartup value at which the pulse stops.
    /// </summary>
    private float animationElapseTo;

    void Start()
    {
        // Captured before any state change alters the sprite; ShowButtonEnabled restores these
        // values.
        enabledColor = enabledIcon.color;
        filledIconSpriteWidth = enabledIcon.width;
        filledIconSpritePixelDimensionX = enabledIcon.pixelDimensions.x;
        playerGoldCoins = GlobalParams.Instance.GoldCoins;
        // Kept hidden until the Init state finds the power-up and switches to Enabled.
        enabledIconPanel.Dismiss();
        activationButton.AddInputDelegate(GoldenGoalPressed);
        AddEventsToExcecuteGoldenGoal();
    }

    private void AddEventsToExcecuteGoldenGoal()
    {
        useGoldenGoldService = IUseGoldenGoalService.CreateService();

        if (SoltatoPlatform.Instance != null)
        {
            // Closing that interface resumes the simulation; the handler is removed again in
            // OnDestroy.
            SoltatoPlatform.Instance.zqInterfaceClosed += ContinueGame;
        }
    }

    private void OnDestroy()
    {
        if (SoltatoPlatform.Instance != null)
        {
            SoltatoPlatform.Instance.zqInterfaceClosed -= ContinueGame;
        }
    }

    void Update()
    {
        // Runs before the possession check, so the fill keeps tracking the cooldown while the
        // inactive panel is showing.
        UpdateCooldown();

        // Without possession the state machine is not advanced at all, so Init cannot resolve
        // before the player's team first holds the ball.
        if (MatchGameManager.Instance.GameSim.Ball.OwnerTeam == MatchGameManager.Instance.MatchSim.PlayerSimTeam)
        {
            ActiveButton();
        }
        else
        {
            DesactiveButton();
        }
    }

    private void ActiveButton()
    {
        panelActiveButton.BringIn();
        panelInactiveButton.Dismiss();

        CheckGoldCoinsPurchase();
        ManagesButtonStates();
        AnimateColor();
    }

    private void DesactiveButton()
    {
        panelInactiveButton.BringIn();
        panelActiveButton.Dismiss();
    }

    private void ManagesButtonStates()
    {
        switch (state)
        {
            case GoldenGoalButtonState.Disabled: ManageStateDisable(); break;
            case GoldenGoalButtonState.Cooldown: ManageCooldownState(); break;
            case GoldenGoalButtonState.Init: ManageInitialState(); break;
        }
    }

    private void ManageCooldownState()
    {
        // A player executing the golden goal moves the button to Disabled with prevState Cooldown,
        // and ManageStateDisable returns it here once execution ends.
        if (goldenGoal.ExecutingPlayer != null)
        {
            SetState(GoldenGoalButtonState.Disabled);
            return;
        }

        // Stays in Cooldown until the simulation's remaining cooldown reaches zero or below.
        if (!(goldenGoal.CurrentCoolDownTimeLeft <= 0.0f)) return;
        SetState(GoldenGoalButtonState.Enabled);
    }

    private void ManageStateDisable()
    {
        // Only a Disabled state entered from Cooldown resumes by itself; one set through
        // SetEnabled(false) waits for SetEnabled(true).
        if (prevState == GoldenGoalButtonState.Cooldown && goldenGoal.ExecutingPlayer == null)
        {
            SetState(GoldenGoalButtonState.Cooldown);
        }
    }

    private void ManageInitialState()
    {
        // Retried every possessed frame while in Init; a power-up without a purchase cost is
        // treated as not found.
        unityGoldenGoal = MatchGameManager.Instance.GetPowerUp(PowerUpType.GoldenGoal);

        if (unityGoldenGoal != null && unityGoldenGoal.PurchaseCost != null)
        {
            goldenGoal = (GoldenGoal)unityGoldenGoal.SimPowerUp;
            SetNumberOfAvailableGoldenGoals();
            SetState(GoldenGoalButtonState.Enabled);
        }
    }

    private void AnimateColor()
    {
        if(isAnimationTime)
        {
            if (Time.realtimeSinceStartup < animationElapseTo)
            {
                StartAnimation();
            }
            else
            {
                StopAnimation();
            }
        }
    }

    private void StartAnimation()
    {
        // Alpha swings between 0.15 and 1.15, repeating about every 0.63 seconds, because
        // |sin(5t)| has period π/5.
        transitionColor.a = 0.15f + Mathf.Abs(Mathf.Sin(Time.time * 5f));
        activeIcon.SetColor(transitionColor);
    }

    private void StopAnimation()
    {
        isAnimationTime = false;
        transitionColor.a = 0;
        activeIcon.SetColor(transitionColor);
    }

    public void SetEnabled(bool flag)
    {
        // The Enabled request can still be downgraded to Disabled by SetState's execution check.
        if (flag) SetState(GoldenGoalButtonState.Enabled);
        else SetState(GoldenGoalButtonState.Disabled);
    }

    private void CheckGoldCoinsPurchase()
    {
        if (playerGoldCoins != GlobalParams.Instance.GoldCoins)
        {
            playerGoldCoins = GlobalParams.Instance.GoldCoins;

            SetNumberOfAvailableGoldenGoals();
        }
    }

    private void UpdateCooldown()
    {
        if (state != GoldenGoalButtonState.Cooldown) return;

        // Fraction of cooldown remaining, inverted into the fill fraction; with CoolDown 10 and 4
        // left, percent is 0.4 and the icon is drawn at 0.6 of full width.
        float percent = goldenGoal.CurrentCoolDownTimeLeft / goldenGoal.CoolDown;
        float newPercent = 1 - percent;

        enabledIcon.width = filledIconSpriteWidth * newPercent;
        enabledIcon.SetPixelDimensions(new Vector2(filledIconSpritePixelDimensionX * newPercent, enabledIcon.pixelDimensions.y));
        enabledIcon.Color = cooldownEnabledIconColor;

        // The active overlay stays hidden for the whole cooldown.
        activeIcon.Hide(true);

        enabledIcon.UpdateUVs();
        enabledIcon.UpdateCamera();
    }

    #region Actions
    private void GoldenGoalPressed(ref POINTER_INFO ptr)
    {
        // Ignores input already consumed by another UI element.
        if (Helpers.HasUITouched) return;

        // Only a tap while Enabled counts; Cooldown, Disabled and Init ignore presses.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && state == GoldenGoalButtonState.Enabled)
        {
            TryGoldenGoal();
        }
    }

    private void TryGoldenGoal()
    {
        // The tutorial skips the coin check and starts no use service.
        if (MatchGameManager.Instance.MatchSim.MatchType == MatchTypesEnum.TutorialMatch)
        {
            ExecuteGoldenGoal();
            return;
        }

        if (unityGoldenGoal.PurchaseCost.GoldCoins <= GlobalParams.Instance.GoldCoins)
        {
            if (ExecuteGoldenGoal())
            {
                // The service gets the cost only when the simulation actually accepted the
                // power-up.
                useGoldenGoldService.StartService(this, unityGoldenGoal.PurchaseCost.GoldCoins);
            }
        }
        else
        {
            // Not enough coins: nothing is executed and the simulation pauses until the coins
            // panel closes.
            ExecuteGetMoreCoinsToBuy();
        }
    }

    private bool ExecuteGoldenGoal()
    {
        // If the team refuses the execution, nothing is marked purchased and the state is left
        // unchanged.
        if (MatchGameManager.Instance.PlayerUnityTeam.SimTeam.TryExecutePowerUp(goldenGoal))
        {
            unityGoldenGoal.OnPurchased();
            // Resyncs the cache so CheckGoldCoinsPurchase does not repeat the label refresh next
            // frame.
            playerGoldCoins = GlobalParams.Instance.GoldCoins;
            SetNumberOfAvailableGoldenGoals();
            SetState(GoldenGoalButtonState.Cooldown);
            return true;
        }
        return false;
    }

    private void ExecuteGetMoreCoinsToBuy()
    {
        // Both this callback and the platform's zqInterfaceClosed event resume the simulation.
        MatchGameManager.Instance.GuiManager.InGamePanelManager.getMoreCoins.onClosed = () => ContinueGame();
        MatchGameManager.Instance.GuiManager.InGamePanelManager.getMoreCoins.Load();
        MatchGameManager.Instance.IsSimulationPaused = true;
    }

    private void ContinueGame()
    {
        MatchGameManager.Instance.IsSimulationPaused = false;
    }

    #endregion

    #region States

    /// <summary>
    /// Init falls through to default and returns without touching prevState or state; the other
    /// three states record the old state as prevState.
    /// </summary>
    private void SetState(GoldenGoalButtonState newState)
    {
        switch (newState)
        {
            case GoldenGoalButtonState.Enabled:
                // goldenGoal can still be null here when SetEnabled(true) runs before Init
                // resolved.
                if (prevState == GoldenGoalButtonState.Disabled && goldenGoal != null && goldenGoal.ExecutingPlayer != null)
                {
                    newState = GoldenGoalButtonState.Disabled;
                    ShowButtonEnabled(false);
                }
                else
                {
                    ShowButtonEnabled(true);
                }
                break;
            case GoldenGoalButtonState.Disabled:
                // Turns the component back on so Update keeps driving the button.
                enabled = true;
                ShowButtonEnabled(false);
                break;
            case GoldenGoalButtonState.Cooldown:
                enabled = true;
                // Cooldown starts from the full icon; UpdateCooldown shrinks it to the fill
                // fraction in the same or next frame.
                ShowButtonEnabled(true);
                break;
            default:
                return;
        }

        prevState = state;
        state = newState;
    }

    private void ShowButtonEnabled(bool showEnabled)
    {
        if (showEnabled)
        {
            enabledIcon.width = filledIconSpriteWidth;
            enabledIcon.SetPixelDimensions(new Vector2(filledIconSpritePixelDimensionX, enabledIcon.pixelDimensions.y));
            enabledIcon.Color = enabledColor;
            enabledIconPanel.BringIn();
            enabledIcon.UpdateUVs();
            enabledIcon.UpdateCamera();
            activeIcon.Hide(false);
            // Opens the pulse window; AnimateColor closes it once realtimeSinceStartup passes this
            // deadline.
            animationElapseTo = Time.realtimeSinceStartup + animationTime;
            isAnimationTime = true;
            transitionColor.a = 1;
            activeIcon.SetColor(transitionColor);
        }
        else
        {
            activeIcon.Hide(true);
            enabledIconPanel.Dismiss();
        }
    }

    #endregion

    /// <summary>
    /// The label shows the purchase cost in coins rather than a count, and also refreshes the
    /// in-game coin display.
    /// </summary>
    private void SetNumberOfAvailableGoldenGoals()
    {
        if (unityGoldenGoal == null || unityGoldenGoal.PurchaseCost == null) return;
        int value = unityGoldenGoal.PurchaseCost.GoldCoins;

        if (value == 0)
        {
            number.Text = string.Empty;
        }
        else
        {
            // Caps the label at three digits, so a cost of 1500 shows as 999.
            if (value > 999) value = 999;

            MatchGameManager.Instance.GuiManager.InGamePanelManager.UpdateCoins();
            number.Text = value.ToString();
        }
    }
}
