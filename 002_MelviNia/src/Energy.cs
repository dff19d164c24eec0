using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Controller for the player stamina.
/// </summary>
public class Energy : MonoBehaviour
{
    /// <summary>
    /// Singleton instance.
    /// </summary>
    public static Energy Instance
    {
        get;
        private set;
        
    }

    /// <summary>
    /// Energy Bar is full notification text when applicable.
    /// </summary>
    public string energyBarFullKey = null;

    public string purchasedTitleKey = "POP_UP_PURCHASE_COMPLETE_TITLE";
    public string purchasedLabelKey = "POP_UP_PURCHASED";

    ObtainEnergyRechargeCostService obtainRechargeCostService;
    BuyEnergyService buyRechargeEnergyService;

    public string energyLabel = "TOP_BAR_ENERGY";

    /// <summary>
    /// Current amount of energy.
    /// </summary>
    public int Amount
    {
        get
        {
            return amount;
        }
        private set
        {
            // Stored values stay within 0..MaxEnergyAmount. With a max of 10, setting 13 stores 10
            // and setting -2 stores 0.
            amount = Mathf.Clamp(value, 0, MaxEnergyAmount);
        }
    }
    /// <summary>
    /// -1 means no data has arrived yet, and OnApplicationPause skips until then. The clamp means
    /// it can never return to -1 after UpdateData.
    /// </summary>
    private int amount = -1;

    /// <summary>
    /// Energy bar filled percentage.
    /// </summary>
    public float BarFillPct
    {
        get
        {
            // Example: 4 of 10 units gives 0.4.
            return Amount / (float)MaxEnergyAmount;
        }
    }

    /// <summary>
    /// <c>true</c> if the bar is full.
    /// </summary>
    public bool IsBarFull
    {
        get
        {
            return Amount >= MaxEnergyAmount;
        }
    }

    /// <summary>
    /// Energy recovery interval in seconds.
    /// </summary>
    private int recoveryInterval = -1;

    /// <summary>
    /// Time until the next recovery.
    /// </summary>
    public float NextRecoveryTime
    {
        get
        {
            return nextRecoveryTime;
        }
        private set
        {
            nextRecoveryTime = value;
        }
    }
    /// <summary>
    /// Absolute time on the Time.realtimeSinceStartup clock, not a countdown.
    /// </summary>
    private float nextRecoveryTime = -1f; 

