/*
 * Simulates Facebook inside the Unity editor from values stored on the EditorDebugParameters
 * singleton. Logging in sets a lasting isLoggedInToFacebook flag and fills userData from a
 * hard-coded profile chosen by ConnectionParameters.User. That flag also makes any new instance
 * connect itself in its constructor. Friend, album, photo and user-list requests run as coroutines
 * on SocialNetworkManager.Instance, wait half a second and then raise the base success events with
 * canned data, while RequestUser answers at once. Album and photo data are picked by the current
 * user's gender.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FacebookForEditor : FacebookBase
{
    /// <summary>
    /// Restores a session across instances. If IsSessionValid is already true, the success event is
    /// raised before the constructor returns; otherwise it arrives half a second later from
    /// AsyncConnect.
    /// </summary>
    public FacebookForEditor()
    {
        if (EditorDebugParameters.Instance.ConnectionParameters.isLoggedInToFacebook)
        {
            Connect();
        }
    }

    public override bool IsSessionValid
    {
        // The editor flag alone is not enough: userData must also hold an id that
        // Helpers.IsValidId accepts.
        get { return EditorDebugParameters.Instance.ConnectionParameters.isLoggedInToFacebook &&  Helpers.IsValidId( userData.id ); }
    }

    public override void Connect()
    {
        base.Connect();

        // An invalid session goes through the half-second delay in AsyncConnect; a valid one
        // reports success immediately and leaves userData as it is.
        if (!IsSessionValid)
        {
            UnityLogger.LogS( "Connecting to EditorSocialNetwork", MelviNia.Config.SupressedLogConfigKey.SocialNetwork);
            SocialNetworkManager.Instance.StartCoroutine(AsyncConnect());
        }
        else
        {
            UnityLogger.LogS( "Already logged in to FacebookForEditor", MelviNia.Config.SupressedLogConfigKey.SocialNetwork);
            OnConnectionSucceededEvent();
        }
    }

    /// <summary>
    /// The half-second wait delays the success callback the way a network round trip would, then
    /// fills the profile through OnConnectionSucceeded.
    /// </summary>
    IEnumerator AsyncConnect()
    {
        yield return new WaitForSeconds(0.5f);
        OnConnectionSucceeded();
    }


    #region Event Handling
    /// <summary>
    /// Marks the editor session as logged in, so IsSessionValid and later instances see it, then
    /// copies the profile selected in ConnectionParameters.User into userData. A User value with no
    /// case leaves the earlier userData fields unchanged. Locale is set to es_LA for every profile,
    /// and the success event follows.
    /// </summary>
    public void OnConnectionSucceeded()
    {
        EditorDebugParameters.Instance.ConnectionParameters.isLoggedInToFacebook = true;
        switch( EditorDebugParameters.Instance.ConnectionParameters.User)
        {
            case UserIds.ZoilaSerda:
               userData.name = "Laura Mendez";
               userData.id = "100000000000001";
               userData.gender = GenderType.Female;
               userData.pictureUrl = "http://pictures.example/100000000000001.jpg";
               break;

            case UserIds.UsuarioRodriguez:
               userData.name = "Pedro Ortiz";
               userData.id = "100000000000002";
               userData.gender = GenderType.Male;
               userData.pictureUrl = "http://pictures.example/100000000000002.jpg";
               break;

            case UserIds.Juanes:
                userData.name = "Carlos Vidal";
                userData.id = "500000003";
                userData.gender = GenderType.Male;
                userData.pictureUrl = "http://pictures.example/500000003.jpg";
                break;

            case UserIds.EditorUser:
                userData.name = "Editor user";
                userData.id = "100000000000001";
                userData.gender = GenderType.Female;
                userData.pictureUrl = "http://pictures.example/100000000000001.jpg";
                break;

            case UserIds.SantiagoGonzalez:
                userData.name = "Martin Suarez";
                userData.id = "500000004";
                userData.gender = GenderType.Male;
                userData.pictureUrl = "http://pictures.example/500000004.jpg";
                break;

            case UserIds.FrehtBeltran:
                userData.name = "Diego Romero";
                userData.id = "1000000005";
                userData.gender = GenderType.Male;
                userData.pictureUrl = "http://pictures.example/1000000005.jpg";
                break;

            case UserIds.ProbadoraTalvania:
                userData.name = "Sofia Navarro";
                userData.id = "100000000000006";
                userData.gender = GenderType.Female;
                userData.pictureUrl = "http://pictures.example/100000000000006.jpg";
                break;

            case UserIds.FelipeReyes:
                userData.name = "Andres Molina";
                userData.id = "500000007";
                userData.gender = GenderType.Male;
                userData.pictureUrl = "http://pictures.example/500000007.jpg";
                break;

            case UserIds.m1:
                userData.name = "M1";
                userData.id = "m1";
                userData.gender = GenderType.Male;
                userData.pictureUrl = "http://pictures.example/100000000000006.jpg";
                break;

            case UserIds.m2:
                userData.name = "M2";
                userData.id = "m2";
                userData.gender = GenderType.Male;
                userData.pictureUrl = "http://pictures.example/100000000000006.jpg";
                break;

            case UserIds.JoseCastrato:
                userData.name = "Luis Herrera";
                userData.id = "100000000000009";
                userData.gender = GenderType.Male;
                userData.pictureUrl = "https://pictures.example/100000000000009.jpg";
                break;
        }

       userData.locale = "es_LA";
        OnConnectionSucceededEvent();
    }

    /// <summary>
    /// Raises the connection failure event with a fixed message and leaves the editor flag as it
    /// was.
    /// </summary>
    public void OnConnectionFailed( )
    {
        OnConnectionFailedEvent("Error getting user data from Facebook");
    }


    #endregion

    #region Public methods

    /// <summary>
    /// Only logs the message; unlike the other overrides here, it does not call the base method.
    /// </summary>
    public override void PostMessage(string message)
    {
        UnityEngine.Debug.Log("Message posted: "+message);
    }

    public override void ShowInviteFriendsToAppDialog( string message )
    {
        UnityEngine.Debug.Log("Showing invite friends with message: " + message);
        base.ShowInviteFriendsToAppDialog( message );
    }

    /// <summary>
    /// The flag is cleared before base.Logout so that a FacebookForEditor created afterwards does
    /// not reconnect in its constructor.
    /// </summary>
    public override void Logout()
    {
        EditorDebugParameters.Instance.ConnectionParameters.isLoggedInToFacebook = false;
        base.Logout();
    }
    /// <summary>
    /// Answers synchronously, without the half-second coroutine the other requests use. The friend
    /// comes from getAppUserData, so an unknown id yields a friend with only default fields.
    /// </summary>
    public override void RequestUser(string userID)
    {
        UnityLogger.LogS( "Requesting user " + userID + " from EditorSocialNetwork", MelviNia.Config.SupressedLogConfigKey.SocialNetwork );
        base.RequestUser(userID);
        SocialNetworkFriend friend = getAppUserData(userID);
        OnUserDataSucceededEvent(friend);

    }

    public override void RequestFriendList()
    {
        UnityLogger.LogS( "Requesting friend list from EditorSocialNetwork", MelviNia.Config.SupressedLogConfigKey.SocialNetwork);
        base.RequestFriendList();
        SocialNetworkManager.Instance.StartCoroutine(AsyncRequestFriendList());
    }

    /// <summary>
    /// After the delay, passes the friends list configured in EditorDebugParameters to the success
    /// event.
    /// </summary>
    IEnumerator AsyncRequestFriendList()
    {
        yield return new WaitForSeconds(0.5f);

        OnFriendListSucceededEvent(EditorDebugParameters.Instance.friends);
    }

    public override void RequestAlbumList()
    {
        UnityLogger.LogS( "Requesting album list from EditorSocialNetwork", MelviNia.Config.SupressedLogConfigKey.SocialNetwork );
        base.RequestAlbumList();
        SocialNetworkManager.Instance.StartCoroutine(AsyncRequestAlbumList());
    }

    /// <summary>
    /// Builds the album list from femalePhotos when the current user is Female and from malePhotos
    /// otherwise, one album per PhotoTestingInfo entry in list order; an empty entry list still
    /// gives a successful, empty album list.
    /// </summary>
    IEnumerator AsyncRequestAlbumList()
    {
        yield return new WaitForSeconds(0.5f);

        List<SocialNetworkAlbum> albums = new List<SocialNetworkAlbum>();

        if (userData.gender == GenderType.Female)
        {
            foreach (PhotoTestingInfo info in EditorDebugParameters.Instance.femalePhotos)
            {
                albums.Add(info.album);
            }
        }
        else
        {
            foreach (PhotoTestingInfo info in EditorDebugParameters.Instance.malePhotos)
            {
                albums.Add(info.album);
            }
        }

        OnAlbumListSuceededEvent(albums);
    }

    public override void RequestPhotos(string albumid)
    {
        UnityLogger.LogS( "Requesting photos from EditorSocialNetwork", MelviNia.Config.SupressedLogConfigKey.SocialNetwork);
        base.RequestPhotos(albumid);

        SocialNetworkManager.Instance.StartCoroutine(AsyncRequestPhotos(albumid));
    }

    /// <summary>
    /// Searches the same gender-selected list for the first entry whose album id equals albumid and
    /// raises the photos event with that entry's photos. An id with no match raises no event at
    /// all, neither success nor failure.
    /// </summary>
    IEnumerator AsyncRequestPhotos(string albumid)
    {
        yield return new WaitForSeconds(0.5f);

        if (userData.gender == GenderType.Female)
        {
            foreach (PhotoTestingInfo info in EditorDebugParameters.Instance.femalePhotos)
            {
                if (info.album.id == albumid)
                {
                    OnPhotosSuceededEvent(info.photos);
                    break;
                }
            }
        }
        else
        {
            foreach (PhotoTestingInfo info in EditorDebugParameters.Instance.malePhotos)
            {
                if (info.album.id == albumid)
                {
                    OnPhotosSuceededEvent(info.photos);
                    break;
                }
            }
        }
    }


    public override void RequestUserList(List<string> userIDS)
    {
        UnityLogger.LogS( "Requesting user list from EditorSocialNetwork", MelviNia.Config.SupressedLogConfigKey.SocialNetwork);
        base.RequestUserList(userIDS);

        SocialNetworkManager.Instance.StartCoroutine(AsyncRequestUserList(userIDS));
    }

    /// <summary>
    /// Produces one friend per requested id, in the same order and count, so a duplicate id appears
    /// twice and an unknown id appears as a default-filled friend.
    /// </summary>
    IEnumerator AsyncRequestUserList(List<string> userIDS)
    {
        yield return new WaitForSeconds(0.5f);

        List<SocialNetworkFriend> userList = new List<SocialNetworkFriend>();
        foreach (var userID in userIDS) {
            userList.Add(getAppUserData(userID));
        }
        OnRequestUserListSucceededEvent(userList);
    }

    public override void PostWallMsg(string message, string friendID)
    {
        UnityEngine.Debug.Log("Post message in friend wall: " + message + " - FBID=" + friendID);
        base.PostWallMsg(message, friendID);
    }
    #endregion

    protected override void GetCoverPhotoData(string photoId)
    {
    }

    protected override void GetTaggedPhotosListToCreateAlbum()
    {
    }

    /// <summary>
    /// Fixed lookup of the canned profiles by exact, case-sensitive id string. It covers every id
    /// OnConnectionSucceeded can assign plus one extra id; any other id falls through the switch
    /// and returns a new SocialNetworkFriend with only its constructor defaults.
    /// </summary>
    SocialNetworkFriend getAppUserData(string userID)
    {
        SocialNetworkFriend user = new SocialNetworkFriend();

        switch(userID)
        {
            case "100000000000001":
               user.name = "Laura Mendez";
               user.id = "100000000000001";
               user.gender = GenderType.Female;
               user.pictureUrl = "http://pictures.example/100000000000001.jpg";
               break;

            case "100000000000002":
               user.name = "Pedro Ortiz";
               user.id = "100000000000002";
               user.gender = GenderType.Male;
               user.pictureUrl = "http://pictures.example/100000000000002.jpg";
               break;

            case "500000003":
                user.name = "Carlos Vidal";
                user.id = "500000003";
                user.gender = GenderType.Male;
                user.pictureUrl = "http://pictures.example/500000003.jpg";
                break;

            case "500000004":
               user.name = "Martin Suarez";
               user.id = "500000004";
               user.gender = GenderType.Male;
               user.pictureUrl = "http://pictures.example/500000004.jpg";
               break;

            case "1000000005":
               user.name = "Diego Romero";
               user.id = "1000000005";
               user.gender = GenderType.Male;
               user.pictureUrl = "http://pictures.example/1000000005.jpg";
               break;

            case "100000000000006":
               user.name = "Sofia Navarro";
               user.id = "100000000000006";
               user.gender = GenderType.Female;
               user.pictureUrl = "http://pictures.example/100000000000006.jpg";
               break;

            case "500000007":
                user.name = "Andres Molina";
                user.id = "500000007";
                user.gender = GenderType.Male;
                user.pictureUrl = "http://pictures.example/500000007.jpg";
                break;

            case "m1":
                user.name = "M1";
                user.id = "m1";
                user.gender = GenderType.Male;
                user.pictureUrl = "http://pictures.example/100000000000006.jpg";
                break;

            case "m2":
                user.name = "M2";
                user.id = "m2";
                user.gender = GenderType.Male;
                user.pictureUrl = "http://pictures.example/100000000000006.jpg";
                break;

            case "500000008":
                user.name = "Paul Carter";
                user.id = "500000008";
                user.gender = GenderType.Male;
                user.pictureUrl = "https://pictures.example/500000008.jpg";
                break;

            case "100000000000009":
                user.name = "Luis Herrera";
                user.id = "100000000000009";
                user.gender = GenderType.Male;
                user.pictureUrl = "https://pictures.example/100000000000009.jpg";
                break;
        }

        return user;
    }
}
