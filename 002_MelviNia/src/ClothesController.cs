/*
 * Runs a clothing store with four gear categories (hair, top, bottom, shoes), each with its own
 * scroll list, panel and tab button. Load creates the services and requests the product list for
 * the captain's gender. The service's success callback is Initialize, which shows the current
 * panel, dismisses the other three, and builds the lists. It does this by cloning one GearItem per
 * product and wiring that item's purchase, wear and preview events back here. Tab changes go
 * through the CurrentPanel setter, which moves the button highlight, brings in the panel, reframes
 * the camera and rescans the items for the worn product. Purchase and wear store the item in
 * currentViewedItem and start a service; on success that item replaces the category's active item
 * and the captain avatar is refreshed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ClothesController : PanelInformation
{
	/// <summary>
	/// Raised only when the close button of the purchase-complete alert is tapped, not when the buy
	/// service itself succeeds.
	/// </summary>
	public event Action onBuyGear;

	// lists
	public UIScrollList hairList;
	public UIScrollList topList;
	public UIScrollList bottomList;
	public UIScrollList shoesList;

	// panels
	public UIPanel headPanel;
	public UIPanel topPanel;
	public UIPanel bottomPanel;
	public UIPanel shoesPanel;

	//head gears buttons
	public UIStateButtonFlex headButton;
	public UIStateButtonFlex topTurnButton;
	public UIStateButtonFlex bottomButton;
	public UIStateButtonFlex shoesButton;

    /// <summary>
    /// Template cloned once per product in CreateListItems; each clone must carry both a GearItem
    /// and a UIListItemContainer, because both are fetched from it.
    /// </summary>
    public GearItem listItem;

    /// <summary>
    /// Icons are matched to products by texture name: an icon fits when the product's defaultName
    /// contains that name, ignoring case.
    /// </summary>
    public List<Texture2D> maleHairItemIcons;
    public List<Texture2D> maleChestItemIcons;
    public List<Texture2D> maleLegItemIcons;
    public List<Texture2D> maleShoesItemIcons;
    
    /// <summary>
    /// The female lists are used only when the captain's gender is Female; every other gender uses
    /// the male lists.
    /// </summary>
    public List<Texture2D> femaleHairItemIcons;
    public List<Texture2D> femaleChestItemIcons;
    public List<Texture2D> femaleLegItemIcons;
    public List<Texture2D> femaleShoesItemIcons;

    // Services
    IObtainProductListService obtainProductListService = null;
    IBuyProductService buyProductService = null;
    IAssignProductService assignProductService = null;
    IGetPlayerInfoService getAvatarService = null;

	enum CurrentActiveGearList
	{	
		Hair,
		Top, 
		Bottom,
		Shoes
	}

	/// <summary>
	/// Backing field that starts at the enum default, Hair, so the first Initialize opens the hair
	/// panel.
	/// </summary>
	CurrentActiveGearList currentPanel;

	/// <summary>
	/// Clears currentViewedItem and deselects the old tab before assigning, so the previous button
	/// is unhighlighted; reversing that order would leave it lit. Assigning the same value still
	/// reruns the whole sequence.
	/// </summary>
	CurrentActiveGearList CurrentPanel
	{
		set
		{
			currentViewedItem = null;

			ChangeCurrentActiveButton(currentPanel, false);
			currentPanel = value;
			CurrentActivePanel.BringIn();
			ChangeCurrentActiveButton(currentPanel, true);

			ChangeZoom();
			ResetItemObjects();
		}
		get { return currentPanel; }
	}

	/// <summary>
	/// Maps CurrentPanel to its panel, falling back to headPanel for any value outside the four.
	/// </summary>
	public UIPanel CurrentActivePanel
	{
		get
		{
			switch (CurrentPanel)
			{
				case CurrentActiveGearList.Hair:
					return headPanel;
				case CurrentActiveGearList.Top:
					return topPanel;
				case CurrentActiveGearList.Bottom:
					return bottomPanel;
				case CurrentActiveGearList.Shoes:
					return shoesPanel;
				default:
					return headPanel;
			}
		}
	}

	/// <summary>
	/// Per category, the item previewed last; UpdateLastViewedElement refreshes the old one before
	/// replacing it.
	/// </summary>
	GearItem lastViewedHair;
	GearItem lastViewedTop;
	GearItem lastViewedBottom;
	GearItem lastViewedShoes;

	/// <summary>
	/// Per category, the item whose product is worn; set by ResetItemObjects and replaced after a
	/// buy or wear succeeds.
	/// </summary>
	GearItem activeHair;
	GearItem activeTop;
	GearItem activeBottom;
	GearItem activeShoes;

	/// <summary>
	/// The success handlers read this field rather than a parameter, so it must still hold the
	/// requested item when a service answers.
	/// </summary>
	GearItem currentViewedItem;

	/// <summary>
	/// True from Initialize until Exit; ChangeZoom moves the camera only while it is set.
	/// </summary>
	bool isSectionActive = false;

	public string purchasedLabelKey = "POP_UP_PURCHASED";
	public string purchasedTitleKey = "POP_UP_PURCHASE_COMPLETE_TITLE";

	/// <summary>
	/// Toggles only the given category's tab button; values outside the four do nothing.
	/// </summary>
	void ChangeCurrentActiveButton(CurrentActiveGearList _currentPanel, bool _show)
	{
		switch (_currentPanel)
		{
			case CurrentActiveGearList.Hair:
				headButton.Select(_show);
				break;
			case CurrentActiveGearList.Top:
				topTurnButton.Select(_show);
				break;
			case CurrentActiveGearList.Bottom:
				bottomButton.Select(_show);
				break;
			case CurrentActiveGearList.Shoes:
				shoesButton.Select(_show);
				break;
		}
	}

	/// <summary>
	/// Frames the preview avatar on the bone for the current category: the head at distance 1.25,
	/// and chest, legs or feet at 2.0. Nothing happens while the section is inactive or no preview
	/// avatar exists.
	/// </summary>
	void ChangeZoom()
	{
		if (isSectionActive && MainMenuManager.Instance.Avatars.Preview != null)
		{
			float positionY;
			float distance;

			switch (CurrentPanel)
			{
				case CurrentActiveGearList.Hair:
					positionY = Helpers.GetBoneTransformPositionAdjustedForCamera(MainMenuManager.Instance.Avatars.Preview, BodyPartType.Head);
					distance = 1.25f;
					break;
				case CurrentActiveGearList.Top:
					positionY = Helpers.GetBoneTransformPositionAdjustedForCamera(MainMenuManager.Instance.Avatars.Preview, BodyPartType.Chest);
					distance = 2.0f;
					break;
				case CurrentActiveGearList.Bottom:
					positionY = Helpers.GetBoneTransformPositionAdjustedForCamera(MainMenuManager.Instance.Avatars.Preview, BodyPartType.Legs);
					distance = 2.0f;
					break;
				case CurrentActiveGearList.Shoes:
				default:
					positionY = Helpers.GetBoneTransformPositionAdjustedForCamera(MainMenuManager.Instance.Avatars.Preview, BodyPartType.Feet);
					distance = 2.0f;
					break;
			}
			MainMenuCameraManager.Instance.SetCustomCameraPosition(positionY, distance);
		}
	}

	/// <summary>
	/// Scans only the current category's list. Each item is refreshed, and an item whose product is
	/// active becomes both the active and the last-viewed item and gets the preview state. If
	/// several items are active, the last one in list order wins; if none is, the earlier
	/// references stay.
	/// </summary>
	void ResetItemObjects()
	{
		GearItem obj;

		switch (CurrentPanel)
		{
			case CurrentActiveGearList.Hair:
				for (int i = 0; i < hairList.Count; i++)
				{
					obj = hairList.GetItem(i).gameObject.GetComponent<GearItem>();
					obj.UpdateElement();
					if (obj.Product.isActive)
					{
						activeHair = obj;
						lastViewedHair = obj;

						obj.SetPreviewStateForActiveProduct();
					}
				}
				break;
			case CurrentActiveGearList.Top:
				for (int i = 0; i < topList.Count; i++)
				{
					obj = topList.GetItem(i).gameObject.GetComponent<GearItem>();
					obj.UpdateElement();
					if (obj.Product.isActive)
					{
						activeTop = obj;
						lastViewedTop = obj;

						obj.SetPreviewStateForActiveProduct();
					}
				}
				break;
			case CurrentActiveGearList.Bottom:
				for (int i = 0; i < bottomList.Count; i++)
				{
					obj = bottomList.GetItem(i).gameObject.GetComponent<GearItem>();
					obj.UpdateElement();
					if (obj.Product.isActive)
					{
						activeBottom = obj;
						lastViewedBottom = obj;

						obj.SetPreviewStateForActiveProduct();
					}
				}
				break;
			case CurrentActiveGearList.Shoes:
				for (int i = 0; i < shoesList.Count; i++)
				{
					obj = shoesList.GetItem(i).gameObject.GetComponent<GearItem>();
					obj.UpdateElement();
					if (obj.Product.isActive)
					{
						activeShoes = obj;
						lastViewedShoes = obj;
						obj.SetPreviewStateForActiveProduct();
					}
				}
				break;
		}
	}

	/// <summary>
	/// Initialize is hooked as the success callback, not called directly, so the panel appears only
	/// once the product list arrives.
	/// </summary>
	public override void Load()
	{
		obtainProductListService = IObtainProductListService.CreateService();
		buyProductService = IBuyProductService.CreateService();
		assignProductService = IAssignProductService.CreateService();

		obtainProductListService.SucceededEvent = Initialize;
		obtainProductListService.StartService(MainMenuManager.Instance, MainMenuManager.Instance.Avatars.Captain.AvatarInfo.Gender);
	}

	public override void Initialize()
	{
		base.Initialize();
		// Must be set before CreateListItems, whose CurrentPanel assignment calls ChangeZoom,
		// which checks this flag.
		isSectionActive = true;
		transform.parent.gameObject.SetActive(true);

		CurrentActivePanel.gameObject.SetActive(true);
		if (CurrentActivePanel != headPanel)
		{
			headPanel.Dismiss();
		}
		if (CurrentActivePanel != topPanel)
		{
			topPanel.Dismiss();
		}
		if (CurrentActivePanel != bottomPanel)
		{
			bottomPanel.Dismiss();
		}
		if (CurrentActivePanel != shoesPanel)
		{
			shoesPanel.Dismiss();
		}

		IsVisible = true;
		CreateListItems();
	}

	/// <summary>
	/// Clears the flag first so later zoom calls leave the camera alone. currentPanel is kept, so
	/// re-entering reopens the same tab.
	/// </summary>
	public void Exit()
	{
		isSectionActive = false;

		hairList.ClearList(true);
		topList.ClearList(true);
		bottomList.ClearList(true);
		shoesList.ClearList(true);

		headPanel.Dismiss();
		topPanel.Dismiss();
		bottomPanel.Dismiss();
		shoesPanel.Dismiss();
	}

	/// <summary>
	/// All four lists are emptied first, so a rebuild does not duplicate entries.
	/// </summary>
	void CreateListItems()
	{
		hairList.ClearList(true);
		topList.ClearList(true);
		bottomList.ClearList(true);
		shoesList.ClearList(true);

		foreach (ProductInformation product in obtainProductListService.Info.productList)
		{
			GearItem _item = (GearItem) GameObject.Instantiate(listItem);
			_item.OnPurchaseItem += OnPurchaseItem;
			_item.OnWear += OnWear;
			_item.OnPreview += OnPreview;
			_item.Product = product;

			switch (product.productType)
			{
				case ProductType.Hair:
					hairList.AddItem(_item.GetComponent<UIListItemContainer>());
					break;
				case ProductType.Top:
					topList.AddItem(_item.GetComponent<UIListItemContainer>());
					break;
				case ProductType.Bottom:
					bottomList.AddItem(_item.GetComponent<UIListItemContainer>());
					break;
				case ProductType.Shoes:
					shoesList.AddItem(_item.GetComponent<UIListItemContainer>());
					break;
			}
		}
        // Self-assignment reruns the setter now that the lists are filled: it highlights the tab,
        // zooms, and marks the active items.
        CurrentPanel = currentPanel;

        // Must come after the lists are filled, since SetIcons reads their contents.
        SetIcons();
		AddButtonDelegates();
	}

    /// <summary>
    /// For each list, picks the gender's icon set and gives each item the first icon in list order
    /// whose name appears in the product's defaultName. For example, icons "cap" then "red cap"
    /// both match "Red Cap", but "cap" is chosen. When no icon matches, SetIcon is not called.
    /// </summary>
    private void SetIcons()
    {
        for (var i = 0; i < hairList.Count; i++)
        {
            var item = (UIListItemContainer) hairList.GetItem(i);
            var gearItem = item.GetComponent<GearItem>();
            if (MainMenuManager.Instance.Avatars.Captain.AvatarInfo.Gender == GenderType.Female)
            {
                foreach (var itemIcon in femaleHairItemIcons)
                {
                    if (gearItem.Product.defaultName.ToUpper().Contains(itemIcon.name.ToUpper()))
                    {
                        gearItem.SetIcon(itemIcon);
                        break;
                    }
                }
            }
            else
            {
                foreach (var itemIcon in maleHairItemIcons)
                {
                    if (gearItem.Product.defaultName.ToUpper().Contains(itemIcon.name.ToUpper()))
                    {
                        gearItem.SetIcon(itemIcon);
                        break;
                    }
                }
            }
        }
        for (var i = 0; i < topList.Count; i++)
        {
            var item = (UIListItemContainer)topList.GetItem(i);
            var gearItem = item.GetComponent<GearItem>();
            if (MainMenuManager.Instance.Avatars.Captain.AvatarInfo.Gender == GenderType.Female)
            {
                foreach (var itemIcon in femaleChestItemIcons)
                {
                    if (gearItem.Product.defaultName.ToUpper().Contains(itemIcon.name.ToUpper()))
                    {
                        gearItem.SetIcon(itemIcon);
                        break;
                    }
                }
            }
            else
            {
                foreach (var itemIcon in maleChestItemIcons)
                {
                    if (gearItem.Product.defaultName.ToUpper().Contains(itemIcon.name.ToUpper()))
                    {
                        gearItem.SetIcon(itemIcon);
                        break;
                    }
                }
            }
        }
        for (var i = 0; i < bottomList.Count; i++)
        {
            var item = (UIListItemContainer)bottomList.GetItem(i);
            var gearItem = item.GetComponent<GearItem>();
            if (MainMenuManager.Instance.Avatars.Captain.AvatarInfo.Gender == GenderType.Female)
            {
                foreach (var itemIcon in femaleLegItemIcons)
                {
                    if (gearItem.Product.defaultName.ToUpper().Contains(itemIcon.name.ToUpper()))
                    {
                        gearItem.SetIcon(itemIcon);
                        break;
                    }
                }
            }
            else
            {
                foreach (var itemIcon in maleLegItemIcons)
                {
                    if (gearItem.Product.defaultName.ToUpper().Contains(itemIcon.name.ToUpper()))
                    {
                        gearItem.SetIcon(itemIcon);
                        break;
                    }
                }
            }
        }
        for (var i = 0; i < shoesList.Count; i++)
        {
            var item = (UIListItemContainer)shoesList.GetItem(i);
            var gearItem = item.GetComponent<GearItem>();
            if (MainMenuManager.Instance.Avatars.Captain.AvatarInfo.Gender == GenderType.Female)
            {
                foreach (var itemIcon in femaleShoesItemIcons)
                {
                    if (gearItem.Product.defaultName.ToUpper().Contains(itemIcon.name.ToUpper()))
                    {
                        gearItem.SetIcon(itemIcon);
                        break;
                    }
                }
            }
            else
            {
                foreach (var itemIcon in maleShoesItemIcons)
                {
                    if (gearItem.Product.defaultName.ToUpper().Contains(itemIcon.name.ToUpper()))
                    {
                        gearItem.SetIcon(itemIcon);
                        break;
                    }
                }
            }
        }
    }

	/// <summary>
	/// Assigns rather than adds the delegates, so repeated rebuilds replace them instead of
	/// stacking them.
	/// </summary>
	void AddButtonDelegates()
	{
		headButton.OnPressDelegate = OnHeadSelected;
		topTurnButton.OnPressDelegate = OnTopSelected;
		bottomButton.OnPressDelegate = OnBottomSelected;
		shoesButton.OnPressDelegate = OnShoesSelected;
	}

	/// <summary>
	/// The old panel is dismissed while CurrentPanel still names it; assigning the new value first
	/// would dismiss the wrong panel.
	/// </summary>
	void ActivatePanel(CurrentActiveGearList _panel)
	{
		// dismiss last panel
		CurrentActivePanel.Dismiss();
		RefreshPreviewAvatar();

		// bring in the new one
		CurrentPanel = _panel;
	}

	/// <summary>
	/// Presses on the already-open tab are ignored, so the panel is not dismissed and reloaded.
	/// </summary>
	void OnHeadSelected()
	{
		if (CurrentPanel == CurrentActiveGearList.Hair)
		{
			return;
		}

		ActivatePanel(CurrentActiveGearList.Hair);
	}

	void OnTopSelected()
	{
		if (CurrentPanel == CurrentActiveGearList.Top)
		{
			return;
		}

		ActivatePanel(CurrentActiveGearList.Top);
	}

	void OnBottomSelected()
	{
		if (CurrentPanel == CurrentActiveGearList.Bottom)
		{
			return;
		}

		ActivatePanel(CurrentActiveGearList.Bottom);
	}

	void OnShoesSelected()
	{
		if (CurrentPanel == CurrentActiveGearList.Shoes)
		{
			return;
		}

		ActivatePanel(CurrentActiveGearList.Shoes);
	}

	/// <summary>
	/// The category comes from the parameter, but the asset and ID come from currentViewedItem, so
	/// every caller sets that field to the same item first. Shoes are written to the Sneakers slot.
	/// </summary>
	AvatarInformation GetUpdatedCaptainAvatarInfo(GearItem _gearItem)
	{
		AvatarInformation _info = MainMenuManager.Instance.Avatars.Captain.AvatarInfo;

		switch (_gearItem.Product.productType)
		{
			case ProductType.Hair:
				_info.Products.Hair.asset = currentViewedItem.Product.assetBundle;
				_info.Products.Hair.ID = currentViewedItem.Product.productId;
				break;
			case ProductType.Top:
				_info.Products.Top.asset = currentViewedItem.Product.assetBundle;
				_info.Products.Top.ID = currentViewedItem.Product.productId;
				break;
			case ProductType.Bottom:
				_info.Products.Bottom.asset = currentViewedItem.Product.assetBundle;
				_info.Products.Bottom.ID = currentViewedItem.Product.productId;
				break;
			case ProductType.Shoes:
				_info.Products.Sneakers.asset = currentViewedItem.Product.assetBundle;
				_info.Products.Sneakers.ID = currentViewedItem.Product.productId;
				break;
		}

		return _info;
	}

	/// <summary>
	/// Subscribes with += and the handler unsubscribes itself, so each successful request fires it
	/// once.
	/// </summary>
	void OnPurchaseItem(GearItem _gearItem, CurrencyType currencyType)
	{
		currentViewedItem = _gearItem;
		
		buyProductService.SucceededEvent += OnItemPurchased;
		buyProductService.StartService(MainMenuManager.Instance, _gearItem.Product.productId, currencyType);
	}

	/// <summary>
	/// Assumes the category already has an active item, found by ResetItemObjects or an earlier
	/// success, because that item is deactivated before the new one takes its place.
	/// </summary>
	void OnItemPurchased()
	{
		buyProductService.SucceededEvent -= OnItemPurchased;

		switch (currentViewedItem.Product.productType)
		{
			case ProductType.Hair:
				activeHair.DeactivateElement();
				activeHair = currentViewedItem;
				break;
			case ProductType.Top:
				activeTop.DeactivateElement();
				activeTop = currentViewedItem;
				break;
			case ProductType.Bottom:
				activeBottom.DeactivateElement();
				activeBottom = currentViewedItem;
				break;
			case ProductType.Shoes:
				activeShoes.DeactivateElement();
				activeShoes = currentViewedItem;
				break;
		}
        
        RefreshCaptainAvatar(GetUpdatedCaptainAvatarInfo(currentViewedItem));
	    ShowMessageToPurchase();
	}

    private void ShowMessageToPurchase()
    {
        AlertMessage.Instance.Show(AlertMessage.Instance.clothesStoreSuccess);
        AlertMessage.Instance.ReplaceTextInMessage("@product", currentViewedItem.Product.name.ToUpper());
        AlertMessage.Instance.btnClose.AddInputDelegate(OnPurchasedComplete);
        MetricHelpers.TrackItemPurchase("Shop", buyProductService.productId.ToString());
    }

    /// <summary>
    /// Ignored while Helpers.HasUITouched is set. Only a tap raises onBuyGear and removes this
    /// delegate; other events leave it hooked.
    /// </summary>
    void OnPurchasedComplete(ref POINTER_INFO ptr)
	{
		if (Helpers.HasUITouched)
		{
			return;
		}

		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (onBuyGear != null)
			{
				onBuyGear();
			}

			ptr.targetObj.RemoveInputDelegate(OnPurchasedComplete);
		}
	}

	/// <summary>
	/// Sends the captain's full product set, with this item swapped into its category, to the
	/// assign service.
	/// </summary>
	void OnWear(GearItem _gearItem)
	{
		currentViewedItem = _gearItem;
		
		assignProductService.SucceededEvent += OnItemWeared;
		assignProductService.StartService(MainMenuManager.Instance, GetUpdatedCaptainAvatarInfo(currentViewedItem).Products);
	}

	/// <summary>
	/// Makes the same active-item swap as a purchase, but with no alert.
	/// </summary>
	void OnItemWeared()
	{
		assignProductService.SucceededEvent -= OnItemWeared;

		switch (currentViewedItem.Product.productType)
		{
			case ProductType.Hair:
				activeHair.DeactivateElement();
				activeHair = currentViewedItem;
				break;
			case ProductType.Top:
				activeTop.DeactivateElement();
				activeTop = currentViewedItem;
				break;
			case ProductType.Bottom:
				activeBottom.DeactivateElement();
				activeBottom = currentViewedItem;
				break;
			case ProductType.Shoes:
				activeShoes.DeactivateElement();
				activeShoes = currentViewedItem;
				break;
		}
		RefreshCaptainAvatar(GetUpdatedCaptainAvatarInfo(currentViewedItem));
	    MetricHelpers.GearSelected(currentViewedItem);
	}

	/// <summary>
	/// Changes only the preview avatar; the active items and services are untouched.
	/// </summary>
	void OnPreview(GearItem _gearItem)
	{
		currentViewedItem = _gearItem;
		RefreshPreviewAvatar(GetUpdatedCaptainAvatarInfo(currentViewedItem));
	}

	/// <summary>
	/// Refreshes the category's previously viewed item, then records the current item in its place;
	/// nothing happens without a current item.
	/// </summary>
	void UpdateLastViewedElement()
	{
		if (currentViewedItem != null)
		{
			switch (currentViewedItem.Product.productType)
			{
				case ProductType.Hair:
					if (lastViewedHair != null)
					{
						lastViewedHair.UpdateElement();
					}
					lastViewedHair = currentViewedItem;
					break;
				case ProductType.Top:
					if (lastViewedTop != null)
					{
						lastViewedTop.UpdateElement();
					}
					lastViewedTop = currentViewedItem;
					break;
				case ProductType.Bottom:
					if (lastViewedBottom != null)
					{
						lastViewedBottom.UpdateElement();
					}
					lastViewedBottom = currentViewedItem;
					break;
				case ProductType.Shoes:
					if (lastViewedShoes != null)
					{
						lastViewedShoes.UpdateElement();
					}
					lastViewedShoes = currentViewedItem;
					break;
			}
		}
	}
	
	protected override void SetupAvatars()
	{
		base.SetupAvatars();
		RefreshPreviewAvatar();
	}

	/// <summary>
	/// Places the preview at the captain's position, updates last-viewed tracking and reframes the
	/// camera for the open category.
	/// </summary>
	protected override void SetupPreviewAvatar()
	{
		MainMenuManager.Instance.Avatars.Preview.SetupForSection(MainMenuManager.Instance.MenuData.captainPosition);
		if(currentViewedItem != null)
		{
			UpdateLastViewedElement();
		}
		ChangeZoom();
	}
}