    /// <summary>
    /// Time until all the energy has been recovered.
    /// </summary>
    private float FullRecoveryTime
    {
        get
        {
            // Result is in seconds from now. Example: next unit at 1000, interval 240, 7 of 10
            // units, now 900 gives 1000 + 2*240 - 900 = 580.
            return NextRecoveryTime + (MaxEnergyAmount - Amount - 1) * recoveryInterval - Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Max amount of energy units.
    /// </summary>
    public int MaxEnergyAmount
    {
        get;
        private set;
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Updates the energy info.
    /// </summary>
    /// <param name="data"> Up-to-date energy info.</param>
    public void UpdateData(EnergyInfo data)
    {
        MaxEnergyAmount = data.maxEnergy;
        recoveryInterval = data.recoveryInterval;

        // The server sends seconds remaining. They are turned into an absolute time on the local
        // realtime clock, truncated to whole seconds.
        NextRecoveryTime = data.timeLeftForNextRecovery + (int)Time.realtimeSinceStartup;
        // Amount is set after MaxEnergyAmount, so the clamp uses the new maximum.
        Amount = data.amount;

        StartRecoveryTimer();
    }

    private void OnApplicationPause(bool _paused)
    {
        if (amount < 0) return;

        if (!_paused)
        {
            // On resume, the pending "bar full" notice is cancelled and the units earned while
            // paused are caught up.
            Helpers.CancelLocalNotification(Language.Get(energyBarFullKey), 0);

            OnTimeChanged();
        }
        else
        {
            // On pause, a notice is scheduled for the moment the bar fills, truncated to whole
            // seconds.
            if (!IsBarFull)
                Helpers.ScheduleLocalNotification(Language.Get(energyBarFullKey),
                                                (int)FullRecoveryTime,
                                                0);
        }
    }

    /// <summary>
    /// Called ever second. Sync the energy bar remaining time.
    /// </summary>
    public void OnTimeChanged()
    {
        float realtimeSinceStartup = Time.realtimeSinceStartup;

        if (NextRecoveryTime < realtimeSinceStartup)
        {
            // Integer division. Example: next at 1000, interval 240, now 1500 gives 1 + 500/240 =
            // 3 units, and the next time moves to 1720.
            int count = 1 + (int)(realtimeSinceStartup - NextRecoveryTime) / recoveryInterval;

            Amount += count;
            // Once full, NextRecoveryTime stays in the past, and the clamp drops any extra units.
            if (!IsBarFull)
                NextRecoveryTime += count * recoveryInterval;
        }

        StartRecoveryTimer();
    }

    /// <summary>
    /// Starts the recovery timer.
    /// </summary>
    private void StartRecoveryTimer()
    {
        if (!IsBarFull)
        {
            // Cancelling first keeps a single RecoverEnergy queued.
            if (IsInvoking(Helpers.NameOf(RecoverEnergy)))
                CancelInvoke(Helpers.NameOf(RecoverEnergy));
                
            Invoke(Helpers.NameOf(RecoverEnergy), NextRecoveryTime - Time.realtimeSinceStartup);
        }
    }

    /// <summary>
    /// Recovers the energy.
    /// </summary>
    private void RecoverEnergy()
    {
        Amount += 1;
        if (!IsBarFull)
        {
            NextRecoveryTime = Time.realtimeSinceStartup + recoveryInterval;
            // Chains itself one interval at a time and stops once the bar is full.
            Invoke(Helpers.NameOf(RecoverEnergy), recoveryInterval);
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Shows the low energy message box.
    /// </summary>
    public void ShowLowEnergyMessage()
    {
        AlertMessage.Instance.Show(AlertMessage.Instance.refillEnergy);
        AlertMessage.Instance.refillEnergy.buttonAccept.TempPressDelegate = ShowEnergyRechargePopup;
    }

    /// <summary>
    /// Shows the energy recharge popup.
    /// </summary>
    public void ShowEnergyRechargePopup()
    {
        // No cost request is made when the bar is already full.
        if (IsBarFull)
            return;

        obtainRechargeCostService = new ObtainEnergyRechargeCostService();
        obtainRechargeCostService.SucceededEvent = ObtainEnergyRechargeCostServiceSucceeded;
        obtainRechargeCostService.StartService(this);
    }

    /// <summary>
    /// Holds the info about the recharge cost.
    /// </summary>
    private void ObtainEnergyRechargeCostServiceSucceeded()
    {
        EnergyRechargeCost info = (EnergyRechargeCost)obtainRechargeCostService.Info;

        AlertMessage.Instance.buyEnergy.barPercentageValue = this.BarFillPct;

        int cost = CurrencyInfo.GetCurrencyByType(CurrencyType.GoldCoins, info.energyRechargeCosts);
        AlertMessage.Instance.buyEnergy.fillCost = cost.ToString();

        AlertMessage.Instance.Show(AlertMessage.Instance.buyEnergy);

        // Rounded up to whole minutes. Example: 580 s gives 9.67, shown as 10.
        int remainingMinutes = Mathf.CeilToInt(FullRecoveryTime / 60);
        AlertMessage.Instance.ReplaceTextInDeclineBtn(Language.Get(AlertMessage.Instance.buyEnergy.buttonDecline.label).Replace("{X}", remainingMinutes.ToString()));

        AlertMessage.Instance.buyEnergy.buttonAccept.TempPressDelegate = () =>
        {
            // Fullness is checked again at press time, since recovery may have finished while the
            // popup was open.
            if (!IsBarFull)
            {
                if (cost <= GlobalParams.Instance.GoldCoins)
                {
                    BuyEnergyRecargePopup(cost);
                }
                else
                {
                    StartCoroutine(GetMoreMoneyToBuyEnergy());
                }
            }
        };
    }

    /// <summary>
    /// Hold the player for getting more cash to buy energy
    /// </summary>
    private IEnumerator GetMoreMoneyToBuyEnergy()
    {
        // The alert appears one frame later, after the current press handler has returned.
        yield return null;

        AlertMessage.Instance.Show(AlertMessage.Instance.notEnoughCash);
        AlertMessage.Instance.notEnoughCash.buttonAccept.TempPressDelegate = () =>
            {
                MainMenuManager.Instance.topBar.SetSelectedButton(3);                 
            };
    }


    /// <summary>
    /// Player buy energy through popup.
    /// </summary>
    void BuyEnergyRecargePopup(int cost)
    {
        // Gold is checked again before the purchase request is sent.
        if (cost <= GlobalParams.Instance.GoldCoins)
        {
            buyRechargeEnergyService = new BuyEnergyService();
            buyRechargeEnergyService.SucceededEvent = OnBuyEnergyServiceSucceeded;
            buyRechargeEnergyService.StartService(this);
        }
        else
        {
            StartCoroutine(GetMoreMoneyToBuyEnergy());
        }
    }

    /// <summary>
    /// Called when buying energy service succeeds.
    /// </summary>
    private void OnBuyEnergyServiceSucceeded()
    {
        buyRechargeEnergyService.SucceededEvent -= OnBuyEnergyServiceSucceeded;

        AlertMessage.Instance.Show(AlertMessage.Instance.energyPurchased);

        MetricHelpers.TrackItemPurchase("Energy","Refill");
    }



}
