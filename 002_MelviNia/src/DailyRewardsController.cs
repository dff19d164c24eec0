/*
 * Decides when to open the daily reward panel and fills its tiles. When rewards are pending,
 * UpdateData shows the panel at once. Otherwise, once the real-time threshold in GlobalParams has
 * passed, it starts a sync service whose success stores the reward data and opens the panel. After
 * the bring-in transition ends, the tiles are filled and IsVisible is set. After dismissal the
 * pending flag is cleared and listeners are notified.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DailyRewardsController : MonoBehaviour 
{
	public event Action onDismissDailyReward;
	public event Action onShowDailyReward;
	
	public UIPanel panel;
	public UISSSButton continueBtn;
	public List<DailyRewardItem> rewardItems;
		
	public bool IsVisible { get; private set; }
	
	/// <summary>
	/// Kept as a field so the success callback can read the service's Info.
	/// </summary>
	private ObtainSyncDataService syncDataService;

	public void UpdateData()
    {	
		if (!IsVisible)
		{
			//An extra check just in case
			if (GlobalParams.Instance.HasPendingDailyRewards)
			{
				ShowRewards();
			}
			else
			{
				if (Time.realtimeSinceStartup > GlobalParams.Instance.NextRealTimeDailyReward)
				{
                    syncDataService = new ObtainSyncDataService();
                    syncDataService.SucceededEvent += OnRewardServiceSucceded;
                    syncDataService.StartService(this, IAPPlatformID.StoreKit);
				}
			}
		}
	}

	private void OnRewardServiceSucceded()
    {
		// A reply that grants nothing today (no day, no list) leaves the calendar closed.
		if (syncDataService.Info.dailyRewardInfo == null || !syncDataService.Info.dailyRewardInfo.hasGrantedReward)
		{
			return;
		}
		GlobalParams.Instance.DailyRewardData = syncDataService.Info.dailyRewardInfo;

        ShowRewards();
    }

	private void ShowRewards()
	{	
		// The continue button is rebound on every show, replacing any earlier handler.
		continueBtn.OnPressDelegate = OnRewardsExit;
		
		panel.AddTempTransitionDelegate(OnBringInEnd);
		panel.BringIn();
	}
	
	private void OnRewardsExit()
	{
		panel.AddTempTransitionDelegate(OnDismissEnd);
		panel.Dismiss();	
	}
	
	private void OnBringInEnd(UIPanelBase panel, EZTransition transition)
	{
		// Tiles are matched to rewards by index, so rewardItems must hold at least as many tiles
		// as the reward list has entries.
		for (int i = 0; i < GlobalParams.Instance.DailyRewardData.dailyRewardList.Count; i++)
		{
			DailyReward reward = GlobalParams.Instance.DailyRewardData.dailyRewardList[i];
			rewardItems[i].SetData(reward, GlobalParams.Instance.DailyRewardData.currentDay);
		}
		
		if (onShowDailyReward != null)
		{
			onShowDailyReward();
		}
		
		IsVisible = true;	
	}
	
	private void OnDismissEnd(UIPanelBase panel, EZTransition transition)
	{
		IsVisible = false;
		GlobalParams.Instance.HasPendingDailyRewards = false;
		
		if (onDismissDailyReward != null)
		{
			onDismissDailyReward();
		}
	}
	
	private void Start()
	{
		IsVisible = false;
	}

	private void Update()
	{
		// Editor-only shortcut: pressing R reruns the reward check.
		if(Input.GetKeyDown(KeyCode.R) && Application.isEditor)
		{
			UpdateData();
		}
	}
}
