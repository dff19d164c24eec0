/*
 * Shows one team skill's level, the gold price of its next level and whether the captain may buy
 * it, and buys that level through a stats service. OnInitialize must come first: it keeps the
 * UpgradeController whose cap and level table Refresh reads, and wires the button. After a
 * successful purchase the matching TeamSkills field goes up by one and the row redraws.
 */
using MelviNia.GameSimulation;
using UnityEngine;

/// <summary>
/// One team skill on the upgrade tab: its level bar, the gold price of the next level and the
/// upgrade button, which needs the captain at the level the next one requires.
/// </summary>
public class UIUpgradeControl : MonoBehaviour
{
	public SkillType skill;

	public UIProgressBar levelBar;

	public SpriteText levelLabel;

	public SpriteText costLabel;

	public SpriteText requirementLabel;

	public UISSSButton upgradeButton;

	private UpgradeController controller;

	private IUpdateAvatarStatsService upgradeService;

	private TeamSkills Skills
	{
		get
		{
			return MainMenuManager.Instance.TeamSkills;
		}
	}

	private int Level
	{
		get
		{
			switch (skill)
			{
			case SkillType.Shooting:
				return (int)Skills.shooting;
			case SkillType.Passing:
				return (int)Skills.passing;
			case SkillType.Dribbling:
				return (int)Skills.dribbling;
			case SkillType.Speed:
				return (int)Skills.speed;
			}
			// Any other SkillType reads defense, just as OnUpgraded's default raises it; the two
			// switches must stay in step.
			return (int)Skills.defense;
		}
	}

	public void OnInitialize(UpgradeController upgradeController)
	{
		controller = upgradeController;
		upgradeButton.OnPressDelegate = Upgrade;
		Refresh();
	}

	private void Refresh()
	{
		levelBar.Value = Level / controller.maxValueStat;
		levelLabel.Text = Level.ToString();
		// A null entry, meaning no level past this one in the table, counts as maxed.
		StatsLevelInfo next = controller.StatsInfo.GetStatInfoByLevel(Level + 1);
		if (next == null || Level >= controller.maxValueStat)
		{
			costLabel.Text = "-";
			requirementLabel.Text = Language.Get(controller.maxUpgradeReachedLabelKey);
			upgradeButton.controlIsEnabled = false;
			return;
		}
		costLabel.Text = next.upgradeCost.amount.ToString();
		// Example: with the captain at level 4 and the next level needing 5, the button stays off
		// and the label shows the key's text with {x} as 5.
		bool levelReached = MainMenuManager.Instance.Avatars.Captain.AvatarInfo.Level.LevelID >= next.requiredLevel;
		requirementLabel.Text = levelReached ? string.Empty : Language.Get(controller.requieresLevelKey).Replace("{x}", next.requiredLevel.ToString());
		upgradeButton.controlIsEnabled = levelReached;
	}

	private void Upgrade()
	{
		StatsLevelInfo next = controller.StatsInfo.GetStatInfoByLevel(Level + 1);
		if (GlobalParams.Instance.GoldCoins < next.upgradeCost.amount)
		{
			AlertMessage.Instance.Show(AlertMessage.Instance.notEnoughCash);
			// Accepting the alert opens the gold store, button 3 of the top bar.
			AlertMessage.Instance.notEnoughCash.buttonAccept.TempPressDelegate = () => MainMenuManager.Instance.topBar.SetSelectedButton(3);
			return;
		}
		// Each press makes a new service; OnUpgraded unsubscribes from it once it succeeds.
		upgradeService = IUpdateAvatarStatsService.CreateService();
		upgradeService.SucceededEvent += OnUpgraded;
		upgradeService.StartService(MainMenuManager.Instance, skill.ToString());
	}

	/// <summary>
	/// The service has already set the gold the server returned.
	/// </summary>
	private void OnUpgraded()
	{
		upgradeService.SucceededEvent -= OnUpgraded;
		switch (skill)
		{
		case SkillType.Shooting:
			Skills.shooting++;
			break;
		case SkillType.Passing:
			Skills.passing++;
			break;
		case SkillType.Dribbling:
			Skills.dribbling++;
			break;
		case SkillType.Speed:
			Skills.speed++;
			break;
		default:
			Skills.defense++;
			break;
		}
		Refresh();
	}
}
