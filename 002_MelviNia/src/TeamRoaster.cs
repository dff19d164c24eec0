/*
 * Switches the team screen among its main, training and recruiting sub-panels. Only one panel is
 * brought in at a time and the other two are dismissed. Load wires the teammate list's train and
 * recruit requests to their panels, and each sub-panel's ClosedPanel back to the main panel.
 * currentPanel records which one is showing for IsMainPanel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TeamRoaster : PanelInformation
{
	private enum TeamRoasterPanel
	{
		Main,
		Training,
		Recruit
	}

	[SerializeField]
	private UITeammate uiTeamMate;

	[SerializeField]
	private TrainPanel trainController;

	[SerializeField]
	private RecruitPanel recruitController;

	[SerializeField]
	private UIPanel mainPanel;

	[SerializeField]
	private UIPanel trainPanel;

	[SerializeField]
	private UIPanel recruitPanel;

	[SerializeField]
	private List<ItemTeamRoaster> itemsBots;

	private TeamRoaster.TeamRoasterPanel currentPanel;

	public bool IsMainPanel
	{
		get
		{
			return this.currentPanel == TeamRoaster.TeamRoasterPanel.Main;
		}
	}

	public override void Load()
	{
		base.IsVisible = true;
		// The main panel is shown before the callbacks are attached.
		this.SetMainPanel();
		this.uiTeamMate.Trained = this.TrainBot;
		this.uiTeamMate.ShowRecruitPanel = this.SetRecruitPanel;
		this.trainController.ClosedPanel = this.SetMainPanel;
		this.recruitController.ClosedPanel = this.SetMainPanel;
	}
	
	private void TrainBot(ItemTeamRoaster item)
	{
		this.SetTrainPanel();
		// The previous bot's avatar is cleared before the new bot is set and shown.
		this.trainController.DestroyCurrentAvatar();
		this.trainController.SetCurrentBot(item.BotBasicInfo);
		this.trainController.Show();
	}

	public void SetMainPanel()
	{
		this.currentPanel = TeamRoaster.TeamRoasterPanel.Main;
		// Returning to the main panel also restarts the teammate list.
		this.uiTeamMate.Restart();
		this.mainPanel.BringIn();
		this.trainPanel.Dismiss();
		this.recruitPanel.Dismiss();
	}

	private void SetTrainPanel()
	{
		this.currentPanel = TeamRoaster.TeamRoasterPanel.Training;
		this.mainPanel.Dismiss();
		this.trainPanel.BringIn();
		this.recruitPanel.Dismiss();
	}

	private void SetRecruitPanel()
	{
		this.currentPanel = TeamRoaster.TeamRoasterPanel.Recruit;
		this.mainPanel.Dismiss();
		this.trainPanel.Dismiss();
		this.recruitPanel.BringIn();
		this.recruitController.Show();
	}
}
