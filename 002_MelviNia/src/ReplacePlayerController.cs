/*
 * Runs the recruit screen, where a teammate slot is swapped for a Facebook friend or a random bot.
 * Load requests the friend list and keeps friends who use the app, then asks a player-info service
 * for their avatars; Initialize drops friends without one, sorts by name and shows the TEAMMATES
 * panel. A teammate's recruit button records the slot in ReplacedTeamMateIndex, builds the
 * candidate list and switches to the RECRUIT panel. Choosing a row first previews its avatar. The
 * update service is only called once that preview exists, because the success handler promotes the
 * preview avatar into the recorded slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReplacePlayerController : PanelInformation
{
    /// <summary>
    /// Panel indexes passed to panelManager and to CustomSetupAvatars.
    /// </summary>
    public const int TEAMMATES = 0;
    public const int RECRUIT = 1;
    
    public string botKey;

    public UIScrollList list;
    public PlayerListItem playerItem;

    /// <summary>
    /// Falls back to TEAMMATES when the panel manager has no current panel.
    /// </summary>
    public int CurrentActivePanelIndex
    {
        get
        {
            UIPanelBase currentPanel = panelManager.CurrentPanel;
            if (currentPanel)
            {
                return currentPanel.index;
            }
            else
            {
                return TEAMMATES;
            }
        }
    }

    public PlayerListItem CurrentViewingElement
    {
        get;
        private set;
    }

    /// <summary>
    /// Teammate slot chosen by the last recruit button press; Recruit and OnUpdateTeamSucceed both
    /// read it.
    /// </summary>
    public int ReplacedTeamMateIndex
    {
        get;
        private set;
    }

    public SpriteText playerName;
    public SpriteText playerBonusLabel;
    public Color orange;
    public string mainMenuRecruitMessageKey;

    public string botLabelKey = "BOT_HOME_LABEL";

    public UIPanel coinsRecruitPanel;
    public UIPanel playerDescriptionPanel;
    public UIPanelManager panelManager;

    public UISSSButton leftPlayerRecruitBtns;
    public UISSSButton middlePlayerRecruitBtns;
    public UISSSButton rightPlayerRecruitBtns;
    public List<TeammatesRecruitingLabels> teammatesInfo;

    public Transform inviteFriendsTransform;
    public GameObject inviteFriendsButtonPrefab;
	UISSSButton inviteFriendsBtn;

    private IUpdateTeamMemberService replacePlayerService;

    private IGetPlayerInfoService avatarInfoService;

    private List<FriendsInformation> friends;

    private AvatarInformation recruitOnPreview;

    private void Awake()
    {
        // The invite button is created at runtime under inviteFriendsTransform, at its local
        // origin, and forwards presses to the main menu's invite handler.
        GameObject inviteFriendsBtnObj = Instantiate(inviteFriendsButtonPrefab) as GameObject;
        inviteFriendsBtnObj.transform.parent = inviteFriendsTransform;
        inviteFriendsBtnObj.transform.localPosition = Vector3.zero;

        inviteFriendsBtn = inviteFriendsBtnObj.GetComponent<UISSSButton>();
        inviteFriendsBtn.OnPressDelegate = MainMenuManager.Instance.OnInviteFriends;
    }

	void Start ()
    {
        replacePlayerService = new OnlineUpdateTeamMemberService();
        for (int i = 0; i < teammatesInfo.Count; i++)
        {
            // Copying i gives each closure its own slot number; capturing the loop variable
            // directly could leave every button with the final value.
            int j = i;
            teammatesInfo[i].recruitBtn.OnPressDelegate = () => 
            {
                ReplacedTeamMateIndex = j;
                CurrentViewingElement = null;
                // The list is rebuilt on each press, so it reflects the current team, which
                // changes after every recruit.
                CreateNewList();
                SelectPanel(RECRUIT);
            };
        }
        SetTeammatesNames();		
	}

    /// <summary>
    /// Relabels each teammate row: rows with a valid Facebook id get their name fetched, and the
    /// rest are labelled as bots. GetTeamMate is called for each teammatesInfo entry, so there must
    /// be at least as many team mates as entries.
    /// </summary>
    private void SetTeammatesNames()
    {
        // Clearing first means a row whose id check fails cannot keep an id from an earlier call.
        for (int i = 0; i < teammatesInfo.Count; i++)
        {
            teammatesInfo[i].fbID = string.Empty;
        }
        for (int i = 0; i < teammatesInfo.Count; i++)
        {
            string fbid = MainMenuManager.Instance.Avatars.GetTeamMate(i).AvatarInfo.facebookId;
            if (Helpers.IsValidId(fbid))
            {
                teammatesInfo[i].fbID = fbid;
            }
            else
            {
                // "-1" marks a bot slot; the third loop treats it the same as an empty id.
                teammatesInfo[i].fbID = "-1"; //BOT
            }            
        }

        for (int i = 0; i < teammatesInfo.Count; i++)
        {
            if (teammatesInfo[i].fbID != string.Empty && teammatesInfo[i].fbID != "-1") //BOT
            {
                // The handler is assigned, not added, and all requests share it.
                // OnFacebookNameReceived finds its row by comparing ids, so replies can arrive in
                // any order.
                SocialNetworkManager.Instance.Facebook.onUserNameReceivedEvent = OnFacebookNameReceived;
                StartCoroutine(SocialNetworkManager.Instance.Facebook.ObtainUserNameFromFacebookID(teammatesInfo[i].fbID));
            }
            else
            {
                teammatesInfo[i].playerName.Text = Language.Get(botLabelKey);
                Vector3 position = teammatesInfo[i].playerBonusLabel.gameObject.transform.parent.transform.localPosition;
                // Pushes the bonus label's parent to z 1000 for bots; OnFacebookNameReceived sets
                // it back to -0.1 when a name arrives.
                position.z = 1000;
                teammatesInfo[i].playerBonusLabel.gameObject.transform.parent.transform.localPosition = position;
            }
        }
    }

    /// <summary>
    /// Fills each row whose fbID equals the reply's id with the recruit message. {X} becomes the
    /// upper-cased name placed between the orange and white Color values, and {Y} becomes the fixed
    /// reward "100".
    /// </summary>
    private void OnFacebookNameReceived(string name, string id, string pictureUrl)
    {
        string reward = "100";
        string message = Language.Get(mainMenuRecruitMessageKey);
        for (int i = 0; i < teammatesInfo.Count; i++)
        {
            if (teammatesInfo[i].fbID == id)
            {
                message = message.Replace("{X}", orange + Helpers.ConvertToUTF8(name).ToUpper() + Color.white);
                message = message.Replace("{Y}", reward);
                teammatesInfo[i].playerName.Text = message;

                Vector3 position = teammatesInfo[i].playerBonusLabel.gameObject.transform.parent.transform.localPosition;
                position.z = -0.1f;
                teammatesInfo[i].playerBonusLabel.gameObject.transform.parent.transform.localPosition = position;

                teammatesInfo[i].playerBonusLabel.Text = reward;
            }
        }
    }

    public override void Load()
    {        
        // Recreated on each Load, so a retry from the error alert starts from an empty list.
        friends = new List<FriendsInformation>();
        SocialNetworkManager.Instance.Facebook.FriendListReceivedEvent += OnFriendListSucceed;
        SocialNetworkManager.Instance.Facebook.FriendListFailedEvent += OnFriendListFailed;
        LoadingMessage.Instance.ShowMessage();
        // Both result handlers unsubscribe both events, so a later Load does not receive duplicate
        // calls.
        SocialNetworkManager.Instance.Facebook.RequestFriendList();        
    }

    private void OnFriendListSucceed(SocialNetworkBase _socialNetwork, List<SocialNetworkFriend> _friendList)
    {
        LoadingMessage.Instance.HideMessage();
        SocialNetworkManager.Instance.Facebook.FriendListReceivedEvent -= OnFriendListSucceed;
        SocialNetworkManager.Instance.Facebook.FriendListFailedEvent -= OnFriendListFailed;

        // With no friends at all, the section is closed and no avatar request is made.
        if(_friendList.Count == 0)
        {
			MainMenuManager.Instance.CurrentSection = MainMenuSections.None;
            return;
        }

        avatarInfoService = new OnlinePlayerInfoService();
        List<string> fbIDs = new List<string>();
        foreach (var f in _friendList)
        {
            // Keeps only friends who use the app, excluding the signed-in user. Each gets an entry
            // whose avatarInfo stays null until Initialize fills it in.
            if(f.isAppUser 
                && f.id != SocialNetworkManager.Instance.Facebook.UserData.id)
            {
                FriendsInformation info = new FriendsInformation();
                info.socialNetworkFriendInfo = f;
                info.avatarInfo = null;
                friends.Add(info);
                fbIDs.Add(f.id);
            }
        }

        avatarInfoService.SucceededEvent += Initialize;
        avatarInfoService.StartService(MainMenuManager.Instance, fbIDs);
    }

    private void OnFriendListFailed(SocialNetworkBase _socialNetwork, string error)
    {
        LoadingMessage.Instance.HideMessage();
        SocialNetworkManager.Instance.Facebook.FriendListReceivedEvent -= OnFriendListSucceed;
        SocialNetworkManager.Instance.Facebook.FriendListFailedEvent -= OnFriendListFailed;
        AlertMessage.Instance.Show(AlertMessage.Instance.facebookConnectionError);
        // Accept retries the whole Load; close reloads the main menu level with no section open.
        AlertMessage.Instance.facebookConnectionError.buttonAccept.TempPressDelegate = Load;
        AlertMessage.Instance.facebookConnectionError.buttonClose.TempPressDelegate = () =>
        {
			LevelLoader.Instance.LoadMainMenuLevel(new MenuInitializationInfo(MainMenuSections.None));
        };
    }

    /// <summary>
    /// Called by the avatar service on success, so it unsubscribes itself before reading the
    /// service's Info.
    /// </summary>
    public override void Initialize()
    {
        avatarInfoService.SucceededEvent -= Initialize;
        AvatarInformationList avatarInformationList = (AvatarInformationList)avatarInfoService.Info;

        // Matches avatars to friends by Facebook id; the inner break means only the first friend
        // with that id is filled.
        foreach (var player in avatarInformationList.avatarInformationList)
        {            
            foreach (var p in friends)
            {
                if(p.socialNetworkFriendInfo.id == player.facebookId)
                {
                    p.avatarInfo = player;
                    break;
                }
            }
        }

        for (int i = 0; i < friends.Count; i++)
        {
            if(friends[i].avatarInfo == null)
            {
                // Friends without an avatar are dropped; the i-- makes the loop recheck the
                // element that shifted into slot i.
                friends.RemoveAt(i);
                i--;
            }
        }

        friends.Sort((p1, p2) =>
        {
            return p1.socialNetworkFriendInfo.name.CompareTo(p2.socialNetworkFriendInfo.name);
        });

		IsVisible = true;
		SelectPanel(TEAMMATES);
		MainMenuCameraManager.Instance.SetRecruitCamera();
    }

    /// <summary>
    /// Rebuilds the RECRUIT list. The signed-in user and anyone already on the team (compared by
    /// avatar ID) are skipped, the rest are added in name order, and one random bot row always goes
    /// last. For friends Ann, Bob and Cy with Bob already a teammate, the rows are Ann, Cy, bot.
    /// </summary>
    private void CreateNewList()
    {        
        list.ClearList(true);
        // Clearing the selection keeps ReplacePlayer and OnShowPlayer from treating a row of the
        // cleared list as the viewed one.
        CurrentViewingElement = null;

        friends.Sort((p1, p2) =>
        {
            return p1.socialNetworkFriendInfo.name.CompareTo(p2.socialNetworkFriendInfo.name);
        });

        for (int i = 0; i < friends.Count; i++)
        {
            if (friends[i].avatarInfo.facebookId != SocialNetworkManager.Instance.Facebook.UserData.id)
            {                
                bool found = false;
                for (int j = 0; j < MainMenuManager.Instance.Avatars.TeamMateCount; j++)
                {
                    MainMenuAvatar item = MainMenuManager.Instance.Avatars.GetTeamMate(j);
                    if (item.AvatarInfo.ID == friends[i].avatarInfo.ID)
                    {
                        found = true;
                        break;
                    }
                }
                if(!found)
                {
                    PlayerListItem playerListItem = Instantiate(playerItem) as PlayerListItem;
                    playerListItem.ViewItemButtonActionEvent = OnShowPlayer;
                    playerListItem.SelectItemButtonActionEvent = ReplacePlayer;
                    list.AddItem(playerListItem.GetComponent<UIListItemContainer>());
                    playerListItem.SetItemData(friends[i], friends[i].socialNetworkFriendInfo.name, 
                        friends[i].avatarInfo.Level.LevelID.ToString(), "RECRUIT_BUTTON");
                }
            }
        }

        // The bot is built fresh on every rebuild, so its avatar data comes from a new
        // Helpers.CreateRandomBotInfo call each time.
        FriendsInformation bot = new FriendsInformation();
        bot.avatarInfo = Helpers.CreateRandomBotInfo();
        bot.socialNetworkFriendInfo = new SocialNetworkFriend();
        bot.socialNetworkFriendInfo.name = Language.Get(botKey);
        PlayerListItem _playerListItem = Instantiate(playerItem) as PlayerListItem;
        _playerListItem.ViewItemButtonActionEvent = OnShowPlayer;
        _playerListItem.SelectItemButtonActionEvent = ReplacePlayer;
        list.AddItem(_playerListItem.GetComponent<UIListItemContainer>());
        _playerListItem.SetItemData(bot, bot.socialNetworkFriendInfo.name,
                        bot.avatarInfo.Level.LevelID.ToString(), "RECRUIT_BUTTON");

        // Pictures load in a coroutine, so building the list does not wait on the network.
        StartCoroutine(SetIcons());
    }

    /// <summary>
    /// Downloads row pictures one at a time, waiting for each request before starting the next.
    /// Rows without a PlayerListItem or a picture URL are skipped, and failed downloads are only
    /// logged.
    /// </summary>
    private IEnumerator SetIcons()
    {
        for (int i = 0; i < list.Count; i++)
        {
            UIListItemContainer selectedElement = (UIListItemContainer)list.GetItem(i);
            PlayerListItem selectedItem = selectedElement.GetComponent<PlayerListItem>();
            if (selectedItem == null)
            {
                continue;
            }
                    
            if (((FriendsInformation)selectedItem.ItemData).socialNetworkFriendInfo.pictureUrl != string.Empty
                 && ((FriendsInformation)selectedItem.ItemData).socialNetworkFriendInfo.pictureUrl != string.Empty
                 && ((FriendsInformation)selectedItem.ItemData).socialNetworkFriendInfo.pictureUrl != null
                 && ((FriendsInformation)selectedItem.ItemData).socialNetworkFriendInfo.pictureUrl.Length > 0)
            {
                WWW pic = new WWW(((FriendsInformation)selectedItem.ItemData).socialNetworkFriendInfo.pictureUrl);
                yield return pic;
                if (pic.error != null)
                {
                    Debug.Log("Error downloading picture " + ((FriendsInformation)selectedItem.ItemData).socialNetworkFriendInfo.pictureUrl + " - " + pic.error);
                }
                else if (selectedItem != null)
                {
                    Texture2D disposedTexture = pic.texture;
                    selectedItem.SetElementIcon(disposedTexture);
                }
            }
        }
    }

    /// <summary>
    /// Highlights the chosen row and asks the service to swap the teammate in ReplacedTeamMateIndex
    /// for the row's player, once the row's player is the preview that the reply promotes.
    /// </summary>
    private void ReplacePlayer(IRivalsScrollItem _info)
    {
        PlayerListItem selectedElement = (PlayerListItem)_info;
        AvatarInformation rowAvatarInfo = ((FriendsInformation)selectedElement.ItemData).avatarInfo;
        // A row other than the viewed one is first sent to the preview and marked in
        // recruitOnPreview, and its recruit waits for OnPreviewAvatarCreated. A second press on
        // the viewed row recruits at once if no preview is still pending.
        if (CurrentViewingElement != selectedElement)
        {
            recruitOnPreview = rowAvatarInfo;
            RefreshPreviewAvatar(rowAvatarInfo);
        }

        //Set active element and propagate the event to controls
        if (CurrentViewingElement != null)
        {
            CurrentViewingElement.SetActiveViewingElement(false);
        }
        CurrentViewingElement = selectedElement;

        if (CurrentViewingElement != null)
        {
            CurrentViewingElement.SetActiveViewingElement(true);
        }

        // Null means no preview is pending, so the service can start now.
        if (recruitOnPreview == null)
        {
            Recruit(rowAvatarInfo);
        }
    }

    private void Recruit(AvatarInformation rowAvatarInfo)
    {
        // Removing before adding keeps exactly one subscription, however many recruits are
        // started.
        replacePlayerService.SucceededEvent -= OnUpdateTeamSucceed;
        replacePlayerService.SucceededEvent += OnUpdateTeamSucceed;
        // Sends the ID of the teammate being replaced and the ID of the chosen avatar.
        string teammateID = MainMenuManager.Instance.Avatars.GetTeamMate(ReplacedTeamMateIndex).AvatarInfo.ID;
        replacePlayerService.StartService(this, teammateID, rowAvatarInfo.ID);
    }

    protected override void OnPreviewAvatarCreated(AvatarInformation _avt, GameObject _avatarObj)
    {
        base.OnPreviewAvatarCreated(_avt, _avatarObj);
        // Only the avatar marked in ReplacePlayer triggers a recruit. Clearing the mark first
        // stops a later preview of the same avatar from sending a second request.
        if (recruitOnPreview == _avt)
        {
            recruitOnPreview = null;
            Recruit(_avt);
        }
    }

    private void OnUpdateTeamSucceed()
    {
        // This must run before SelectPanel, whose CustomSetupAvatars sets Preview to null;
        // SetTeammatesNames then relabels the slots for the new team.
        MainMenuManager.Instance.Avatars.PromotePreviewToTeamMate(ReplacedTeamMateIndex);
        coinsRecruitPanel.Dismiss();
        playerDescriptionPanel.Dismiss();
        SelectPanel(TEAMMATES);
        CurrentViewingElement = null;
        SetTeammatesNames();        
    }   

    private void OnShowPlayer(IRivalsScrollItem _info)
    {
        // Marks the row as viewed and shows its details; unlike ReplacePlayer, it never starts a
        // recruit.
        PlayerListItem selectedElement = (PlayerListItem)_info;

        //Set active element and propagate the event to controls
        if (CurrentViewingElement != null)
        {
            CurrentViewingElement.SetActiveViewingElement(false);
        }
        CurrentViewingElement = selectedElement;

        if (CurrentViewingElement != null)
        {
            CurrentViewingElement.SetActiveViewingElement(true);
        }

        // The bot row (named by botKey) gets no coin reward panel and no recruit message.
        if (((FriendsInformation)CurrentViewingElement.ItemData).socialNetworkFriendInfo.name != Language.Get(botKey))
        {
            coinsRecruitPanel.BringIn();
            playerDescriptionPanel.BringIn();
            // Same fixed reward and placeholder format as OnFacebookNameReceived.
            string reward = "100";
            string message = Language.Get(mainMenuRecruitMessageKey);
            message = message.Replace("{X}", orange + ((FriendsInformation)CurrentViewingElement.ItemData).socialNetworkFriendInfo.name.ToUpper() + Color.white);
            message = message.Replace("{Y}", reward);
            playerName.Text = message;
            playerBonusLabel.Text = reward;
        }
        else
        {
            coinsRecruitPanel.Dismiss();
            playerDescriptionPanel.BringIn();
            playerName.Text = orange + ((FriendsInformation)CurrentViewingElement.ItemData).socialNetworkFriendInfo.name.ToUpper();
        }
        RefreshPreviewAvatar(((FriendsInformation)CurrentViewingElement.ItemData).avatarInfo);
    }

    /// <summary>
    /// Dismissing both side panels on every switch means details only reappear after a row is
    /// viewed again.
    /// </summary>
    public void SelectPanel(int panelIndex)
    {
        panelManager.BringInImmediate(panelIndex);
        coinsRecruitPanel.Dismiss();
        playerDescriptionPanel.Dismiss();
        CustomSetupAvatars(panelIndex);
    }

    /// <summary>
    /// Avatars are placed by CustomSetupAvatars on each panel switch, so the base setup is replaced
    /// with nothing.
    /// </summary>
    protected override void SetupAvatars()
    {
        //Does nothing  
    }

    private void CustomSetupAvatars(int panelIndex)
    {
        // The captain is hidden on both panels.
        MainMenuManager.Instance.Avatars.Captain.DisableForSection();
        switch (panelIndex)
        {
            case TEAMMATES:                
                for(int i = 0; i < MainMenuManager.Instance.Avatars.TeamMateCount; i++)
                {
                    MainMenuAvatar item = MainMenuManager.Instance.Avatars.GetTeamMate(i);                    
                    // recruitPlayerPositions[0] belongs to the preview (see SetupPreviewAvatar),
                    // so teammate i stands at i + 1, and the array needs TeamMateCount + 1
                    // entries.
                    item.SetupForSection(true, true, false,
                        MainMenuManager.Instance.idleAvatarAnimName, 
                        MainMenuManager.Instance.MenuData.recruitPlayerPositions[i + 1]);
                }             
                break;
            case RECRUIT:                
            // Any index other than TEAMMATES is handled like RECRUIT and hides every teammate.
            default:
                for(int i = 0; i < MainMenuManager.Instance.Avatars.TeamMateCount; i++)
                {
                    MainMenuAvatar item = MainMenuManager.Instance.Avatars.GetTeamMate(i);
                    item.DisableForSection();
                }                
                break;
        }
        // The preview is cleared on every switch, so a row must be viewed again to show one.
        MainMenuManager.Instance.Avatars.Preview = null;
    }

    protected override void SetupPreviewAvatar()
    {
        MainMenuManager.Instance.Avatars.Preview.SetupForSection(
            MainMenuManager.Instance.MenuData.recruitPlayerPositions[0]);
    }

}
