/*
 * Handles recruiting on a panel that lists random bots to contract in thumbnails. The selected
 * thumbnail's bot is shown through the base panel with its contract cost. Recruiting checks the
 * player's coins and team size, then asks for confirmation. It calls the contract service, and on
 * success charges the coins, adds the bot to the team as inactive and reloads the list. Refreshing
 * the list costs a fixed number of coins and also reloads the thumbnails and avatar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RecruitPanel : PanelTeamRoaster
{
	[SerializeField]
	private TalvaniaSpriteText recruitCost;
	
	[SerializeField]
	private UISSSButton refreshListButton;
	
	[SerializeField]
	private UISSSButton recruitButton;
	
	[SerializeField]
	private List<ThumnailInformationBot> thumbnails;
	
	[SerializeField]
	private Transform objectPosition;
	
	private ThumnailInformationBot currentSelected;
	
	private IUpdateContractBot updateContractBotService;
	
	private IContractBot contractService;
	
	private IRefreshBotsToContract refreshListService;

	/// <summary>
	/// Fixed coin price for a list refresh, separate from the per-level contract cost in
	/// transactionCost.
	/// </summary>
	private int costToRenewListToContract = 5;

	private bool HasEnoughMoney
	{
		get
		{
			// For example, 300 coins against a cost of 250 allows recruiting, while 200 shows the
			// not-enough-coins alert.
			return GlobalParams.Instance.GoldCoins >= this.transactionCost;
		}
	}

	protected override BotBasicInfo CurrentBot
	{
		get
		{
			// Reads the selected thumbnail, so SetThumbnails must run before Show.
			return this.currentSelected.BotInfo;
		}
	}

	protected override void Start()
	{
		base.Start();
		this.AddButtonsEvents();
		// The avatar position is set before any Show call, because LoadAvatar uses it.
		this.avatarPosition = this.objectPosition;
		this.CreateContractService();
		this.SetThumbnails();
	}

	public override void Show()
	{
		base.Show();
		this.recruitCost.Text = this.GetTransactionCostToString();
	}
	
	public void ShowsAlertEnoughTeammates()
	{
		AlertMessage.Instance.Show(AlertMessage.Instance.enoughMembersTeam);
	}
	
	private void AddButtonsEvents()
	{
		this.refreshListButton.OnPressDelegate += this.RefreshList;
		this.recruitButton.OnPressDelegate += this.RecruitPlayer;
	}

	private void CreateContractService()
	{
		this.contractService = IContractBot.CreateService();
		this.updateContractBotService = IUpdateContractBot.CreateService();
	}

	private void SetThumbnails()
	{
		List<BotBasicInfo> randomBots = CreatorBot.Instance.GetRandomBots();
		int slot = 0;
		// Each refill resets the selection to the first thumbnail, and random bots then fill
		// thumbnails in order from slot 0.
		this.currentSelected = this.thumbnails[slot];
		foreach (BotBasicInfo current in randomBots)
		{
			this.thumbnails[slot].SetInfo(current);
			this.thumbnails[slot].SelectedBot = this.ShowCurrentBot;
			slot++;
		}
		this.SetCurrentActiveThumbnail();
	}

	protected override void LoadedCostToUpgrade()
	{
		base.LoadedCostToUpgrade();
		this.recruitCost.Text = this.GetTransactionCostToString();
	}
	
	private void RecruitPlayer()
	{
		if (this.HasEnoughMoney)
		{
			this.StartContract();
		} 
		else
		{
			this.ShowEnoughCoinsAlert();
		}
	}

	private void ConfirmPurchase(Action acceptAction, int cost)
	{
		AlertMessage.Instance.confirmPurchaseWithGoldCoins.buttonAccept.TempPressDelegate = acceptAction;
		AlertMessage.Instance.Show(AlertMessage.Instance.confirmPurchaseWithGoldCoins);
		// Puts the cost in place of "{x}" in the shown description, for example 5 for a list
		// refresh.
		AlertMessage.Instance.labelDescription.Text = AlertMessage.Instance.labelDescription.Text.Replace("{x}", cost.ToString());
	}

	private void StartContract()
	{
		// Recruiting needs fewer than maxNumberBotsInBox entries in ActiveBots.
		if (CreatorBot.Instance.ActiveBots.Count < CreatorBot.Instance.maxNumberBotsInBox)
		{
			this.ConfirmPurchase(this.ActivateContract, this.transactionCost);
			return;
		}
		this.ShowsAlertEnoughTeammates();
	}

	private void ActivateContract()
	{
		// Removing before adding keeps one handler even if the purchase is confirmed twice.
		this.contractService.SucceededEvent -= this.ActivateNewTeamMate;
		this.contractService.SucceededEvent += this.ActivateNewTeamMate;
		this.contractService.StartService(this, this.currentSelected.BotInfo, GlobalParams.Instance.UserID, this.transactionCost);
	}

	private void ShowCurrentBot(ThumnailInformationBot obj)
	{
		// Pressing the thumbnail that is already selected does nothing.
		if (obj != this.currentSelected)
		{
			this.currentAvatar.Destroy();
			this.currentSelected = obj;
			this.SetCurrentActiveThumbnail();
			this.Show();
		}
	}

	private void ActivateNewTeamMate()
	{
		GlobalParams.Instance.GoldCoins -= this.transactionCost;
		// The message and the contract update use the current selection, so they run before
		// ResetCurrentAvatar resets the selection to the first thumbnail.
		this.RecrutiPlayerCompleteMessage();
		this.ManageNewBotContracted();
		this.contractService.SucceededEvent -= this.ActivateNewTeamMate;
		this.updateContractBotService.StartService(this, true, this.currentSelected.BotInfo,GlobalParams.Instance.UserID);
		this.ResetCurrentAvatar();
	}

	private void RecrutiPlayerCompleteMessage()
	{
		AlertMessage.Instance.Show(AlertMessage.Instance.recruitNewPlayerComplete);
		AlertMessage.Instance.ReplaceTextInMessage("@product", this.GetTextLevelBot());
	}

	private void ManageNewBotContracted()
	{
		// The bot is looked up by the ID the contract service returns, then added to the team's
		// bench and removed from the list of bots to contract.
		BotBasicInfo infoByID = CreatorBot.Instance.GetInfoByID(this.contractService.currentBot.ID);
		AvatarInformation member = infoByID.ToAvatarInformation();
		member.isActive = false;
		MainMenuManager.Instance.TeamInfo.AddTeamMember(member);
		CreatorBot.Instance.RemoveBotToContract(infoByID);
	}

	private void RefreshList()
	{
		// For example, 4 coins against the refresh price of 5 shows the not-enough-coins alert.
		if (GlobalParams.Instance.GoldCoins >= this.costToRenewListToContract)
		{
			this.ConfirmPurchase(this.StartLoadNewContractBotsList, this.costToRenewListToContract);
		} 
		else
		{
			this.ShowEnoughCoinsAlert();
		}
	}

	private void StartLoadNewContractBotsList()
	{
		this.refreshListService = IRefreshBotsToContract.CreateService();
		this.refreshListService.StartService(this, GlobalParams.Instance.UserID);
		// Coins are deducted right after the request is sent, without waiting for a success event.
		GlobalParams.Instance.GoldCoins -= this.costToRenewListToContract;
		CreatorBot.Instance.RestartBotList();
		// The thumbnails are refilled from the restarted bot list before the panel text and stats
		// are refreshed.
		this.ResetCurrentAvatar();
		this.UpdateInformation();
	}

	private void ResetCurrentAvatar()
	{
		this.DestroyCurrentAvatar();
		this.SetThumbnails();
		this.LoadAvatar();
		this.recruitCost.Text = this.GetTransactionCostToString();
	}

	private void SetCurrentActiveThumbnail()
	{
		foreach (ThumnailInformationBot current in this.thumbnails)
		{
			// All highlights are cleared first, so only the selected thumbnail ends up
			// highlighted.
			current.Inactive();
		}
		this.currentSelected.Active();
	}

	private void Update()
	{
		this.SelectCurrent();
	}
	
	private void SelectCurrent()
	{
		if (this.currentSelected != null)
		{
			// Runs each frame to mark only the selected thumbnail's bot as active. For example,
			// with three thumbnails and the second selected, the flags become false, true, false.
			foreach (ThumnailInformationBot current in this.thumbnails)
			{
				if (this.currentSelected == current)
				{
					current.BotInfo.IsActive = true;
				}
				else
				{
					current.BotInfo.IsActive = false;
				}
			}
		}
	}
}
