/*
 * Serves as the shared base for the training and recruiting panels. It shows one bot's name, type,
 * specialty, level, five stat bars and an avatar. Subclasses supply CurrentBot and avatarPosition.
 * Start fetches the upgrade cost list, and GetTransactionCostToString picks the cost for the bot's
 * level and stores it in transactionCost, which subclasses charge. Pressing close or disabling the
 * panel destroys the avatar and raises ClosedPanel.
 */
using System;
using UnityEngine;

public class PanelTeamRoaster : MonoBehaviour
{
	[SerializeField]
	protected UISSSButton closeButton;

	[SerializeField]
	protected TalvaniaSysFont playerName;

	[SerializeField]
	protected TalvaniaSysFont playerType;

	[SerializeField]
	protected TalvaniaSysFont playerSpecialty;

	[SerializeField]
	protected TalvaniaSysFont levelPlayer;

	[SerializeField]
	protected UISSSProgressBar speedBar;

	[SerializeField]
	protected UISSSProgressBar defenseBar;

	[SerializeField]
	protected UISSSProgressBar dribbleBar;

	[SerializeField]
	protected UISSSProgressBar shootBar;

	[SerializeField]
	protected UISSSProgressBar passingBar;

	protected Transform avatarPosition;

	protected MainMenuAvatar currentAvatar;

	protected IGetUpgradeBotCost getUpgradeCostService;

	/// <summary>
	/// Holds the last cost found by GetTransactionCostToString, and stays at 10000 until a matching
	/// level is found.
	/// </summary>
	protected int transactionCost = 10000;

	public Action ClosedPanel;

	protected virtual BotBasicInfo CurrentBot
	{
		get
		{
			// The display methods read this value without a null check, so a subclass has to
			// override it.
			return null;
		}
	}

	protected virtual void Start()
	{
		this.closeButton.OnPressDelegate += this.Close;
		this.CallService();
	}

	public virtual void Show()
	{
		this.UpdateInformation();
		this.LoadAvatar();
	}

	protected void UpdateInformation()
	{
		// Text fields are filled before the stat bars, and both read CurrentBot.
		this.SetInformation();
		this.SetInformationStats();
	}

	protected void CallService()
	{
		this.getUpgradeCostService = IGetUpgradeBotCost.CreateService();
		this.getUpgradeCostService.StartService(this);
		this.getUpgradeCostService.SucceededEvent += this.LoadedCostToUpgrade;
	}

	protected virtual void LoadedCostToUpgrade()
	{
		this.getUpgradeCostService.SucceededEvent -= this.LoadedCostToUpgrade;
	}

	protected string GetTransactionCostToString()
	{
		if (this.getUpgradeCostService.upgradeCostList != null && this.CurrentBot != null)
		{
			// Finds the entry whose level equals the bot's level. For example, a level 3 bot with
			// an entry of level 3 and cost 200 sets transactionCost to 200 and returns "200". With
			// no match, or before the list loads, it returns "-" and leaves transactionCost
			// unchanged.
			foreach (UpgradeBotInfo current in this.getUpgradeCostService.upgradeCostList)
			{
				if (current.level == this.CurrentBot.numLevel)
				{
					this.transactionCost = current.cost;
					return current.cost.ToString();
				}
			}
			return "-";
		}
		return "-";
	}

	protected void SetInformation()
	{
		this.playerName.Text = this.CurrentBot.name;
		this.playerType.Text = Language.Get(this.CurrentBot.type.ToString());
		this.playerSpecialty.Text = Language.Get(this.CurrentBot.specialty.ToString());
		this.levelPlayer.Text = this.CurrentBot.numLevel.ToString();
	}

	protected void SetInformationStats()
	{
		this.speedBar.Value = this.GetStatValue(this.CurrentBot.Speed);
		this.shootBar.Value = this.GetStatValue(this.CurrentBot.Shooting);
		this.defenseBar.Value = this.GetStatValue(this.CurrentBot.Defense);
		this.dribbleBar.Value = this.GetStatValue(this.CurrentBot.Dribbling);
		this.passingBar.Value = this.GetStatValue(this.CurrentBot.Passing);
	}

	protected void LoadAvatar()
	{
		// An avatar is created only when none is held, and the one-shot handler stores it.
		if (this.currentAvatar == null)
		{
			AvatarFactory.Instance.AvatarCreated += this.StartToAnimateAvatar;
			AvatarFactory.Instance.CreateAvatar(this.CurrentBot.ToAvatarInformation(), AvatarInitType.MainMenu);
		}
	}

	protected void ShowEnoughCoinsAlert()
	{
		AlertMessage.Instance.Show(AlertMessage.Instance.notEnoughCash);
		AlertMessage.Instance.notEnoughCash.buttonAccept.TempPressDelegate = delegate
		{
			// Accepting the alert selects top bar button 3.
			MainMenuManager.Instance.topBar.SetSelectedButton(3);
		};
	}

	private void StartToAnimateAvatar(AvatarInformation avatarInfo, GameObject avatarObject)
	{
		AvatarFactory.Instance.AvatarCreated -= this.StartToAnimateAvatar;
		this.currentAvatar = avatarObject.GetComponent<MainMenuAvatar>();
		this.currentAvatar.SetupForSection(true, false, false, MainMenuManager.Instance.idleAvatarAnimName, this.avatarPosition);
	}

	protected float GetStatValue(int value)
	{
		// Maps a stat to a 0..1 bar fill, for example 5 with a maximum of 20 gives 0.25.
		return (float)value / (float)MainConfig.Instance.maxUserStatsLevel;
	}

	private void OnDisable()
	{
		// Disabling the panel also runs Close, so the avatar is destroyed and ClosedPanel fires.
		this.Close();
	}

	protected virtual void Close()
	{
		this.DestroyCurrentAvatar();
		if (this.ClosedPanel != null)
		{
			this.ClosedPanel();
		}
	}

	protected void DestroyCurrentAvatar()
	{
		if (this.currentAvatar != null)
		{
			this.currentAvatar.Destroy();
		}
	}

	protected virtual void ShowAlertToFinishTransaction()
	{
		AlertMessage.Instance.Show(AlertMessage.Instance.purchaseItemsToCapitan);
		AlertMessage.Instance.ReplaceTextInMessage("@product", this.GetTextLevelBot());
	}

	protected string GetTextLevelBot()
	{
		// Builds text such as "Bolt", the localized level word and "4" joined by spaces, which
		// alerts put in place of "@product".
		return this.CurrentBot.name + " " + Language.Get("TOP_BAR_LEVEL") + " " + this.CurrentBot.numLevel;
	}
}
