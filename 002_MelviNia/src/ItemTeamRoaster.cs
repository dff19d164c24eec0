/*
 * Handles one owned bot's card in the roster list. Init binds the bot and looks up its team entry,
 * and the card's buttons flip it or raise the Selected, Trained and Dismissed events for a
 * listener. For a swap, ActiveCurrentAvatar and DesactiveCurrentAvatar send the state change
 * through the update-state service. Only after the service succeeds do they update the local team
 * loader and replace the teammate shown in the main menu. Dismissal asks for confirmation, calls
 * the contract service and removes the member locally on success. Update refreshes the check icon
 * each frame.
 */
using System;
using UnityEngine;

public class ItemTeamRoaster : UIListItemContainer
{
	[SerializeField]
	private UISSSButton button;
	
	[SerializeField]
	private Card enableCard;
	
	[SerializeField]
	private Card disableCard;
	
	[SerializeField]
	private UISSSButton selectButton;
	
	[SerializeField]
	private UISSSButton trainButton;
	
	[SerializeField]
	private UISSSButton dismissButton;
	
	[SerializeField]
	private SimpleSprite thumbnail;
	
	[SerializeField]
	private SpriteText botName;
	
	[SerializeField]
	private SpriteText botSpecialty;
	
	[SerializeField]
	private SpriteText labelLevel;
	
	[SerializeField]
	private SimpleSprite checkIcon;
	
	/// <summary>
	/// Set by DesactiveCurrentAvatar and read later by the deactivation and avatar-creation
	/// callbacks, which ties the two asynchronous results to the same swap.
	/// </summary>
	private AvatarInformation currentAvatarToReplace;

	private Transform checkIconTransform;

	private TeamLoaderForMainMenu teamLoaderInfo;

	private IUpdateStateService activateBotService;

	private IUpdateContractBot updateContractBotService;

	/// <summary>
	/// Captured in Start so the check icon can be hidden by scaling it to zero and later restored
	/// to its authored size.
	/// </summary>
	private Vector3 initialIconSize = Vector3.zero;

	public Action<ItemTeamRoaster> Selected;

	public Action<ItemTeamRoaster> Dismissed;

	public Action<ItemTeamRoaster> Trained;

	public Action<ItemTeamRoaster> Flipped;
	
	public bool IsFlipped { get; private set; }

	public AvatarInformation AvatarInformation { get; private set; }

	public BotBasicInfo BotBasicInfo { get; private set; }

	public override void Start()
	{
		base.Start();
		this.AddCallbacks();
		this.ManageCheckIcon();
		this.activateBotService = IUpdateStateService.CreateService();
		this.updateContractBotService = IUpdateContractBot.CreateService();
	}

	public void Flip()
	{
		// Both card faces flip together and IsFlipped tracks which face is up.
		this.IsFlipped = !this.IsFlipped;
		this.disableCard.Flip();
		this.enableCard.Flip();
	}

	public void ActiveCurrentAvatar()
	{
		this.activateBotService.StartService(this, true, this.BotBasicInfo.ID, GlobalParams.Instance.UserID);
		// The handler removes itself on success, so it runs once per request.
		this.activateBotService.SucceededEvent += this.ActivateBotSucceeded;
	}

	private void ActivateBotSucceeded()
	{
		this.activateBotService.SucceededEvent -= this.ActivateBotSucceeded;
		// The local team loader is marked only after the server accepts the activation, and only
		// then is the avatar built.
		this.teamLoaderInfo.ActiveAvatarInformation(this.AvatarInformation);
		this.LoadAvatarInMainMenu();
	}

	private void LoadAvatarInMainMenu()
	{
		// One-shot subscription, since PositioningAvatar unsubscribes as soon as the avatar
		// exists.
		AvatarFactory.Instance.AvatarCreated += this.PositioningAvatar;
		AvatarFactory.Instance.CreateAvatar(this.AvatarInformation, AvatarInitType.MainMenu);
	}

	private void PositioningAvatar(AvatarInformation avatarInformation, GameObject avatarObject)
	{
		AvatarFactory.Instance.AvatarCreated -= this.PositioningAvatar;
		// Only a swap records an avatar to replace, so a plain avatar creation leaves the main
		// menu team unchanged.
		if (this.currentAvatarToReplace != null)
		{
			MainMenuAvatar avatar = avatarObject.GetComponent<MainMenuAvatar>();
			MainMenuManager.Instance.Avatars.ReplaceTeamMate(avatar, this.currentAvatarToReplace);
			this.currentAvatarToReplace = null;
		}
	}

