/*
 * Drives one shop entry for a wearable product. Assigning Product fills the texts and calls
 * UpdateElement, which decides which buy, wear, preview, lock and check elements are shown from
 * the product's unlock, level, bought and active flags. A button press sets futureItemState,
 * subscribes OnAvatarCreated to AvatarFactory, and raises OnPurchaseItem, OnWear or OnPreview so
 * the owner can act. When the factory reports the avatar built, OnAvatarCreated unsubscribes
 * itself, applies the pending state to the product flags and refreshes the display. Purchases
 * first check the user's balance in GlobalParams and go through an AlertMessage confirmation.
 */
using System;
using UnityEngine;
using GameData;

public class GearItem : MonoBehaviour 
{
    /// <summary>
    /// Lists the pieces that ActivateElement can switch on or off. Preview controls the item's
    /// tap-to-preview input, and BG controls the background shader.
    /// </summary>
    private enum ElementType
    {
        Gold,
        Silver,
        Wear,
        Preview,
        LockBadge,
        NewBadge,
        CheckBadge,
        BG
    }

    /// <summary>
    /// These are raised so the owner performs the purchase, wear or preview. GearItem only updates
    /// its own display, once AvatarFactory reports the avatar rebuilt.
    /// </summary>
    public Action<GearItem, CurrencyType> OnPurchaseItem;
    public Action<GearItem> OnWear;
    public Action<GearItem> OnPreview;
    
    public UIButtonMash goldButton;
    public UIButtonMash silverButton;
    public UIButtonMash wearButton;
    public UIButton itemButton;
    public Shader selectedShader;
    public Shader unselectedShader;
    
    public SimpleSprite background;
    public SimpleSprite orangeLine;
    public SimpleSprite blueLine;
    public SimpleSprite greyLine;
    public SimpleSprite redLine;
    
    public UIPanel goldButtonContainer;
    public UIPanel silverButtonContainer;
    public UIPanel lockedProductPanel;
    public SimpleSprite newBadge;
    public UIPanel checkBadge;
    
    public SpriteText lockedLabelText;
    public SpriteText newLabelText;
    public SpriteText productNameText;
    public SpriteText productDescriptionText;
    
    public SimpleSprite itemIcon;
    
    public Vector2 buttonsSize;
    public Vector2 newBadgeSize;

    private ProductInformation product;

    /// <summary>
    /// Holds the action waiting for the next AvatarCreated callback. UpdateElement resets it to
    /// None, and while it is Preview, OnSetPreview ignores taps.
    /// </summary>
    private GearItemState futureItemState;
    
    public ProductInformation Product
    {
        get
        {
            return product;
        }
        set
        {
            product = value;
            productNameText.Text = product.name.ToUpper();
            productDescriptionText.Text = product.description;
            ActivateElement(ElementType.NewBadge, product.isNew);
            UpdateElement();

            // This runs after UpdateElement because UpdateElement resets futureItemState to None,
            // which would undo the preview state.
            if (product.isActive)
            {
                SetPreviewStateForActiveProduct();
            }

            if (!product.isUnlocked)
            {
                // Fills the @gang placeholder in the lock label. After the first replacement the
                // token is gone, so a later product assignment leaves the text unchanged.
                lockedLabelText.Text = lockedLabelText.Text.Replace("@gang", product.gang);
            }
        }
    }
    /// <summary>
    /// Marks this item as the one being previewed: tap-to-preview is removed and the background
    /// gets the selected shader.
    /// </summary>
    public void SetPreviewStateForActiveProduct()
    {
        futureItemState = GearItemState.Preview;
        itemButton.RemoveInputDelegate(OnSetPreview);
        ActivateElement(ElementType.BG, true);
    }

    public void SetIcon(Texture2D _icon)
    {
        itemIcon.SetTexture(_icon);
    }

