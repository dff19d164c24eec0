/*
 * Shows a paged PvP leaderboard in a scroll list. Enabling the component requests the first page,
 * and scrolling past the limit requests more, passing the current item count as the offset.
 * canCallService keeps only one request in flight at a time. It turns off once the list holds
 * totalUsers entries, and a failure turns it back on.
 */
using UnityEngine;
using System;
using System.Collections;

public class LeaderboardPVP : MonoBehaviour {

	[SerializeField]
	private UIScrollList list;

	[SerializeField]
	private ItemLeaderboardPvP item;

	[SerializeField]
	private UISSSButton closeLeaderboardButton;

	private GetLeaderBoardService service;
	
	private LeaderBoardInfoList information;

	private int totalUsers = -1;

	private bool canCallService = true;

	/// <summary>
	/// Update requests the next page whenever ScrollPosition goes above this value.
	/// </summary>
	private float limitToScrollList = 1;

	public event Action OnClose;

	private void OnEnable(){
		closeLeaderboardButton.OnPressDelegate += OnCloseLeaderboard;

		StartServiceToGetList();
	}

	private void OnDisable(){
		closeLeaderboardButton.OnPressDelegate -= OnCloseLeaderboard;

		list.ClearList(true);
	}

	private void StartServiceToGetList(){
		if(canCallService){
			canCallService = false;

			service = new GetLeaderBoardService();
			service.StartService(MainMenuManager.Instance, GetParamsLeaderboardService());
			service.SucceededEvent += OnSucceededEvent;
			service.FailedEvent += ResetService;
		}
	}

	private void Update(){
		if(list.ScrollPosition > limitToScrollList){
			StartServiceToGetList();
		}
	}

	private UIListItemContainer CreateItem(LeaderBoardInfo information){
		ItemLeaderboardPvP tempItem = (ItemLeaderboardPvP)Instantiate(item);		
		tempItem.Initialize(information);		
		UIListItemContainer listItem = tempItem.GetComponent<UIListItemContainer>();

		return listItem;
	}

	private Hashtable GetParamsLeaderboardService(){
		Hashtable ht = new Hashtable();
		// The offset is the number of rows already shown; for example, with 20 rows loaded the
		// next page starts after 20.
		ht.Add("last", list.Count);
		return ht;
	}

	private void OnSucceededEvent(){
		canCallService = true;
		service.SucceededEvent -= OnSucceededEvent;		
		service.FailedEvent -= ResetService;
		CreateListItems();
		DefineTotalUsers();
	}

	private void CreateListItems(){
		information = service.Info as LeaderBoardInfoList;
		foreach(LeaderBoardInfo info in information.leaderBoardList){
			list.AddItem(CreateItem(info));
		}
		list.LateUpdate();
	}

	private void DefineTotalUsers(){
		totalUsers = information.totalUsers;
		// Once the loaded count equals the server's total, requests stop until the leaderboard is
		// closed and the flag is reset.
		canCallService = totalUsers == list.Count ? false : true;
	}

	private void ResetService(WebServiceErrorCodes code,string error){
		canCallService = true;
	}

	private void OnCloseLeaderboard(){
		if(OnClose != null){
			OnClose();
		}
		list.ClearList(true);
		canCallService = true;
	}
}
