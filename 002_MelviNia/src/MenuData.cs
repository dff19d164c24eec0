/*
 * Scene holder for the menu camera offset and avatar anchor transforms, plus two avatar actions.
 * UpdateLooksOnCaptain applies a new height and size to the captain's info and model, then sends
 * them through a user data service. It unsubscribes both handlers on either outcome and shows an
 * alert on failure. ReplaceAvatarInPosition destroys the child avatars named for a teammate index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendsInformation
{
	public SocialNetworkFriend socialNetworkFriendInfo;
	public AvatarInformation avatarInfo;
}

[Serializable]
public class TeamIcons
{
	public Texture2D Logo;
	public Texture2D Icon;
}

public class MenuData : MonoBehaviour
{
	public Vector3 cameraOffset;
	
	public List<Transform> homePlayerPositions;

	public Transform captainPosition;

	public List<Transform> recruitPlayerPositions;

	public Transform challengePlayerPosition;

	private IUpdateUserDataService avatarUpdateService = new OnlineUpdateUserDataService();

	public void UpdateLooksOnCaptain( float height, float size )
	{
		AvatarInformation userInfo = MainMenuManager.Instance.Avatars.Captain.AvatarInfo;
		userInfo.Size.Height = height;
		userInfo.Size.Size = size;
		MainMenuManager.Instance.Avatars.Captain.Initialize( userInfo );
		
		AvatarFactory.SetHeight( MainMenuManager.Instance.Avatars.Captain.gameObject, height );
		AvatarFactory.SetWeight( MainMenuManager.Instance.Avatars.Captain.gameObject, size );
		// A new service is created on each call and stored in the field, so the handlers
		// unsubscribe from the latest one.
		avatarUpdateService = IUpdateUserDataService.CreateService();
		avatarUpdateService.SucceededEvent += OnUpdateLooksSucceed;
		avatarUpdateService.FailedEvent += OnUpdateLooksFailed;
		avatarUpdateService.StartService( this, height, size );
	}
	
	private void OnUpdateLooksSucceed()
	{
		avatarUpdateService.SucceededEvent -= OnUpdateLooksSucceed;
		avatarUpdateService.FailedEvent -= OnUpdateLooksFailed;
	}
	
	private void OnUpdateLooksFailed( WebServiceErrorCodes code, string _error )
	{
		avatarUpdateService.SucceededEvent -= OnUpdateLooksSucceed;
		avatarUpdateService.FailedEvent -= OnUpdateLooksFailed;
		AlertMessage.Instance.Show( AlertMessage.Instance.updateUserFailed );
	}

	public void ReplaceAvatarInPosition( int index )
	{
		foreach ( Transform child in transform )
		{
			// The name uses the same prefix MainMenuAvatars gives teammates, so index 2 matches
			// "Avatar - Teammate 2".
			if ( child.name != "Avatar - Teammate " + index )
				continue;

			MainMenuAvatar a = child.GetComponent<MainMenuAvatar>();
			a.Destroy();
		}
	}
}
