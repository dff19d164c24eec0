/*
 * Shows one boost in a list. SetUp fills in the localized title and tooltip, the icon and the
 * cost. Pressing the item raises OnPress, and pressing its info button raises OnInfoButtonPressed,
 * both only while the item is enabled. A UIPanelManager switches between the normal, selected and
 * disabled panels. Drag events between press and release decide whether a release off the button
 * still counts as a tap. Awake caches the panel manager, so it must run before the state setters
 * are used.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UIPanelManager))]
[AddComponentMenu("Talvania/UI/Boost - Item List")]
[RequireComponent(typeof(UIListItemContainer))]
public class UIBoostListItem : MonoBehaviour, IUITalvaniaObject {
	
	/// <summary>
	/// Panel indexes given to panelManager.BringIn for each visual state.
	/// </summary>
	private const int NORMAL = 0;
	private const int SELECTED = 1;
	private const int DISABLED = 2;
	
	
	public string localizedTitleKeyPrefix;
	public string localizedTooltipKeyPrefix;
	public BoostInfo info;
	public event Action<UIBoostListItem> OnPress;
	public event Action<UIBoostListItem> OnInfoButtonPressed;

	
	public SpriteText[] title;
	public SimpleSprite[] icon;
	public UICurrencyIndicator[] currencyIndicator;
	public SpriteText unlockDescription;
	public UIButton button;
	public UIButtonMash infoButton;
	
	private string titleValue = string.Empty;
	private Texture2D iconTexture;
	private CurrencyInfo cost;
	private string unlockDescriptionValue;
	private bool isEnabled;
	private bool isSelected;
	private UIPanelManager panelManager;
	
	private int dragToleration;
	/// <summary>
	/// True for one or two drag events. With 2 drags, a release off the button still fires. With 0
	/// or 3 drags, it does not.
	/// </summary>
	private bool IsMinDragToleration {get{return dragToleration > 0 && dragToleration <= 2;}}
	
	/// <summary>
	/// Disabling shows the disabled panel. Enabling reapplies the stored selection through
	/// IsSelected, which brings back the normal or selected panel.
	/// </summary>
	public bool IsEnabled {
		set {
			button.controlIsEnabled = value;
			infoButton.controlIsEnabled = value;
			if (!value) {
				panelManager.BringIn(DISABLED);
			}
			else {
				IsSelected = isSelected;
			}
			isEnabled = value;
		}
		get {
			return isEnabled;
		}
	}
	
	/// <summary>
	/// Turns both buttons on whatever the enabled state is, and leaves isEnabled unchanged.
	/// </summary>
	public bool IsSelected {
		set {
			button.controlIsEnabled = true;
			infoButton.controlIsEnabled = true;
			if (value) {
				panelManager.BringIn(SELECTED);
			}
			else {
				panelManager.BringIn(NORMAL);
			}
			isSelected = value;
		}
		get {
			return isSelected;
		}
	}
	
	/// <summary>
	/// Every label in the title array gets the same text.
	/// </summary>
	public string Title {
		private set {
			// foreach in order to multiply the title0, 1, and 2
			foreach (SpriteText t in title)
			{
				t.Text = value;
			}
			titleValue = value;
		}
		get {
			return titleValue;
		}
	}
	
	public string Tooltip {
		private set;
		get;
	}
	
	private string UnlockDescription {
		set {
			unlockDescription.Text = value;
			unlockDescriptionValue = value;
		}
		get {
			return unlockDescriptionValue;
		}
	}
	
	/* it's represing cost gold/silver/both
	 */
	private CurrencyInfo Cost {
		set {
			// foreach in order to multiply the title0, 1, and 2
			foreach (UICurrencyIndicator t in currencyIndicator)
			{
				t.Initialize(value.currencyType, value.amount);;
			}
			cost = value;
		}
		
		get {
			return cost;
		}
	}
	
	/// <summary>
	/// A null texture hides every icon sprite instead of assigning it.
	/// </summary>
	private Texture2D IconTexture {
		set {
			foreach (SimpleSprite i in icon) {
				if (value != null) {
					// Bugfix: VELO-5898
					i.SetTexture(value);
					i.UpdateUVs();
					i.Hide(false);
				} else {
					i.Hide(true);
				}
			}
			iconTexture = value;
		}
		
		get {
			return iconTexture;
		}
	}
	
	#region Unity_Methods
	void Awake () {
		panelManager = GetComponent<UIPanelManager>();
		button.SetInputDelegate(InputDelegate);
		infoButton.SetInputDelegate(InfoButtonInputDelegate);
	}
	#endregion
	
	public void SetUp(BoostInfo info, Texture2D icon){
		this.info = info;
		// The key is the prefix followed by the upper-cased boost name. For example, the prefix
		// "BOOST_" and the name speed give "BOOST_SPEED".
		string tempKey = localizedTitleKeyPrefix + info.name.ToString().ToUpper();
		string temp = Language.Get(tempKey);
		Title = temp;
		
		tempKey = localizedTooltipKeyPrefix + info.name.ToString().ToUpper();
		temp = Language.Get(tempKey);
		Tooltip = temp;
		
		IconTexture = icon;
		
		Cost = info.cost;
		UnlockDescription = string.Empty;
	}
	
	//This function calls SetUp to update the labels and icons attributes when updating power-ups on the shop
	public void Initialize(){
		// Reuses the stored info and icon, so info must already be set by SetUp or the inspector.
		SetUp(info, IconTexture);
	}
	
	/// <summary>
	/// Input delegate for the button created for the item list.
	/// </summary>
	/// <param name='ptr'>
	/// Point information
	/// </param>
	private void InputDelegate(ref POINTER_INFO ptr){
		// A tap of the button's configured kind fires at once. Drags are only counted, and a
		// release off the button fires only after a short drag, then resets the count.
		if (ptr.evt == button.whenToInvoke) {
			LaunchEvent(true);
		} else if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG) {
			dragToleration++;
		} else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF) {
			LaunchEvent(IsMinDragToleration);
			dragToleration = 0;
		}
	}

	/// <summary>
	/// Launchs the event.
	/// </summary>
	private void LaunchEvent(bool launch){
		if (launch && IsEnabled && OnPress != null) {
			OnPress(this);
		}
	}
	
	/// <summary>
	/// Input delegate for the info button created in the item list
	/// </summary>
	/// <param name='ptr'>
	/// Point information
	/// </param>
	private void InfoButtonInputDelegate(ref POINTER_INFO ptr){
		// Also fires on PRESS, and checks against the main button's whenToInvoke. This shares the
		// drag counter with the main button.
		if (ptr.evt == button.whenToInvoke || ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			ShowInfo(true);
		} else if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG) {
			dragToleration++;
		} else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF) {
			ShowInfo(IsMinDragToleration);
			dragToleration = 0;
		}
	}
	
	private void ShowInfo(bool show){
		if (IsEnabled && show && OnInfoButtonPressed != null) {
			OnInfoButtonPressed(this);
		}
	}
}