    private void OnAvatarCreated(AvatarInformation info, GameObject gameObject)
    {
        // Unsubscribes first, so each subscription reacts only to the first AvatarCreated event
        // after it.
        AvatarFactory.Instance.AvatarCreated -= OnAvatarCreated;
        
        // Wear only sets the active flag. Buy also records the purchase and replaces the price
        // buttons with the check badge; UpdateElement then redraws from the new flags.
        if(futureItemState == GearItemState.Wear)
        {
            product.isActive = true;
            ActivateElement(ElementType.Wear, false);        
        }
        else if(futureItemState == GearItemState.Buy)
        {
            product.alreadyBought = true;
            product.isActive = true;
            ActivateElement(ElementType.Gold, false);
            ActivateElement(ElementType.Silver, false);
            ActivateElement(ElementType.Wear, false);
            ActivateElement(ElementType.CheckBadge, true);
        }
        
        // For Preview the product flags are unchanged and futureItemState stays Preview, so
        // OnSetPreview keeps ignoring taps on this item.
        if(futureItemState != GearItemState.Preview)
            UpdateElement();
            
        // Every outcome ends with this item highlighted and no longer tappable for preview.
        itemButton.RemoveInputDelegate(OnSetPreview);
        ActivateElement(ElementType.BG, true);        
    }

    public void OnSilverPress()
    {
        // Without a purchase handler the press does nothing.
        if(OnPurchaseItem != null)
            BuyProduct(CurrencyType.SilverCoins);
    }

    public void OnGoldPress()
    {
        if(OnPurchaseItem != null)
            BuyProduct(CurrencyType.GoldCoins);
    }

    private void BuyProduct(CurrencyType _coinType)
    {
        // Takes the price in the chosen currency and compares it to the player's balance; an equal
        // balance is enough. A price of 500 with 500 coins shows the confirmation.
        int currency = CurrencyInfo.GetCurrencyByType(_coinType, Product.productCosts);

        if(currency <= GlobalParams.Instance.GetUserCurrencyByType(_coinType))
        {
            MessageDescriptor descriptor = GetMessageDescriptor(_coinType);
            // The purchase starts only when the player accepts the dialog.
            descriptor.buttonAccept.TempPressDelegate = delegate() {
                ConfirmBuyProduct(_coinType);
            };
            
            AlertMessage.Instance.Show(descriptor);
            // The {x} placeholder is replaced with the price after Show, on the label text as Show
            // left it.
            AlertMessage.Instance.labelDescription.Text = AlertMessage.Instance.labelDescription.Text.Replace("{x}", currency.ToString());
        }
        else
        {
            AlertMessage.Instance.Show(AlertMessage.Instance.notEnoughCash);
            // Accepting the not-enough-cash alert sends the player toward the missing currency
            // through NotEnoughCashPressed.
            AlertMessage.Instance.notEnoughCash.buttonAccept.TempPressDelegate = delegate() {
                NotEnoughCashPressed(_coinType);
            };
        }
    }

    private MessageDescriptor GetMessageDescriptor(CurrencyType _coinType)
    {
        if(_coinType == CurrencyType.GoldCoins)
        {
            return AlertMessage.Instance.confirmPurchaseWithGoldCoins;
        }
        else
        {
            return AlertMessage.Instance.confirmPurchaseWithSilverCoins;
        }
    }

    private void ConfirmBuyProduct(CurrencyType _coinType)
    {
        futureItemState = GearItemState.Buy;
        // Subscribes before raising OnPurchaseItem, so an avatar rebuild triggered by the handler
        // still reaches OnAvatarCreated.
        AvatarFactory.Instance.AvatarCreated += OnAvatarCreated;
        OnPurchaseItem(this, _coinType);
    }

    private void NotEnoughCashPressed(CurrencyType currency)
    {
        // Selects the top bar button for the currency that was short: index 3 for gold, 4 for
        // silver.
        if(currency == CurrencyType.GoldCoins)
        {
            MainMenuManager.Instance.topBar.SetSelectedButton(3);
        }
        else if(currency == CurrencyType.SilverCoins)
        {
            MainMenuManager.Instance.topBar.SetSelectedButton(4);
        }
    }

