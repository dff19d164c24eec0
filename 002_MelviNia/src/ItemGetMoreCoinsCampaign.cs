/*
 * Campaign row in the coin store list. Setting CampaignIndex loads that campaign's hashtable from
 * CampaignManager, its label and its logo file. UpdateCampaignData then picks one of two states:
 * cooldown, with the button disabled and a countdown run by Update, or active, where the button
 * reports the index to OnCampaignItem. When the countdown reaches zero, Update calls
 * UpdateCampaignData again to make the row active.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

[RequireComponent (typeof (UIListItemContainer))]
public class ItemGetMoreCoinsCampaign : MonoBehaviour {
    
    public UIButtonFlex button;
    public UIPanel buttonPanel;
    public SpriteText description;
    public SpriteText priceText;
    public SpriteText timeLeft;
    
    public SimpleSprite itemIcon;
    
    public Action<int, ItemGetMoreCoinsCampaign> OnCampaignItem;
    
    public string goldCoinsKey = "DUALITY_DETECTION_GOLD_LABEL";
    public string silverCoinsKey = "DUALITY_DETECTION_SILVER_LABEL";
    public string freeLabelKey = "FREE_LABEL_KEY";
    public string moreCoinsLabelKey = "GET_COINS_CAMPAIGN_ITEM_WAIT_LABEL";
    
    private Hashtable campaign;
    private int campaignIndex = -1;
    /// <summary>
    /// True only while the cooldown has time left; Update does nothing otherwise.
    /// </summary>
    private bool updateTimer;
    
    public int CampaignIndex {
        get {
            return this.campaignIndex;
        }
        
        set {
            this.campaignIndex = value;
            this.SetCampaingData();
        }
    }
    
    private void OnPressCampaign()
    {
        if (OnCampaignItem != null)
        {
            OnCampaignItem(this.CampaignIndex, this);
        }
    }
    
    private void SetCampaingData()
    {
        // A null entry keeps the previously loaded hashtable.
        if(CampaignManager.Instance.campaigns[this.campaignIndex] != null) {
            this.campaign = (Hashtable)CampaignManager.Instance.campaigns[this.campaignIndex];
        }
        this.description.Text = this.campaign["label"].ToString().ToUpper();
        
        // LoadImage replaces the 16x16 placeholder size with the image's own size. The logo path
        // is persistentDataPath/campaigns/<name>/<logo_texture>, and ReadAllBytes throws if the
        // file is missing.
        Texture2D itemIconTexture = new Texture2D(16,16);
        itemIconTexture.LoadImage(File.ReadAllBytes(Application.persistentDataPath + "/campaigns/" + this.campaign["name"] + "/" + this.campaign["logo_texture"]));
        this.itemIcon.SetTexture(itemIconTexture);
        this.itemIcon.UpdateUVs();

        UpdateCampaignData();
    }
    
    public void UpdateCampaignData(){
        if(CampaignManager.Instance.campaigns[this.campaignIndex] != null) {
            this.campaign = (Hashtable)CampaignManager.Instance.campaigns[this.campaignIndex];
        }
        this.updateTimer = false;
        
        // cooldown_time must hold a boxed DateTime, and it is compared against local time.
        DateTime cooldown_time = (DateTime)this.campaign["cooldown_time"];
        TimeSpan timeRemaining = cooldown_time.Subtract(DateTime.Now);
        
        // While cooling down, the row has no press handler, its panel is dismissed, the control is
        // disabled and the price text is cleared.
        if(timeRemaining.TotalSeconds > 0){
            this.updateTimer = true;
            this.button.OnPressDelegate = null;
            this.buttonPanel.Dismiss();
            this.button.controlIsEnabled = false;
            this.priceText.Text = string.Empty;
        }else{
            this.timeLeft.Text = string.Empty;
            this.button.OnPressDelegate = OnPressCampaign;
            this.buttonPanel.BringIn();
            this.button.controlIsEnabled = true;
            // The currency name is parsed case-insensitively from the campaign's currency string.
            CurrencyType currecyType = (CurrencyType)Enum.Parse(typeof(CurrencyType), this.campaign["currency"].ToString(), true);
            
            if(currecyType == CurrencyType.GoldCoins)
            {
                // PT and ES put the currency name before the free label; other languages put it
                // after. For example, an amount of 50 gives 50, currency, free in the first case
                // and 50, free, currency in the second.
                switch (Language.CurrentLanguage())
                {
                    case LanguageCode.PT:
                        this.priceText.Text = this.campaign["redemption_amount"].ToString() + " " + Language.Get(this.goldCoinsKey).ToLower() + " " + Language.Get(this.freeLabelKey);
                        break;

                    case LanguageCode.ES:
                        this.priceText.Text = this.campaign["redemption_amount"].ToString() + " " + Language.Get(this.goldCoinsKey).ToLower() + " " + Language.Get(this.freeLabelKey);
                        break;

                    default:
                        this.priceText.Text = this.campaign["redemption_amount"].ToString() + " " + Language.Get(this.freeLabelKey) + " " + Language.Get(this.goldCoinsKey).ToLower();
                        break;
                }
            }
            else
            {
                switch (Language.CurrentLanguage())
                {
                    case LanguageCode.PT:
                        this.priceText.Text = this.campaign["redemption_amount"].ToString() + " " + Language.Get(this.silverCoinsKey).ToLower() + " " + Language.Get(this.freeLabelKey);
                        break;

                    case LanguageCode.ES:
                        this.priceText.Text = this.campaign["redemption_amount"].ToString() + " " + Language.Get(this.silverCoinsKey).ToLower() + " " + Language.Get(this.freeLabelKey);
                        break;

                    default:
                        this.priceText.Text = this.campaign["redemption_amount"].ToString() + " " + Language.Get(this.freeLabelKey) + " " + Language.Get(this.silverCoinsKey).ToLower();
                        break;
                }
            }
        }
    }
    void Update(){
        if(updateTimer){

            DateTime cooldown_time = (DateTime)this.campaign["cooldown_time"];
            TimeSpan timeRemaining = cooldown_time.Subtract(DateTime.Now);
        
            // Hours and minutes appear only when above zero, and seconds always as two digits: 1h
            // 5m 9s shows 01:05:09, and 42s shows 42.
            if(timeRemaining.TotalSeconds > 0){
                this.timeLeft.Text = Language.Get(this.moreCoinsLabelKey)  + "\n" +
                                     (timeRemaining.Hours > 0 ? timeRemaining.Hours.ToString("D2") + ":" : string.Empty) +
                                     (timeRemaining.Minutes > 0 ? timeRemaining.Minutes.ToString("D2") + ":" : string.Empty) +
                                     timeRemaining.Seconds.ToString("D2");
            }else{
                // With the cooldown over, UpdateCampaignData clears updateTimer and makes the row
                // pressable.
                this.UpdateCampaignData();
            }
        }
    }

}
