/*
 * Handles training on a panel that shows one bot's stats next to a preview of each stat plus one,
 * the cost for its level and an upgrade button. TeamRoaster sets the bot and calls Show. Upgrading
 * checks the level cap, any request still running and the player's coins before calling the
 * upgrade service. On success it charges coins, copies the new stats and level into the bot and
 * shows the panel again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrainPanel : PanelTeamRoaster
{
	[SerializeField]
	private UISSSProgressBar speedBarAgree;
	
	[SerializeField]
	private UISSSProgressBar defenseBarAgree;
	
	[SerializeField]
	private UISSSProgressBar dribbleBarAgree;
	
	[SerializeField]
	private UISSSProgressBar shootBarAgree;
	
	[SerializeField]
	private UISSSProgressBar passingBarAgree;
	
	[SerializeField]
	private TalvaniaSysFont labelSpeed;
	
	[SerializeField]
	private TalvaniaSysFont labelDefense;
	
	[SerializeField]
	private TalvaniaSysFont labelDribble;
	
	[SerializeField]
	private TalvaniaSysFont labelShoot;
	
	[SerializeField]
	private TalvaniaSysFont labelPassing;
	
	[SerializeField]
	private SpriteText costTraining;
	
	[SerializeField]
	private UISSSButton upgradeButton;
	
	[SerializeField]
	private Transform trainPosition;

	[SerializeField]
	private List<TalvaniaSysFont> agreePointsLabels;
	
	private int maxLevel;
	
	private BotBasicInfo currentBot;

	private IUpgradeBotService upgradeBotService;

	protected override BotBasicInfo CurrentBot
	{
		get
		{
			return this.currentBot;
		}
	}

	public void SetCurrentBot(BotBasicInfo currentBot)
	{
		this.currentBot = currentBot;
	}

	protected override void Start()
	{
		base.Start();
		this.avatarPosition = this.trainPosition;
		this.upgradeButton.OnPressDelegate = this.UpgradeBot;
	}

	public override void Show()
	{
		base.Show();
		this.SetAgreeInformationStats();
		this.maxLevel = this.GetMaxLevel();
		// maxLevel is computed before the button check because IsTheLastLevel reads it.
		this.SetVisibilityButton();
	}

	/// <summary>
	/// Gives TeamRoaster public access to the base cleanup, so it can clear the old avatar before
	/// switching bots.
	/// </summary>
	public void DestroyCurrentAvatar()
	{
		base.DestroyCurrentAvatar();
	}

	
	private bool IsTheLastLevel
	{
		get
		{
			// For example, with a maximum of 10 a level 10 bot hides the upgrade button and
			// UpgradeBot returns early.
			return this.CurrentBot.numLevel >= this.maxLevel;
		}
	}

	private void SetVisibilityButton()
	{
		if (this.IsTheLastLevel)
		{
			this.upgradeButton.HideAll();
			return;
		}
		this.upgradeButton.ShowAll();
	}

	protected void SetAgreeInformationStats()
	{
		// Each preview bar shows the stat plus one, for example 5 becomes 6, which fills 0.3 of
		// the bar with a maximum of 20.
		this.speedBarAgree.Value = this.GetStatValue(this.CurrentBot.Speed + 1);
		this.shootBarAgree.Value = this.GetStatValue(this.CurrentBot.Shooting + 1);
		this.defenseBarAgree.Value = this.GetStatValue(this.CurrentBot.Defense + 1);
		this.dribbleBarAgree.Value = this.GetStatValue(this.CurrentBot.Dribbling + 1);
		this.passingBarAgree.Value = this.GetStatValue(this.CurrentBot.Passing + 1);
		this.AddTextsToLabelsInformation();
		this.costTraining.Text = this.GetTransactionCostToString();
	}

	private void AddTextsToLabelsInformation()
	{
		foreach (TalvaniaSysFont current in this.agreePointsLabels)
		{
			current.Text = "+1";
		}
		this.labelSpeed.Text = this.CurrentBot.Speed.ToString();
		this.labelDefense.Text = this.CurrentBot.Defense.ToString();
		this.labelDribble.Text = this.CurrentBot.Dribbling.ToString();
		this.labelShoot.Text = this.CurrentBot.Shooting.ToString();
		this.labelPassing.Text = this.CurrentBot.Passing.ToString();
	}

	private int GetMaxLevel()
	{
		List<UpgradeBotInfo> costs = this.getUpgradeCostService.upgradeCostList;
		// Uses the level of the last cost entry as the cap, treating the list as ordered with the
		// highest level last. Show therefore needs the cost list to have loaded.
		return costs[costs.Count - 1].level;
	}

	protected override void LoadedCostToUpgrade()
	{
		base.LoadedCostToUpgrade();
		this.costTraining.Text = this.GetTransactionCostToString();
	}

	private void UpgradeBot()
	{
		// Ignores the press while an upgrade request is still loading.
		if (this.IsTheLastLevel || (this.upgradeBotService != null && this.upgradeBotService.isLoadingService))
		{
			return;
		}
		if (GlobalParams.Instance.GoldCoins >= this.transactionCost)
		{
			this.StartToUpgrade();
		}
		else
		{
			this.ShowEnoughCoinsAlert();
		}
	}

	private void StartToUpgrade()
	{
		this.upgradeBotService = IUpgradeBotService.CreateService();
		this.upgradeBotService.StartService(this, this.transactionCost, this.CurrentBot.ID, GlobalParams.Instance.UserID);
		this.upgradeBotService.SucceededEvent += this.BotUpgraded;
	}

	private void BotUpgraded()
	{
		// Coins are deducted only after the service reports success.
		GlobalParams.Instance.GoldCoins -= this.transactionCost;
		this.currentBot = this.SetBotUpgraded();
		CreatorBot.Instance.UpdateBotLevel(this.currentBot);
		this.ShowAlertToFinishTransaction();
		this.Show();
	}

	private BotBasicInfo SetBotUpgraded()
	{
		BotBasicInfo upgraded = this.upgradeBotService.botUpgraded;
		// Only stats and level are copied from the server result, and the same bot object is kept.
		this.currentBot.stats = upgraded.stats;
		this.currentBot.numLevel = upgraded.numLevel;
		return this.currentBot;
	}
}