    private void OnPreviewPress()
    {
        if(OnPreview != null)
        {
            AvatarFactory.Instance.AvatarCreated += OnAvatarCreated;

            futureItemState = GearItemState.Preview;
            OnPreview(this);
        }
    }

    private void OnSetPreview(ref POINTER_INFO ptr)
    {
        // Taps are ignored while Helpers.HasUITouched is set.
        if (Helpers.HasUITouched)
        {
            return;
        }

        // Only a tap starts a preview, and not while this item is already the pending preview.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && futureItemState != GearItemState.Preview)
        {
            OnPreviewPress();
        }
    }

    private void OnWearPress()
    {
        if (OnWear != null)
        {
            AvatarFactory.Instance.AvatarCreated += OnAvatarCreated;
            futureItemState = GearItemState.Wear;
            OnWear(this);
        }
    }

    /// <summary>
    /// Shows or hides each element and also sets or clears its press delegate, so a hidden price or
    /// wear button stops responding.
    /// </summary>
    private void ActivateElement(ElementType _element, bool _active)
    {
        switch(_element)
        {
            case ElementType.Gold:
            {
                if(_active)
                {
                    goldButtonContainer.BringIn();
                    goldButton.Text = CurrencyInfo.GetCurrencyByType(CurrencyType.GoldCoins, product.productCosts).ToString();
                    goldButton.OnPressDelegate = OnGoldPress;
                }
                else
                {
                    goldButtonContainer.Dismiss();
                    goldButton.Text = string.Empty;
                    goldButton.OnPressDelegate = null;
                }
                
                break;
            }
            case ElementType.Silver:
            {
                if(_active)
                {
                    silverButtonContainer.BringIn();
                    silverButton.Text = CurrencyInfo.GetCurrencyByType(CurrencyType.SilverCoins, product.productCosts).ToString();
                    silverButton.OnPressDelegate = OnSilverPress;
                }
                else
                {
                    silverButtonContainer.Dismiss();
                    silverButton.Text = string.Empty;
                    silverButton.OnPressDelegate = null;
                }
                
                break;
            }
            case ElementType.Wear:
            {
                // The wear button's own UIPanel is optional; if it is missing, only the delegate
                // changes.
                UIPanel wearPanel = wearButton.GetComponent(typeof(UIPanel)) as UIPanel;
                
                if(_active)
                {
                    if (wearPanel != null)
                    {
                        wearPanel.BringIn();
                    }
                    
                    wearButton.OnPressDelegate = OnWearPress;
                }
                else
                {
                    if (wearPanel != null)
                    {
                        wearPanel.Dismiss();
                    }
                    
                    wearButton.OnPressDelegate = null;
                }
                
                break;
            }
            case ElementType.Preview:
            {
                if(_active)
                {
                    // Both branches reset the background to the unselected shader; only the tap
                    // delegate differs.
                    this.ActivateElement(ElementType.BG, false);
                    itemButton.AddInputDelegate(OnSetPreview);
                }
                else
                {
                    this.ActivateElement(ElementType.BG, false);
                    itemButton.RemoveInputDelegate(OnSetPreview);
                }
                
                break;
            }
            case ElementType.LockBadge:
            {
                if(_active)
                {
                    lockedProductPanel.BringIn();
                }
                else
                {
                    lockedProductPanel.Dismiss();
                }
                
                break;
            }
            case ElementType.NewBadge:
            {
                if(_active)
                {
                    newBadge.SetSize(newBadgeSize.x, newBadgeSize.y);
                    newBadge.UpdateUVs();
                }
                else
                {
                    // The new badge is hidden by shrinking the sprite to zero size and clearing
                    // its label, not through a panel.
                    newLabelText.Text = string.Empty;
                    newBadge.SetSize(0,0);
                    newBadge.UpdateUVs();
                }
                break;
            }
            case ElementType.CheckBadge:
            {
                if(_active)
                {
                    checkBadge.BringIn();
                }
                else
                {
                    checkBadge.Dismiss();
                }
                
                break;
            }
            case ElementType.BG:
            {
                if(_active)
                {
                    background.renderer.material.shader = selectedShader;
                }
                else
                {
                    background.renderer.material.shader = unselectedShader;
                }
                
                break;
            }
                
        }
    }