	public void DesactiveCurrentAvatar(BotBasicInfo avatarToReplace)
	{
		this.currentAvatarToReplace = avatarToReplace.ToAvatarInformation();
		this.activateBotService.StartService(this, false, avatarToReplace.ID, GlobalParams.Instance.UserID);
		this.activateBotService.SucceededEvent += this.DesactivateBotSucceded;
	}

	private void DesactivateBotSucceded()
	{
		this.activateBotService.SucceededEvent -= this.DesactivateBotSucceded;
		// The team loader looks members up by integer ID, while the stored avatar ID is a string.
		int id = int.Parse(this.currentAvatarToReplace.ID);
		AvatarInformation teamMemberById = this.teamLoaderInfo.GetTeamMemberById(id);
		this.teamLoaderInfo.DesactiveAvatarInformation(teamMemberById);
	}

	private void DismissBot()
	{
		// An active bot cannot be dismissed, so the player has to swap it out first.
		if (this.AvatarInformation.isActive)
		{
			AlertMessage.Instance.Show(AlertMessage.Instance.cannotDimissPlayerSelected);
			return;
		}
		this.ActiveConfirmationAlertToDismiss();
	}

	private void ActiveConfirmationAlertToDismiss()
	{
		MessageDescriptor doYouWantToDismissThisPlayer = AlertMessage.Instance.doYouWantToDismissThisPlayer;
		// The dismissal only runs if the player accepts the shared confirmation message.
		doYouWantToDismissThisPlayer.buttonAccept.TempPressDelegate = this.DismissBotService;
		AlertMessage.Instance.Show(doYouWantToDismissThisPlayer);
	}

	private void DismissBotService()
	{
		this.updateContractBotService.StartService(this, false, this.BotBasicInfo, GlobalParams.Instance.UserID);
		// Removing before adding keeps a single handler even if the player confirms more than
		// once.
		this.updateContractBotService.SucceededEvent -= this.DismissedNow;
		this.updateContractBotService.SucceededEvent += this.DismissedNow;
	}
	
	private void DismissedNow()
	{
		// The member is removed locally first, so listeners of Dismissed already see the updated
		// team.
		this.teamLoaderInfo.RemoveTeamMember(this.AvatarInformation);
		if (this.Dismissed != null)
		{
			this.Dismissed(this);
		}
	}

	private void TrainBot()
	{
		if (this.Trained != null)
		{
			this.Trained(this);
		}
	}

	private void SelectBot()
	{
		// Selecting a bot that is already active only shows an alert and raises no event.
		if (this.AvatarInformation.isActive)
		{
			AlertMessage.Instance.Show(AlertMessage.Instance.playerAlreadySelected);
			return;
		}
		this.Selected(this);
	}

	private void ManageCheckIcon()
	{
		this.checkIconTransform = this.checkIcon.transform;
		this.initialIconSize = this.checkIconTransform.localScale;
	}

	public void Init(BotBasicInfo info, TeamLoaderForMainMenu teamInfo)
	{
		this.BotBasicInfo = info;
		this.SetTexts();
		this.SetThumbnail(info.Thumbnail);
		// The loader is stored before the lookup because AvatarInformation comes from it by the
		// bot's ID.
		this.teamLoaderInfo = teamInfo;
		this.AvatarInformation = this.teamLoaderInfo.GetTeamMemberById(info.ID);
	}

	private void SetTexts()
	{
		this.botName.Text = this.BotBasicInfo.name;
		this.botSpecialty.Text = Language.Get(this.BotBasicInfo.specialty.ToString());
		this.labelLevel.Text = this.BotBasicInfo.numLevel.ToString();
	}

	private void SetCheckIcon()
	{
		// A bot with no team entry, or one that is inactive, gets its check icon scaled to zero.
		if (this.AvatarInformation != null && this.AvatarInformation.isActive)
		{
			this.checkIconTransform.localScale = this.initialIconSize;
			return;
		}
		this.checkIconTransform.localScale = Vector3.zero;
	}

	private void SetThumbnail(Texture2D texture)
	{
		this.thumbnail.SetTexture(texture);
		this.thumbnail.UpdateUVs();
	}

	private void AddCallbacks()
	{
		this.button.OnPressDelegate = this.StartFlip;
		this.selectButton.OnPressDelegate = this.SelectBot;
		this.trainButton.OnPressDelegate = this.TrainBot;
		this.dismissButton.OnPressDelegate = this.DismissBot;
	}

	private void StartFlip()
	{
		this.Flip();
		if (this.Flipped != null)
		{
			this.Flipped(this);
		}
	}

	private void Update()
	{
		this.SetCheckIcon();
	}
}
