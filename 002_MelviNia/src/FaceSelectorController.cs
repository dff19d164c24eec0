/*
 * Runs the main-menu section where the captain's face can be taken from a Facebook photo or reset.
 * The social button checks the Facebook session, connects first when needed, requests the album
 * list and opens the image selector, whose transition callback builds the list. SetCustomFace and
 * the reset button each start their own online service. On success the captain's AvatarInfo
 * changes face and the captain avatar is refreshed. Every request's handlers unsubscribe
 * themselves on both success and failure.
 */
using UnityEngine;
using System.Collections.Generic;

public class FaceSelectorController : PanelInformation 
{
    /// <summary>
    /// Two separate instances keep the reset and the custom face upload apart, each with its own
    /// SucceededEvent subscription and changeData.
    /// </summary>
    private ISetAvatarCustomFaceService resetCustomFaceService = new OnlineSetAvatarCustomFaceService();
    private ISetAvatarCustomFaceService customFaceService = new OnlineSetAvatarCustomFaceService();
    
	public UISSSButton resetCustomFaceButton;
	public SimpleSprite resetFaceActiveBg;
	public SimpleSprite resetFaceDisableBg;
	public UISSSButton socialNetworkImagesButton;
	
	public List<SocialNetworkAlbum> PhotoAlbums { get; private set; } 
	
	public FaceImageSelector imageSelector;
	public FaceImageModifier imageModifier;
	
	private ConnectToFacebookHelper connection;
	
	public SimpleSprite finalFaceTexture;
	
	/// <summary>
	/// Set as soon as a face is chosen, before the service confirms it, and cleared when a reset
	/// succeeds.
	/// </summary>
	private bool hasSetCustomFace;
	/// <summary>
	/// Reading this also updates the reset button: it enables or disables the button and shows the
	/// matching background. It is true when a face was set here or the captain has a FaceURL.
	/// </summary>
	public bool HasCustomFace
	{ 
		get 
		{
			bool result = hasSetCustomFace || MainMenuManager.Instance.Avatars.Captain.AvatarInfo.FaceURL != null;
			
			resetCustomFaceButton.controlIsEnabled = result;
			resetFaceActiveBg.Hide(!result);
			resetFaceDisableBg.Hide(result);
			
			return result;
		}
	}
	
	private bool isCombinedFaceTextureVisible;
	public bool IsCombinedFaceTextureVisible
	{
		get 
		{ 
			return isCombinedFaceTextureVisible; 
		} 
		set 
		{ 
			isCombinedFaceTextureVisible = value;
			finalFaceTexture.Hide(!isCombinedFaceTextureVisible);
			finalFaceTexture.UpdateUVs();
		}
	}	
	
	protected void Awake()
	{
		hasSetCustomFace = false;
	}
    
    public override void Load()
    {
        IsVisible = true;

        Initialize();
    }

	public override void Initialize()
	{
        base.Initialize();

		IsCombinedFaceTextureVisible = false;

		// The modifier panel starts dismissed each time the section initializes.
		imageModifier.panel.Dismiss();

		OnSectionInitialized();
	}

	private void OnSectionInitialized()
	{
		// Reading HasCustomFace here also refreshes the reset button's look.
		if (HasCustomFace)
		{
			resetCustomFaceButton.OnPressDelegate = OnResetCustonFacePressed;
		}
		else
		{
			resetCustomFaceButton.OnPressDelegate = null;
		}
		
		socialNetworkImagesButton.OnPressDelegate = OnSNButtonPressed;
	}

	private void OnSNButtonPressed()
	{
		if (SocialNetworkManager.Instance.Facebook.IsSessionValid)
		{
			SocialNetworkManager.Instance.Facebook.AlbumListReceivedEvent += OnAlbumRequestSucceeded;
			SocialNetworkManager.Instance.Facebook.AlbumListFailedEvent += OnAlbumRequestFailed;

			SocialNetworkManager.Instance.Facebook.RequestAlbumList();
		}
		else
		{
			// Without a valid session, pressing accept on the alert starts a connection. On
			// success the album request follows; on failure only the handlers are removed.
			AlertMessage.Instance.Show(AlertMessage.Instance.facebookRequieredConnectionMsg);
            AlertMessage.Instance.facebookRequieredConnectionMsg.buttonAccept.TempPressDelegate = delegate {
				connection = new ConnectToFacebookHelper();
				connection.SucceededEvent += OnConnectionToFacebookSucceeded;
				connection.FailedEvent += OnConnectionToFacebookFailed;
				connection.Connect (this);
			};
		}
	}

	private void OnConnectionToFacebookSucceeded()
	{
		connection.SucceededEvent -= OnConnectionToFacebookSucceeded;
		connection.FailedEvent -= OnConnectionToFacebookFailed;
		
		SocialNetworkManager.Instance.Facebook.AlbumListReceivedEvent += OnAlbumRequestSucceeded;
		SocialNetworkManager.Instance.Facebook.AlbumListFailedEvent += OnAlbumRequestFailed;
		
		SocialNetworkManager.Instance.Facebook.RequestAlbumList();
	}

