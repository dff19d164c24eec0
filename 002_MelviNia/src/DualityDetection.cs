/*
 * Shows two account summaries side by side so the player picks which one to keep: A is the account
 * held in GlobalParams, B comes from the SessionInformation passed in. Each button reports the
 * choice through selectedOption and then removes the panel.
 */
using System;
using System.Collections;
using UnityEngine;


[Serializable]
public class dualityData {

    public SpriteText level;
    public SpriteText silverCoins;
    public SpriteText goldCoins;
    public SpriteText progress;
}

public class DualityDetection : MonoBehaviour {
    
    /// <summary>
    /// Receives (selected user id, discarded user id); ConnectorSocialNetworkHelper points it at
    /// its ResolveDuality.
    /// </summary>
    public Action<string, string> selectedOption;

    public dualityData infoA;
    public dualityData infoB;

    public UIButtonFlex selectedInfoA;
    public UIButtonFlex selectedInfoB;

    public void SetDualityData(SessionInformation info) {

        infoA.level.Text = GameData.PlayerDataUtilities.ReturnLevel(GlobalParams.Instance.UserXP).ToString();
        infoA.silverCoins.Text = GlobalParams.Instance.SilverCoins.ToString();
        infoA.goldCoins.Text = GlobalParams.Instance.GoldCoins.ToString();

        infoB.level.Text = GameData.PlayerDataUtilities.ReturnLevel(info.xp).ToString();
        infoB.silverCoins.Text = CurrencyInfo.GetCurrencyByType(CurrencyType.SilverCoins, info.userCurrencies.list).ToString();
        infoB.goldCoins.Text = CurrencyInfo.GetCurrencyByType(CurrencyType.GoldCoins, info.userCurrencies.list).ToString();

        // Choosing A keeps GlobalParams' user and discards info.userId; the B button passes the
        // same two ids the other way round.
        selectedInfoA.OnPressDelegate = () => {
            if(selectedOption != null)
                selectedOption(GlobalParams.Instance.UserID, info.userId);

            StartCoroutine(DestroyObject());
        };

        selectedInfoB.OnPressDelegate = () => {

            if(selectedOption != null)
                selectedOption(info.userId, GlobalParams.Instance.UserID);

            StartCoroutine(DestroyObject());
        };
    }

    /// <summary>
    /// Waits one frame so the destruction does not run inside the press delegate that started it.
    /// </summary>
    private IEnumerator DestroyObject() {
        yield return null;
        DestroyImmediate(this.gameObject);
    }

}