    public void DeactivateElement()
    {
        // Clears the active flag and redraws, so a bought item goes back to showing its wear
        // button.
        product.isActive = false;
        UpdateElement();
    }

    public void SetInitialStateElement()
    {
        // Applies the selected shader to the background without changing any other element.
        ActivateElement(ElementType.BG, true);
    }

    public void UpdateElement()
    {        
        // Any pending action is dropped whenever the item redraws.
        futureItemState = GearItemState.None;

        // The item counts as locked if the product is not unlocked or the player's level, computed
        // from UserXP, is below requiredlevel. With requiredlevel 5 at level 3, the lock badge
        // shows and every action and preview is turned off.
        if(!product.isUnlocked || product.requiredlevel > GameData.PlayerDataUtilities.ReturnLevel(GlobalParams.Instance.UserXP))
        {
            ActivateElement(ElementType.LockBadge, true);
            ActivateElement(ElementType.Gold, false);
            ActivateElement(ElementType.Silver, false);
            ActivateElement(ElementType.Wear, false);
            ActivateElement(ElementType.CheckBadge, false);
            ActivateElement(ElementType.Preview, false);
        }
        else
        {
            ActivateElement(ElementType.LockBadge, false);
            // isUnlocked is always true in this branch, so tap-to-preview is always enabled here.
            ActivateElement(ElementType.Preview, product.isUnlocked);

            // Bought items show either the check badge (when worn) or the wear button; unbought
            // items show their prices.
            if(product.alreadyBought)
            {
                ActivateElement(ElementType.Gold, false);
                ActivateElement(ElementType.Silver, false);
                
                if(product.isActive)
                {
                    ActivateElement(ElementType.CheckBadge, true);
                    
                    ActivateElement(ElementType.Wear, false);
                }
                else
                {
                    ActivateElement(ElementType.CheckBadge, false);
                    
                    ActivateElement(ElementType.Wear, true);
                }
            }
            else
            {
                UpdateCurrencyButtons();

                ActivateElement(ElementType.Wear, false);
                ActivateElement(ElementType.CheckBadge, false);
            }
        }
    }

    private void UpdateCurrencyButtons()
    {
        bool isGold;
        bool isSilver;
        
        UIPanel goldPanel = goldButton.GetComponent(typeof(UIPanel)) as UIPanel;
        UIPanel silverPanel = silverButton.GetComponent(typeof(UIPanel)) as UIPanel;
        
        // A currency button is shown only when its price is above zero. With gold 0 and silver
        // 300, the gold container is dismissed and the silver one brought in.
        if(CurrencyInfo.GetCurrencyByType(CurrencyType.GoldCoins, product.productCosts)>0)
        {
            isGold = true;
        }
        else
        {
            isGold = false;
        }

        if(CurrencyInfo.GetCurrencyByType(CurrencyType.SilverCoins, product.productCosts)>0)
        {
            isSilver = true;
        }
        else
        {
            isSilver = false;
        }
        
        ActivateElement(ElementType.Gold, isGold);
        ActivateElement(ElementType.Silver, isSilver);

        // Next, the buttons' own UIPanel components, when present, are brought in or dismissed
        // depending on which currencies are available.
        if(isGold)
        {
            if(isSilver)
            {
                if (goldPanel != null)
                {
                    goldPanel.BringIn();
                }
                
                if (silverPanel != null)
                {
                    silverPanel.BringIn();
                }
            }
            else
            {
                if (goldPanel != null)
                {
                    goldPanel.Dismiss();
                }
            }
        }
        else if(isSilver)
        {
            if (silverPanel != null)
            {
                silverPanel.Dismiss();
            }
        }
    }
}
