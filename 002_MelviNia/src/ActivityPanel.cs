/*
 * Runs an activity panel in a fixed order. Load fetches the activity list, or reuses one already
 * held by the service, then fetches the user's activity states, then builds one row per activity
 * visible on the current platform and selects the first row. Selecting a row refills the single
 * shared description entry and shows the claim button only for activities that are not auto-given
 * and not yet claimed. Claiming a reward and sending an invite code each use their own lazily
 * created service. Every result handler detaches its service's callbacks before doing anything
 * else, so the next request starts with fresh ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActivityPanel : MonoBehaviour {
	
	public UIRadioBtn activityBtn;
	public UIRadioBtn inviteBtn;
	public UIButton activityGetBtn;
	public ActivityDescInfo desInfo;


	public UIScrollList activityItemList;
	public UIScrollList activityItemDescRoot;

	public GameObject activityLayer;
	public GameObject inviteLayer;
	public GameObject activityItemPrefab;


	public List<ActivityItem> activityItems;
	

	private IGetActivitysService getActivityService;
	private IGetUserActsStatesService getActStatesService;
	private ISendInviteCodeService sendInviteCode;
	private IGetActivityRewardService getActRewardService;

	private List<ActivityInfo> activityList;


	private ActivityItem curSelActItem;

	public UITextField inviteCodeLabel;
	
	void Start () {
		// This puts the shared desInfo container in as the description list's only entry;
		// ChangeActivityDesc depends on it, because it removes index 0 and adds the container
		// back.
		activityItemDescRoot.AddItem(desInfo.GetComponent<UIListItemContainer>());
	}


	void Update () {
	
	}

	public void Load()
	{
		this.gameObject.SetActive(true);
		// The list is kept across Load calls, so rows built on an earlier Load are reused rather
		// than rebuilt.
		if (activityItems == null)
		{
			activityItems = new List<ActivityItem>();
		}

		if (getActivityService == null)
		{
			getActivityService = IGetActivitysService.CreateService();
		}

		// Callbacks are registered only when nothing is cached. On the cached path
		// LoadActivitySuccess still unregisters them, and removing a handler that was never added
		// does nothing.
		if (getActivityService.activityList.Count == 0)
		{
			RegisterCallback();
			getActivityService.showLoadingScreen = true;
			getActivityService.StartService(this);
		}
		else
		{
			// Even with a cached list, the user's states are requested again on every Load.
			LoadActivitySuccess();
		}
		
	}

	/// <summary>
	/// 请求各种服务的回调 在此注册和反注册
	/// </summary>
	
	#region CallBack

	void RegisterCallback()
	{
		getActivityService.SucceededEvent += LoadActivitySuccess;
		getActivityService.FailedEvent += LoadActivityFailt;
	}

	void UnRegisterCallback()
	{
		getActivityService.SucceededEvent -= LoadActivitySuccess;
		getActivityService.FailedEvent -= LoadActivityFailt;
	}

	void RegisterGetActStatesCallback()
	{
		getActStatesService.SucceededEvent += GetActStatesSuccess;
		getActStatesService.FailedEvent += getActStatesFailt;
	}

	void UnRegisterGetActStatesCallback()
	{
		getActStatesService.SucceededEvent -= GetActStatesSuccess;
		getActStatesService.FailedEvent -= getActStatesFailt;
	}
	//取活动列表成功
	private void LoadActivitySuccess()
	{
		UnRegisterCallback();
		// The state service is created once and reused. Its callbacks are added before each
		// request because both of its handlers remove them.
		activityList = getActivityService.activityList;
		if (getActStatesService == null)
		{
			getActStatesService = IGetUserActsStatesService.CreateService();
			getActStatesService.showLoadingScreen = true;
		}

		RegisterGetActStatesCallback();
		getActStatesService.StartService(this,activityList);
	}

	//取活动列表失败
	private void LoadActivityFailt(WebServiceErrorCodes error, string message)
	{
		UnRegisterCallback();
		this.gameObject.SetActive(false);
	}

	//取玩家已领取活动列表
	private void GetActStatesSuccess()
	{
		UnRegisterGetActStatesCallback();
		// This forces the activity tab on and the activity layer visible before the rows are built
		// or selected.
		activityBtn.Value = true;
		OnActivityClick();
		initActivitysList();
	}

	private void getActStatesFailt(WebServiceErrorCodes error, string message)
	{
		UnRegisterGetActStatesCallback();
		this.gameObject.SetActive(false);
	}

	//输入邀请码成功
	private void OnSendInviteCodeSuccess(object data)
	{
		// Both delegates are cleared so that a later request cannot invoke this handler again
		// unless it reassigns them.
		sendInviteCode.FailedEvent = null;
		sendInviteCode.OnInputSuccess = null;
		ShowRewardData(sendInviteCode.rewardList);

	}
	//输入邀请码失败
	private void OnSendInviteCodeFaile(WebServiceErrorCodes code, string error)
	{
		sendInviteCode.FailedEvent = null;
		sendInviteCode.OnInputSuccess = null;
		var msg = new MessageDescriptor(true, false, false);
		msg.buttonAccept.label = "BUTTON_COPY_ASSIGN";
		msg.type = AlertMessageType.Information;
		msg.title = "TEXT_PROMPT";
		msg.label = "TEXT_INPUT_INVITE_CODE_ERROR";
		AlertMessage.Instance.Show(msg);
	}

	private void OnGetActRewardSuccess(object data)
	{
		getActRewardService.FailedEvent = null;
		getActRewardService.OnGetSuccess = null;

		var msg = new MessageDescriptor(true, false, false);
		msg.buttonAccept.label = "BUTTON_COPY_ASSIGN";
		msg.type = AlertMessageType.Information;
		msg.title = "TEXT_PROMPT";
		msg.label = "ACTIVITY_GOT_SUCCESS";
		AlertMessage.Instance.Show(msg);

		// This flags whichever row is selected at this moment as claimed. Reselecting the row then
		// keeps the claim button hidden without fetching the states again.
		curSelActItem.dataInfo.isGot = true;
		activityGetBtn.gameObject.SetActive(false);
		//服务器处理的不一样 一个处理邮件奖励的一个处理 其他类型的奖励 区分开来
		var service = new UpdateCurrencyService();
		service.StartService(this);
	}

	private void OnGetActRewardFailt(WebServiceErrorCodes code, string error)
	{
		getActRewardService.FailedEvent = null;
		getActRewardService.OnGetSuccess = null;
		string str = string.Empty;
		// Error codes map to localization keys. Any code not listed here falls back to the generic
		// failure text.
		switch (code)
		{ 
			case WebServiceErrorCodes.ActivityRewardError:
				str = "ACTIVITY_GOT_FAILT";
				break;
			case WebServiceErrorCodes.ActivityRewardError_NO_UC:
				str = "ACTIVITY_GOT_FAILT_NOT_UC";
				break;
			case WebServiceErrorCodes.ActivityRewardError_REGISTER_TIME:
				str = "ACTIVITY_GOT_FAILT_REGISTER_TIME";
				break;
			case WebServiceErrorCodes.ActivityRewardError_TIME:
				str = "ACTIVITY_GOT_FAILT_TIME";
				break;
			default:
				str = "ACTIVITY_GOT_FAILT";
				break;
        }
		var msg = new MessageDescriptor(true, false, false);
		msg.buttonAccept.label = "BUTTON_COPY_ASSIGN";
		msg.type = AlertMessageType.Information;
		msg.title = "TEXT_PROMPT";
		msg.label = str;
		AlertMessage.Instance.Show(msg);
	}
	#endregion
	

	
	private void initActivitysList()
	{
		// With no activities nothing is built or selected, and the description and claim button
		// keep their previous state.
		if (activityList.Count == 0)
		{
			return;
		}

		// Rows already exist from an earlier Load, so only the first row is selected again. This
		// avoids creating duplicate rows.
		if (activityItems.Count > 0)
		{
			//默认选中
			activityItems[0].GetComponentInChildren<UIRadioBtn>().Value = true;
			ChangeActivityDesc(activityItems[0]);
			return;
		}

		// Activities hidden for this platform get no row, so an index in activityItems need not
		// match the same index in activityList.
		foreach (var info in activityList)
		{
			//控制平台的显示
			if (!info.CheckCanView(IAPManager.Instance.IAPPlatform.ID))
			{
				continue;
			}
			var content = Instantiate(activityItemPrefab) as GameObject;

			var item = content.GetComponent<ActivityItem>();
			item.ItemClick = OnActivityItemClick;
			item.Init(info);
			activityItemList.AddItem(content.GetComponent<UIListItemContainer>());
			activityItems.Add(item);
		}
		
		// Every activity was filtered out by platform, so there is no row to select.
		if (activityItems.Count == 0)
		{
			return;
		}

		activityItems[0].GetComponentInChildren<UIRadioBtn>().Value = true;
		ChangeActivityDesc(activityItems[0]);
	}

	/// <summary>
	/// The button shows only when IsAutoGive and isGot are both false. For example, IsAutoGive
	/// false with isGot true hides it.
	/// </summary>
	private void CheckActGetBtnVisiable()
	{
		//判断当前活动是不是自动领取
		if (!curSelActItem.dataInfo.IsAutoGive)
		{
			//判断当前活动玩家是否领取
			if (!curSelActItem.dataInfo.isGot)
			{
				activityGetBtn.gameObject.SetActive(true);
			}
			else
			{
				activityGetBtn.gameObject.SetActive(false);
			}
		}
		else
		{
			activityGetBtn.gameObject.SetActive(false);
		}
	}

	private void ChangeActivityDesc(ActivityItem item)
	{
		curSelActItem = item;
		// The shared desInfo container is taken out, refilled with the item's data and added back
		// as the only entry.
		activityItemDescRoot.RemoveItem(0, false);
		desInfo.Init(item.dataInfo);
		
		activityItemDescRoot.AddItem(desInfo.GetComponent<UIListItemContainer>());

		CheckActGetBtnVisiable();
	}


	#region 输入邀请码处理

	private void ShowRewardData(List<RewardInfo> rewardList)
	{
		//获取奖励
		string str = Language.Get("TEXT_INPUT_INVITE_CODE_SUCCESS");
		string showText = string.Empty;
		// This builds "name:amount" pairs joined by ", ". For example, names A and B with amounts
		// 50 and 10 give "A:50, B:10". A reward whose display name comes back empty is skipped
		// entirely, including its XP.
		foreach (var reward in rewardList)
		{
			var currencyType = -1;
			string CurrencyName = reward.getCurrencyDisplayName(ref currencyType);
			if (CurrencyName != string.Empty)
			{
				string currencyName = Language.Get(CurrencyName);
				showText += showText == string.Empty ? currencyName + (":" + reward.Amount) : (", " + currencyName + (":" + reward.Amount));

				// Only currency type 1, as set through the ref argument, also adds its amount to
				// the local UserXP.
				if (currencyType == 1)
				{
					GlobalParams.Instance.UserXP += reward.Amount;
				}
			}
		}

		// The localized success text acts as a format string, and the joined reward list fills its
		// {0}.
		str = string.Format(str, showText);

		var msg = new MessageDescriptor(true, false, false);
		msg.title = Language.Get("TEXT_PROMPT");
		msg.label = str;
		msg.type = AlertMessageType.Information;
		msg.buttonAccept.label = "BUTTON_COPY_ASSIGN";
		msg.isLoadContentFromServer = true;
		AlertMessage.Instance.Show(msg);

		//服务器处理的不一样 一个处理邮件奖励的一个处理 其他类型的奖励 区分开来
		var service = new UpdateCurrencyService();
		service.StartService(this);
	}
	#endregion
	
	#region 按钮

	private void OnActivityClick()
	{
		activityLayer.SetActive(true);
		inviteLayer.SetActive(false);
    }

	private void OnInviteClick()
	{
		activityLayer.SetActive(false);
		inviteLayer.SetActive(true);
	}

	private void OnActivityGetClick()
	{
		// Nothing happens until a row has been selected.
		if (curSelActItem != null)
		{
			if (getActRewardService == null)
			{
				getActRewardService = IGetActivityRewardService.CreateService();
				getActRewardService.showLoadingScreen = true;
				getActRewardService.internalErrorHandling = false;
			}
			// Both delegates are assigned rather than added on every click, because both handlers
			// set them back to null.
			getActRewardService.OnGetSuccess = OnGetActRewardSuccess;
			getActRewardService.FailedEvent = OnGetActRewardFailt;

			getActRewardService.StartService(this, curSelActItem.dataInfo.ID);
		}
	}

	private void OnInviteCodeOverClick()
	{
		string code = inviteCodeLabel.Text;
		code = code.Trim();
		// Input that is empty or only whitespace is ignored, and the field keeps its text.
		// Otherwise the field is cleared before the code is sent.
		if(code.Length == 0 )
		{
			return;
		}

		inviteCodeLabel.Text = string.Empty;
		if (sendInviteCode == null)
		{
			sendInviteCode = ISendInviteCodeService.CreateService();
			sendInviteCode.showLoadingScreen = true;
			sendInviteCode.internalErrorHandling = false;
		}
		sendInviteCode.OnInputSuccess = OnSendInviteCodeSuccess;
		sendInviteCode.FailedEvent = OnSendInviteCodeFaile;

		sendInviteCode.StartService(this, code);
	}

	private void OnCloseClick()
	{
		this.gameObject.SetActive(false);
    }

	private void OnActivityItemClick(ActivityItem clickItem)
	{
		
		// Clicking the row that is already selected only rechecks the claim button and does not
		// rebuild the description.
		if (curSelActItem != null && clickItem.Equals(curSelActItem))
		{
			CheckActGetBtnVisiable();
			return;
		}
		curSelActItem = clickItem;
		ChangeActivityDesc(curSelActItem);
	}
	#endregion
}
