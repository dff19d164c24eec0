/*
 * Keeps one shared alert panel that other code fills from one of its named MessageDescriptor
 * fields. Show puts the descriptor's texts, button visibility and optional energy bar into the
 * widgets. Callers then set each button's TempPressDelegate and can patch the text with the
 * Replace methods. Each button press goes through Close, which uses the stored Descriptor to find
 * the delegate to run.
 */
using UnityEngine;

/// <summary>
/// The modal alert. Show fills it from a descriptor; callers set the descriptor's button
/// delegates after Show. A button press closes the alert, then runs that button's delegate once.
/// </summary>
public class AlertMessage : MonoBehaviour
{
	public UIPanel panel;
	public SpriteText labelTitle;
	public SpriteText labelDescription;
	public UISSSButton btnAccept;
	public UISSSButton btnDecline;
	public UISSSButton btnClose;
	public UIProgressBar energyBar;
	public SpriteText labelFillCost;

	public MessageDescriptor connectionError;
	public MessageDescriptor limitTimeError;
	public MessageDescriptor serviceError;
	public MessageDescriptor quitApp;
	public MessageDescriptor refillEnergy;
	public MessageDescriptor buyEnergy;
	public MessageDescriptor energyPurchased;
	public MessageDescriptor notEnoughCash;
	public MessageDescriptor notEnoguthCashToLoadOtherOpponent;
	public MessageDescriptor updateUserFailed;
	public MessageDescriptor purchaseSuccess;
	public MessageDescriptor purchaseCoinsFailed;
	public MessageDescriptor IAPPurchaseCoinsFailed;
	public MessageDescriptor confirmPurchaseWithGoldCoins;
	public MessageDescriptor confirmPurchaseWithSilverCoins;
	public MessageDescriptor clothesStoreSuccess;
	public MessageDescriptor purchaseItemsToCapitan;
	public MessageDescriptor facebookConnectionError;
	public MessageDescriptor facebookRequieredConnectionMsg;
	public MessageDescriptor canNotPlayPvPMatch;
	public MessageDescriptor cannotDimissPlayerSelected;
	public MessageDescriptor doYouWantToDismissThisPlayer;
	public MessageDescriptor playerAlreadySelected;
	public MessageDescriptor enoughMembersTeam;
	public MessageDescriptor recruitNewPlayerComplete;
	public MessageDescriptor teamNameAlreadyExist;
	public MessageDescriptor theFormatNameIsInvalid;
	public MessageDescriptor rateThisGamePopup;

	public static AlertMessage Instance { get; private set; }

	/// <summary>
	/// The descriptor last shown.
	/// </summary>
	public MessageDescriptor Descriptor { get; private set; }

	public bool IsVisible { get; private set; }

	private void Awake()
	{
		// Only the first instance becomes Instance; a later one still wires its buttons and hides
		// its panel.
		if (Instance == null)
		{
			Instance = this;
		}
		btnAccept.OnPressDelegate = OnAcceptPressed;
		btnDecline.OnPressDelegate = OnDeclinePressed;
		btnClose.OnPressDelegate = OnClosePressed;
		// The alert starts hidden, and IsVisible stays false until Show.
		panel.Dismiss();
	}

	public void Show(MessageDescriptor descriptor)
	{
		// Descriptor is stored before the labels are set because GetText reads its
		// isLoadContentFromServer flag.
		Descriptor = descriptor;
		IsVisible = true;
		labelTitle.Text = GetText(descriptor.title);
		labelDescription.Text = GetText(descriptor.label);
		ShowButton(btnAccept, descriptor.buttonAccept);
		ShowButton(btnDecline, descriptor.buttonDecline);
		ShowButton(btnClose, descriptor.buttonClose);

		// The bar and the cost label show only when fillCost is non-empty; for example, a fillCost
		// of "10" shows both, with the bar at barPercentageValue.
		bool hasEnergyBar = !string.IsNullOrEmpty(descriptor.fillCost);
		energyBar.Hide(!hasEnergyBar);
		labelFillCost.Hide(!hasEnergyBar);
		if (hasEnergyBar)
		{
			energyBar.Value = descriptor.barPercentageValue;
			labelFillCost.Text = descriptor.fillCost;
		}
		panel.BringIn();
	}

	/// <summary>
	/// Replaces a placeholder such as "@product" in the shown message.
	/// </summary>
	public void ReplaceTextInMessage(string placeholder, string text)
	{
		// This works on the text already shown, so call it after Show; every match of the
		// placeholder is replaced, and the next Show resets the text.
		labelDescription.Text = labelDescription.Text.Replace(placeholder, text);
	}

	public void ReplaceTextInDeclineBtn(string text)
	{
		btnDecline.Text = text;
	}

	/// <summary>
	/// Server-loaded content and empty keys are shown as given; any other key is translated with
	/// Language.Get.
	/// </summary>
	private string GetText(string key)
	{
		if (Descriptor.isLoadContentFromServer || string.IsNullOrEmpty(key))
		{
			return key;
		}
		return Language.Get(key);
	}

	private void ShowButton(UISSSButton button, MessageDescriptor.Button descriptorButton)
	{
		button.Hide(!descriptorButton.isVisible);
		// An empty label keeps the button's current text, which may be left over from an earlier
		// alert. Labels are always localized, even for server-loaded content.
		if (!string.IsNullOrEmpty(descriptorButton.label))
		{
			button.Text = Language.Get(descriptorButton.label);
		}
	}

	private void OnAcceptPressed()
	{
		Close(Descriptor.buttonAccept);
	}

	private void OnDeclinePressed()
	{
		Close(Descriptor.buttonDecline);
	}

	private void OnClosePressed()
	{
		Close(Descriptor.buttonClose);
	}

	/// <summary>
	/// Hides the alert and clears the descriptor's delegates before the pressed one runs, so the
	/// delegate may show another alert.
	/// </summary>
	private void Close(MessageDescriptor.Button pressed)
	{
		// The delegate is copied before the fields are cleared so that it can still run below.
		System.Action action = pressed.TempPressDelegate;
		Descriptor.buttonAccept.TempPressDelegate = null;
		Descriptor.buttonDecline.TempPressDelegate = null;
		Descriptor.buttonClose.TempPressDelegate = null;
		IsVisible = false;
		panel.Dismiss();
		if (action != null)
		{
			action();
		}
	}
}
