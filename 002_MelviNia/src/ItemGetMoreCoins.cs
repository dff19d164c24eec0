/*
 * Product row in the coin store list. Assigning Product fills its price button, description,
 * colours and discount badge, and pressing the button passes the product to OnPurchaseItem.
 */
using UnityEngine;
using System;
using MelviNia.Config;

[RequireComponent (typeof (UIListItemContainer))]
public class ItemGetMoreCoins : MonoBehaviour {
    
    public UIButtonFlex button;
    public TalvaniaSpriteText description;
    public SimpleSprite silverDescriptionBg;
    public SimpleSprite goldDescriptionBg;
    
    public SimpleSprite itemIcon;
    
    public UIPanel discountBadgePanel;
    public SpriteText discountBadgeTextTop;
    public SpriteText discountBadgeTextBottom;
    
    [SerializeField]
    private string buyLocalizatedKey;
    [SerializeField]
    private SimpleSprite iconGoldCoin;
    
    public Action<IAPProduct> OnPurchaseItem;
    
    private IAPProduct product;
    private int totalCoinsToGive;
    private int price;
    /// <summary>
    /// Divisor for the Discount calculation; Discount resets it to 10 for gold and 100 for silver
    /// on every read.
    /// </summary>
    private int differenceNumber = 100;
    
    public IAPProduct Product {
        get {
            return this.product;
        }
        
        set {
            this.product = value;
            this.Init();
        }
    }
    
    /// <summary>
    /// The division by differenceNumber is integer division, done before conversion to float. For a
    /// gold row, 100 coins gives 10 and returns 0. With 250 coins and a price of 20, 20 / 25 * 10
    /// gives 8.
    /// </summary>
    private float Discount {
        get {
            if(product.type == CurrencyType.GoldCoins)
            {
                this.differenceNumber = 10; 
            }
            else
            {
                this.differenceNumber = 100; 
            }
            
            float theoreticalPrice = this.totalCoinsToGive / differenceNumber;
            if(theoreticalPrice == 10)
            {
                return 0;
            }
            // Silver example: 1500 coins / 100 = 15, and a price of 30 gives 30 / 15 * 10 = 20.
            float realPrice = this.price / theoreticalPrice * 10;
            return realPrice;
        }
    }
    
    /// <summary>
    /// Order matters. SetProductInformation sets the price text that SetProductType appends to and
    /// the description that GetTotalCoinsToGive parses. SetDiscountBadge needs both the price and
    /// the coin count.
    /// </summary>
    private void Init()
    {
        SetProductInformation();
        SetProductType();
        GetTotalCoinsToGive();
        SetDiscountBadge();
    }
    
    /// <summary>
    /// Takes the first word of the description with commas removed, so 1,500 coins gives 1500;
    /// int.Parse throws if that word is not a number.
    /// </summary>
    private void GetTotalCoinsToGive()
    {
        string coinDescription = this.description.Text;
        string[] descriptionsWords = coinDescription.Split(' ');
        string amount = descriptionsWords[0].Replace(",", string.Empty);
        this.totalCoinsToGive = int.Parse(amount);
    }
    
    private void SetProductType()
    {
        SetVisibilityGoldCoinIcon();
        
        // Appends a localized suffix to the price text, and each type hides the other type's
        // description background.
        if(product.type == CurrencyType.GoldCoins)
        {
            string localizatedKey = Language.Get("GET_MORE_COINS_TAB_RMB");
            this.button.spriteText.Text += localizatedKey;
            this.description.SetColor(Color.black);
            this.silverDescriptionBg.SetSize(0,0);
        }
        else
        {
            string localizatedKey = Language.Get("GET_MORE_COINS_TAB_GOLD");
            this.button.spriteText.Text += localizatedKey;
            this.description.SetColor(Color.white);
            this.goldDescriptionBg.SetSize(0,0);
        }
    }
    
    private void SetVisibilityGoldCoinIcon()
    {
        // Only silver rows in a Chinese build keep the gold coin icon.
        if(product.type == CurrencyType.GoldCoins || !GlobalParams.Instance.IsBuildForChinese)
        {
            this.iconGoldCoin.SetSize(0,0);
        }
    }
    
    private void SetProductInformation()
    {
        // The price string must be a whole number, or int.Parse throws; priceString is what the
        // button shows.
        this.price = int.Parse(product.price);
        this.button.spriteText.Text = product.priceString;
        
        if(product.hasTraductionInfo)
        {
             description.Text = product.description;
        }
        else
        {
            description.RefreshLocalizatedText(product.productIdentifier.ToString());
        }
        
    }

    private void Awake()
    {
        this.button.OnPressDelegate = OnPressPurchase;
    }

    private void OnPressPurchase()
    {
        if (OnPurchaseItem != null)
        {
            OnPurchaseItem(Product);
        }
        
        UnityLogger.LogS("Try to purchase ==== " + Product.description, SupressedLogConfigKey.GameEconomy);
    }

    public void SetIcon(Texture2D _icon)
    {
        this.itemIcon.SetTexture(_icon);
    }
    
    private void SetDiscountBadge()
    {
        // Discount is recomputed on each read; a positive value shows the badge with one decimal
        // place.
        if(this.Discount > 0)
        {
            string badgeText = Language.Get("GET_MORE_COINS_DISCOUNT");
            badgeText = badgeText.Replace("@number", this.Discount.ToString("N1"));
            SetDiscountOnBadge(badgeText);
        }
        else
        {
            this.discountBadgePanel.Dismiss();
        }
    }
    
    private void SetDiscountOnBadge(string text)
    {
        // The first word goes to the top line and the second to the bottom line; any further words
        // are dropped.
        string[] textWords= text.Split(' ');
        if(textWords.Length > 0)
        {
            this.discountBadgeTextTop.Text = textWords[0];
            if(textWords.Length > 1)
            {
                this.discountBadgeTextBottom.Text = textWords[1];
            }
        }
    }
    
}
