/*
 * Holds the connection state and user data of a social network account and reports request results
 * through events. Subclasses start work from Connect and the Request methods, which do nothing
 * unless overridden, then call the protected On...Event helpers when answers arrive. Each helper
 * raises its event only if it has subscribers and passes the network itself, so one handler can
 * serve several networks. Connect sets the connecting flag, and both connection outcomes and
 * Logout clear it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A social network account: connection state, the user's data and the requests, each answered
/// through its event.
/// </summary>
[Serializable]
public abstract class SocialNetworkBase
{
	public event Action<SocialNetworkBase> ConnectionSucceededEvent;
	public event Action<SocialNetworkBase, string> ConnectionFailedEvent;
	public event Action<SocialNetworkBase, SocialNetworkFriend> UserDataReceivedEvent;
	public event Action<SocialNetworkBase, List<SocialNetworkFriend>> FriendListReceivedEvent;
	public event Action<SocialNetworkBase, string> FriendListFailedEvent;
	public event Action<SocialNetworkBase, List<SocialNetworkAlbum>> AlbumListReceivedEvent;
	public event Action<SocialNetworkBase, string> AlbumListFailedEvent;
	public event Action<SocialNetworkBase, List<SocialNetworkPhoto>> PhotosReceivedEvent;
	public event Action<SocialNetworkBase, string> PhotosFailedEvent;
	public event Action<SocialNetworkBase, List<SocialNetworkFriend>> UserListReceivedEvent;

	protected SocialNetworkFriend userData = new SocialNetworkFriend();
	/// <summary>
	/// True from Connect until a success or failure is reported or Logout runs; no other request's
	/// result changes it.
	/// </summary>
	bool isConnecting;

	public abstract bool IsSessionValid { get; }

	public bool IsConnecting
	{
		get { return isConnecting; }
	}

	public SocialNetworkFriend UserData
	{
		get { return userData; }
	}

	public virtual void Connect()
	{
		isConnecting = true;
	}

	/// <summary>
	/// Clears the connecting flag and swaps in an empty record, so UserData then returns a blank
	/// user rather than the previous one.
	/// </summary>
	public virtual void Logout()
	{
		isConnecting = false;
		userData = new SocialNetworkFriend();
	}

	/// <summary>
	/// The one posting method every subclass must supply; the methods below do nothing by default,
	/// so a request a subclass does not override raises no event at all.
	/// </summary>
	public abstract void PostMessage(string message);

	public virtual void PostWallMsg(string message, string friendId)
	{
	}

	public virtual void ShowInviteFriendsToAppDialog(string message)
	{
	}

	public virtual void RequestUser(string userID)
	{
	}

	public virtual void RequestFriendList()
	{
	}

	public virtual void RequestAlbumList()
	{
	}

	public virtual void RequestPhotos(string albumid)
	{
	}

	public virtual void RequestUserList(List<string> userIDS)
	{
	}

	/// <summary>
	/// Clears the connecting flag before raising the event, so handlers already see IsConnecting as
	/// false.
	/// </summary>
	protected void OnConnectionSucceededEvent()
	{
		isConnecting = false;
		if (ConnectionSucceededEvent != null)
		{
			ConnectionSucceededEvent(this);
		}
	}

	protected void OnConnectionFailedEvent(string error)
	{
		isConnecting = false;
		if (ConnectionFailedEvent != null)
		{
			ConnectionFailedEvent(this, error);
		}
	}

	/// <summary>
	/// Does not store the user in userData; a subclass that wants UserData to reflect it must
	/// assign it itself.
	/// </summary>
	protected void OnUserDataSucceededEvent(SocialNetworkFriend user)
	{
		if (UserDataReceivedEvent != null)
		{
			UserDataReceivedEvent(this, user);
		}
	}

	protected void OnFriendListSucceededEvent(List<SocialNetworkFriend> friends)
	{
		if (FriendListReceivedEvent != null)
		{
			FriendListReceivedEvent(this, friends);
		}
	}

	protected void OnFriendListFailedEvent(string error)
	{
		if (FriendListFailedEvent != null)
		{
			FriendListFailedEvent(this, error);
		}
	}

	protected void OnAlbumListSuceededEvent(List<SocialNetworkAlbum> albums)
	{
		if (AlbumListReceivedEvent != null)
		{
			AlbumListReceivedEvent(this, albums);
		}
	}

	protected void OnAlbumListFailedEvent(string error)
	{
		if (AlbumListFailedEvent != null)
		{
			AlbumListFailedEvent(this, error);
		}
	}

	protected void OnPhotosSuceededEvent(List<SocialNetworkPhoto> photos)
	{
		if (PhotosReceivedEvent != null)
		{
			PhotosReceivedEvent(this, photos);
		}
	}

	protected void OnPhotosFailedEvent(string error)
	{
		if (PhotosFailedEvent != null)
		{
			PhotosFailedEvent(this, error);
		}
	}

	protected void OnRequestUserListSucceededEvent(List<SocialNetworkFriend> users)
	{
		if (UserListReceivedEvent != null)
		{
			UserListReceivedEvent(this, users);
		}
	}
}