	private void OnConnectionToFacebookFailed(string error)
	{
		connection.SucceededEvent -= OnConnectionToFacebookSucceeded;
		connection.FailedEvent -= OnConnectionToFacebookFailed;
	}

	private void OnAlbumRequestSucceeded(SocialNetworkBase _network, List<SocialNetworkAlbum> _albums)
	{
		SocialNetworkManager.Instance.Facebook.AlbumListReceivedEvent -= OnAlbumRequestSucceeded;
		SocialNetworkManager.Instance.Facebook.AlbumListFailedEvent -= OnAlbumRequestFailed;

		PhotoAlbums = _albums;
		
		// The album list is built only after the selector panel finishes its bring-in transition.
		imageSelector.panel.AddTempTransitionDelegate (imageSelector.InitializeAlbumListItems);
		imageSelector.panel.BringIn ();	
	}

	private void OnAlbumRequestFailed(SocialNetworkBase _network, string _error)
	{
		SocialNetworkManager.Instance.Facebook.AlbumListReceivedEvent -= OnAlbumRequestSucceeded;
		SocialNetworkManager.Instance.Facebook.AlbumListFailedEvent -= OnAlbumRequestFailed;
		
		AlertMessage.Instance.Show(AlertMessage.Instance.facebookConnectionError);
		AlertMessage.Instance.facebookConnectionError.buttonAccept.TempPressDelegate = delegate {
			OnRetryGettingAlbums();
		};
		AlertMessage.Instance.facebookConnectionError.buttonClose.TempPressDelegate = delegate {
			LevelLoader.Instance.LoadMainMenuLevel(new MenuInitializationInfo(MainMenuSections.None));
		};
	}

	private void OnRetryGettingAlbums()
	{
		SocialNetworkManager.Instance.Facebook.AlbumListReceivedEvent += OnAlbumRequestSucceeded;
		SocialNetworkManager.Instance.Facebook.AlbumListFailedEvent += OnAlbumRequestFailed;

		SocialNetworkManager.Instance.Facebook.RequestAlbumList();
	}

	private void OnResetCustonFacePressed()
	{
		resetCustomFaceService.SucceededEvent += OnResetCustomFaceServiceSucceeded;
		// A reset sends no texture and a white skin colour through the same service type used for
		// custom faces.
		resetCustomFaceService.StartService(this, null, Color.white);
	}
	
	private void OnResetCustomFaceServiceSucceeded()
	{
		// The reset button follows the rebuilt captain's FaceURL (OnCaptainAvatarCreated).
		hasSetCustomFace = false;

        resetCustomFaceService.SucceededEvent -= OnResetCustomFaceServiceSucceeded;
		
		AvatarInformation result = MainMenuManager.Instance.Avatars.Captain.AvatarInfo;

		result.ChangeFace(resetCustomFaceService.changeData);

		RefreshCaptainAvatar(result);
	}

	protected override void OnCaptainAvatarCreated(AvatarInformation _avt, GameObject _avatarObj)
	{
		base.OnCaptainAvatarCreated(_avt, _avatarObj);
		OnSectionInitialized();
	}
    
	public void SetCustomFace(Texture2D faceTexture, Color skinColor)
	{
		// This is set before HasCustomFace is read, so the check below always takes the enabling
		// branch.
		hasSetCustomFace = true;
													
		if (HasCustomFace)
		{
			resetCustomFaceButton.OnPressDelegate = OnResetCustonFacePressed;
		}
		else
		{
			resetCustomFaceButton.OnPressDelegate = null;
		}
		
		imageSelector.panel.Dismiss();

        // The chosen texture shows on the final face sprite right away, before the service
        // replies.
        finalFaceTexture.renderer.material.mainTexture = faceTexture;
		
		customFaceService.SucceededEvent += OnSetCustomFaceServiceSucceeded;
		customFaceService.StartService(this, faceTexture, skinColor);
	}

	private void OnSetCustomFaceServiceSucceeded()
	{		
		customFaceService.SucceededEvent -= OnSetCustomFaceServiceSucceeded;

		AvatarInformation result = MainMenuManager.Instance.Avatars.Captain.AvatarInfo;

		result.ChangeFace(customFaceService.changeData);
		
		RefreshCaptainAvatar(result);
	}

	protected override void SetupAvatars()
	{
		base.SetupAvatars();

		RefreshPreviewAvatar();
	}

	protected override void SetupPreviewAvatar()
	{
		MainMenuManager.Instance.Avatars.Preview.SetupForSection(MainMenuManager.Instance.MenuData.captainPosition);

		// The camera is placed from the preview avatar's head height.
		float targetYPosition = Helpers.GetBoneTransformPositionAdjustedForCamera(MainMenuManager.Instance.Avatars.Preview, BodyPartType.Head);
		MainMenuCameraManager.Instance.SetCustomCameraPosition(targetYPosition, 1.25f);
	}
}
