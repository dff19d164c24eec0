/*
 * Shared Facebook-side logic that turns decoded JSON Hashtables into user, friend, album and photo
 * objects and drives the album-list flow. ProcessAlbumRequestResults fills the shared albums list
 * and asks the subclass for each album's cover through GetCoverPhotoData.
 * OnCoverPhotoDataSucceeded later writes cover URLs into that same list. When no album qualifies,
 * the subclass is asked for tagged photos, and OnAlbumFromTagPhotosSucceeded adds a synthetic
 * album and raises the album-list success event. A separate coroutine fetches a public name, id
 * and picture for an id and reports through two delegate fields.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public abstract class FacebookBase : SocialNetworkBase
{
    /// <summary>
    /// Raised with name, id and picture URL, in that order, when ObtainUserNameFromFacebookID
    /// succeeds; any part absent from the response is passed as an empty string.
    /// </summary>
    public System.Action<string, string, string> onUserNameReceivedEvent;
    /// <summary>
    /// Raised with the requested id and one string joining the WWW error, the request url and the
    /// response text when the request fails or the body is empty.
    /// </summary>
    public System.Action<string, string> onUserNameRequestFailedEvent;

    protected int timeoutRetries;
    /// <summary>
    /// Set to the number of album entries in ProcessAlbumRequestResults and decremented once for
    /// each entry lacking a required key, so it ends as the count of entries that passed the key
    /// check.
    /// </summary>
    protected int coversLeft ;


    /// <summary>
    /// Field names for each object kind; the Load and Process methods below read these same keys
    /// back from the responses.
    /// </summary>
    protected string[] userDataFields   = { "id", "name", "gender", "locale", "picture" };
    protected string[] friendDataFields = { "installed", "name", "picture", "gender" };
    protected string[] albumDataFields  = { "id", "name", "cover_photo", "count", "link" };
    protected string[] photoDataFields  = { "id", "picture", "source" };
    protected string[] loginReadPermissions = { "email", "user_photos" };
    /// <summary>
    /// The selected columns uid, name, sex and pic are the keys LoadQueriedUserData reads;
    /// %userlist% is a placeholder inside the quotes.
    /// </summary>
    protected string selectUsersFQL = @"SELECT uid, name, sex, pic FROM user WHERE uid IN (""%userlist%"")";
    /// <summary>
    /// Album list shared by ProcessAlbumRequestResults, OnCoverPhotoDataSucceeded and
    /// OnAlbumFromTagPhotosSucceeded; each album request replaces it with a new list rather than
    /// clearing it.
    /// </summary>
    protected List<SocialNetworkAlbum> albums = new List<SocialNetworkAlbum>();
    protected int maxTimeoutRetries = 1;

    protected FacebookBase()
    {

    }

    /// <summary>
    /// Copies the signed-in user's profile into userData. The picture URL sits under picture, then
    /// data, then url, so each level is looked up with an empty Hashtable as the default. A
    /// non-string value at a string key makes its cast throw, and nothing here catches it.
    /// </summary>
    protected virtual void LoadUserData(System.Collections.Hashtable table)
    {
        userData.name           = (string)Helpers.ReturnHashtableValue(table, "name",    "Player Name");
        userData.id             = (string)Helpers.ReturnHashtableValue(table, "id",      string.Empty);
        // Only the exact, case-sensitive value "female" gives Female; "male", "Female" or any
        // other string gives Male, and "female" is the default passed for this key.
        userData.gender         = ((string)Helpers.ReturnHashtableValue(table, "gender", "female") == "female")? GenderType.Female : GenderType.Male;
        userData.locale         = (string)Helpers.ReturnHashtableValue(table, "locale",  "en_US");
        System.Collections.Hashtable pic = (System.Collections.Hashtable)Helpers.ReturnHashtableValue(table, "picture", new System.Collections.Hashtable());
        System.Collections.Hashtable data = (System.Collections.Hashtable)Helpers.ReturnHashtableValue(pic, "data", new System.Collections.Hashtable());
        userData.pictureUrl     = (string)Helpers.ReturnHashtableValue(data, "url", string.Empty);
    }

    /// <summary>
    /// Builds a friend from one row of the FQL user query, whose keys are uid, name, sex and pic
    /// rather than the Graph names; isAppUser is set to true for every row.
    /// </summary>
    protected virtual SocialNetworkFriend LoadQueriedUserData( System.Collections.Hashtable table)
    {
        SocialNetworkFriend user = new SocialNetworkFriend();
        user.name           = (string)Helpers.ReturnHashtableValue(table, "name",    "Player Name");
        // uid goes through ToString instead of a cast, so a numeric uid such as 12345 becomes
        // "12345" instead of throwing.
        user.id             = Helpers.ReturnHashtableValue (table, "uid",     string.Empty).ToString ();
        user.gender         = ((string)Helpers.ReturnHashtableValue(table, "sex", "female") == "female")? GenderType.Female : GenderType.Male;
        user.pictureUrl     = (string)Helpers.ReturnHashtableValue (table, "pic",     string.Empty);
        user.isAppUser      = true;

        return user;
    }

    /// <summary>
    /// Same mapping as LoadUserData but into a new SocialNetworkFriend and without locale; data is
    /// cast with as, so a non-Hashtable argument is passed to Helpers.ReturnHashtableValue as null.
    /// </summary>
    protected virtual SocialNetworkFriend LoadAppUserData(object data)
    {
        System.Collections.Hashtable table = data as System.Collections.Hashtable;

        SocialNetworkFriend user = new SocialNetworkFriend();
        user.name           = (string)Helpers.ReturnHashtableValue(table, "name",    "Player Name");
        user.id             = (string)Helpers.ReturnHashtableValue(table, "id",      string.Empty);
        user.gender         = ((string)Helpers.ReturnHashtableValue(table, "gender", "female") == "female")? GenderType.Female : GenderType.Male;
        System.Collections.Hashtable pic = (System.Collections.Hashtable)Helpers.ReturnHashtableValue(table, "picture", new System.Collections.Hashtable());
        System.Collections.Hashtable data2 = (System.Collections.Hashtable)Helpers.ReturnHashtableValue(pic, "data", new System.Collections.Hashtable());
        user.pictureUrl     = (string)Helpers.ReturnHashtableValue(data2, "url",      string.Empty);

        return user;
    }

    /// <summary>
    /// Reads the "data" array of a friend-list response. Each entry is parsed inside its own try,
    /// so one malformed friend is logged with its table and skipped while the rest are still
    /// returned.
    /// </summary>
    protected virtual List<SocialNetworkFriend> LoadFriends(System.Collections.Hashtable table)
    {
        List<SocialNetworkFriend> friends = new List<SocialNetworkFriend>();

        System.Collections.ArrayList array = (System.Collections.ArrayList)Helpers.ReturnHashtableValue(table, "data", new System.Collections.ArrayList());
        foreach (System.Collections.Hashtable friendTable in array)
        {
            try
            {
                SocialNetworkFriend user = new SocialNetworkFriend();
                user.id             = (string)Helpers.ReturnHashtableValue(friendTable, "id",      string.Empty);
                user.name           = (string)Helpers.ReturnHashtableValue(friendTable, "name",    "Player Name");
                System.Collections.Hashtable pic = (System.Collections.Hashtable)Helpers.ReturnHashtableValue(friendTable, "picture", new System.Collections.Hashtable());
                System.Collections.Hashtable data = (System.Collections.Hashtable)Helpers.ReturnHashtableValue(pic, "data", new System.Collections.Hashtable());
                user.pictureUrl = (string)Helpers.ReturnHashtableValue(data, "url", string.Empty);
                user.gender         = ((string)Helpers.ReturnHashtableValue(friendTable, "gender",  "female") == "female")? GenderType.Female : GenderType.Male;
                // isAppUser is read from "installed" only when that key exists; a present but
                // non-bool value makes the cast throw and the catch drops that friend.
                if (friendTable.ContainsKey("installed"))
                {
                    user.isAppUser = (bool)Helpers.ReturnHashtableValue(friendTable, "installed", false);
                }
                else
                {
                    user.isAppUser = false;
                }

                friends.Add( user );
            }
            catch ( System.Exception e )
            {
                Debug.LogError( "Error obtaining FB Friend: " + e );
                ResultLogger.logObject( friendTable );
            }
        }

        return friends;
    }

    /// <summary>
    /// Reads "cover" and converts "count" to int, whichever numeric type it arrives as.
    /// </summary>
    protected List<SocialNetworkAlbum> LoadAlbums( System.Collections.Hashtable table)
    {
        // Local list that shadows the albums field, so this method returns a fresh list and leaves
        // the shared field untouched.
        List<SocialNetworkAlbum> albums = new List<SocialNetworkAlbum>();

        System.Collections.ArrayList array = (System.Collections.ArrayList)Helpers.ReturnHashtableValue(table, "data", new System.Collections.ArrayList());
        foreach (System.Collections.Hashtable albumTable in array)
        {
            try
            {
                SocialNetworkAlbum album = new SocialNetworkAlbum();
                album.id            = (string)Helpers.ReturnHashtableValue(albumTable, "id",      string.Empty);
                album.name          = (string)Helpers.ReturnHashtableValue(albumTable, "name",    string.Empty);
                album.coverUrl      = (string)Helpers.ReturnHashtableValue(albumTable, "cover",   string.Empty);
                // Convert.ToInt32 accepts a boxed int, long or double alike, and rounds a double,
                // so 12.0 becomes 12.
                album.photoCount    = System.Convert.ToInt32(Helpers.ReturnHashtableValue(albumTable, "count",   0));

                albums.Add( album );
            }
            catch ( System.Exception e )
            {
                Debug.LogError( "Error obtaining FB Album Data: " + e );
                ResultLogger.logObject( albumTable );
            }
        }

        return albums;
    }

    /// <summary>
    /// Parses a photo-list response, taking the thumbnail from "picture" and the full image from
    /// "source"; a bad entry is logged with its table and skipped.
    /// </summary>
    protected virtual List<SocialNetworkPhoto> LoadPhotos(object data)
    {
        System.Collections.Hashtable table = data as System.Collections.Hashtable;

        List<SocialNetworkPhoto> photos = new List<SocialNetworkPhoto>();

        System.Collections.ArrayList array = (System.Collections.ArrayList)Helpers.ReturnHashtableValue(table, "data", new System.Collections.ArrayList());
        foreach (System.Collections.Hashtable photoTable in array)
        {
            try
            {
                SocialNetworkPhoto photo = new SocialNetworkPhoto();
                photo.id            = (string)Helpers.ReturnHashtableValue(photoTable, "id",      string.Empty);
                photo.thumbnailUrl  = (string)Helpers.ReturnHashtableValue(photoTable, "picture", string.Empty);
                photo.sourceUrl     = (string)Helpers.ReturnHashtableValue(photoTable, "source",  string.Empty);

                photos.Add( photo );
            }
            catch ( System.Exception e )
            {
                Debug.LogError( "Error obtaining FB Photo Data: " + e );
                ResultLogger.logObject( photoTable );
            }
        }

        return photos;

    }

    /// <summary>
    /// Starts the album flow: it keeps only entries that carry count, link, cover_photo and id,
    /// requests each kept album's cover through the subclass, and falls back to tagged photos when
    /// none is kept. Example: 5 entries, 2 of them missing link, give coversLeft 3 and at most 3
    /// albums.
    /// </summary>
    protected virtual void ProcessAlbumRequestResults(object data)
    {
        System.Collections.Hashtable table = data as System.Collections.Hashtable;

        albums = new List<SocialNetworkAlbum>();
        System.Collections.ArrayList array = (System.Collections.ArrayList)Helpers.ReturnHashtableValue(table, "data", new System.Collections.ArrayList());
        coversLeft = array.Count;
        foreach (System.Collections.Hashtable albumTable in array)
        {
            // Entries without all four keys are skipped and taken off coversLeft.
            if (albumTable.ContainsKey("count") && albumTable.ContainsKey("link") && albumTable.ContainsKey("cover_photo") && albumTable.ContainsKey("id"))
            {
                try
                {
                    SocialNetworkAlbum album = new SocialNetworkAlbum();
                    album.id            = (string)Helpers.ReturnHashtableValue(albumTable, "id",      string.Empty);
                    album.name          = (string)Helpers.ReturnHashtableValue(albumTable, "name",    string.Empty);
                    album.coverId       = (string)Helpers.ReturnHashtableValue(albumTable, "cover_photo", string.Empty);
                    // This unboxing cast needs a boxed double; any other boxed type, int included,
                    // throws and the catch drops this album, unlike LoadAlbums, which uses
                    // Convert.
                    album.photoCount    =(int) ((double)Helpers.ReturnHashtableValue(albumTable, "count",  0d));
                    // coverUrl stays empty until OnCoverPhotoDataSucceeded matches this album's
                    // coverId.
                    album.coverUrl      = string.Empty;

                    Debug.Log( "******** Cover Photo: " +  album.coverId + " from album: " + album.id);
                    // The album is added to albums only after this call returns, so a cover result
                    // delivered during the call finds no album to update.
                    GetCoverPhotoData(album.coverId );

                    albums.Add(album);
                }
                catch ( System.Exception e )
                {
                    Debug.LogError( "Error obtaining FB Album Request: " + e );
                    ResultLogger.logObject( albumTable );
                }
            }
            else
            {
                coversLeft--;
            }
        }

        UnityLogger.LogS( "Loaded " + albums.Count + " albums", MelviNia.Config.SupressedLogConfigKey.SocialNetwork );
        // Zero usable albums hands over to the subclass's tagged-photo lookup, whose success
        // handler raises the album-list event; this method raises no album-list event itself.
        if (albums.Count == 0)
        {
            GetTaggedPhotosListToCreateAlbum();
        }
    }

    protected abstract void GetCoverPhotoData(string photoId);

    /// <summary>
    /// Handles one cover result by finding the first album whose coverId equals the returned id and
    /// setting its coverUrl from "picture". An id that matches no album changes nothing, and when
    /// several albums share a cover id only the first is updated.
    /// </summary>
    protected void OnCoverPhotoDataSucceeded(System.Collections.Hashtable table)
    {
        try
        {
            string photoId  = (string)Helpers.ReturnHashtableValue(table, "id",      string.Empty);
            foreach (SocialNetworkAlbum album in albums)
            {
                if (album.coverId == photoId)
                {
                    album.coverUrl      = (string)Helpers.ReturnHashtableValue(table, "picture",   string.Empty);
                    break;
                }
            }

        }
        catch ( System.Exception e )
        {
            Debug.LogError( "Error obtaining FB Cover Photo Data: " + e );
            ResultLogger.logObject( table );
        }
    }

    protected void OnCoverPhotoDataFailed(string error)
    {
    }


    protected abstract void GetTaggedPhotosListToCreateAlbum();

    /// <summary>
    /// Finishes the album flow. When tagged photos exist, it appends one album with id "tagged",
    /// name "Photos", photoCount equal to the number of tagged photos and the first photo as its
    /// cover; for 7 tagged photos that is photoCount 7 with photo 0's id and picture. The success
    /// event is raised in both branches, so the list passed to it can be empty.
    /// </summary>
    protected virtual void OnAlbumFromTagPhotosSucceeded(System.Collections.Hashtable table)
    {
        System.Collections.ArrayList array = (System.Collections.ArrayList)Helpers.ReturnHashtableValue(table, "data", new System.Collections.ArrayList());
        if (array.Count > 0)
        {
            UnityLogger.LogS( "Creating tagged photos albun with " + albums.Count + " photos", MelviNia.Config.SupressedLogConfigKey.SocialNetwork );
            try
            {
                SocialNetworkAlbum album = new SocialNetworkAlbum();
                album.id            = "tagged";
                album.name          =  "Photos" ;
                album.photoCount    = array.Count;
                System.Collections.Hashtable photo = (System.Collections.Hashtable)array[0];
                album.coverId      = (string)Helpers.ReturnHashtableValue(photo, "id", string.Empty);
                album.coverUrl     = (string)Helpers.ReturnHashtableValue(photo, "picture", string.Empty);

                albums.Add(album);

            }
            catch ( System.Exception e )
            {
                Debug.LogError( "Error obtaining FB Album From Tag Photos: " + e );
                ResultLogger.logObject( array );
            }
        }
        else
        {
            UnityLogger.LogS( "Didn't find tagged photos", MelviNia.Config.SupressedLogConfigKey.SocialNetwork );
        }

        OnAlbumListSuceededEvent(albums);
    }

    /// <summary>
    /// Passes the tagged-photo error straight on to the album-list failure event.
    /// </summary>
    protected void OnAlbumFromTagPhotosFailed(string error)
    {
        OnAlbumListFailedEvent(error);
    }

    #region FB UserName Request
    
    /// <summary>
    /// Unity coroutine that callers run with StartCoroutine. It requests the id, name and picture
    /// fields for fbID, waits for the WWW response, and reports through onUserNameReceivedEvent or
    /// onUserNameRequestFailedEvent, each only when a handler is attached.
    /// </summary>
    public System.Collections.IEnumerator ObtainUserNameFromFacebookID(string fbID) 
    { 
         WWW fbData = new WWW("http://graph.facebook.com/" + fbID + "?fields=id,name,picture"); 

         yield return fbData; 


         if (fbData.error != null || fbData.text.Length == 0 || fbData.text == string.Empty || fbData.text == string.Empty) 
         { 
             string error = fbData.error + ", " +  fbData.url + ", " + fbData.text; 
             Debug.LogError(error); 

             if (onUserNameRequestFailedEvent != null) 
             { 
                 onUserNameRequestFailedEvent(fbID, error); 
             } 
             yield break; 
         } 


         System.Collections.Hashtable dataToFB = (System.Collections.Hashtable)MiniJSON.jsonDecode(fbData.text); 

         string fbName = string.Empty; 
         string fbId = string.Empty; 
         string fbPicUrl = string.Empty; 

         if (dataToFB.Contains("name")) 
         { 
             fbName = dataToFB["name"].ToString(); 
         } 

         if (dataToFB.Contains("id")) 
         { 
             fbId = dataToFB["id"].ToString(); 
         } 

         // The picture field is handled in two shapes: an object holding data.url, or a plain
         // string. In both cases JSON-escaped slashes, written as a backslash before a slash, are
         // turned back into plain slashes.
         if (dataToFB.Contains("picture")) 
         { 
             System.Collections.Hashtable picTable = dataToFB["picture"] as System.Collections.Hashtable;
             if (picTable != null)
             {
                 System.Collections.Hashtable picData = (System.Collections.Hashtable)Helpers.ReturnHashtableValue(picTable, "data", new System.Collections.Hashtable());
                 fbPicUrl = (string)Helpers.ReturnHashtableValue(picData, "url", string.Empty);
             }
             else
             {
                 fbPicUrl = dataToFB["picture"].ToString(); 
             }
             fbPicUrl = fbPicUrl.Replace(@"\/", "/"); 
         } 

         if (onUserNameReceivedEvent != null) 
         { 
             onUserNameReceivedEvent(fbName, fbId, fbPicUrl); 
         } 

         yield break; 
     } 

    #endregion

    /// <summary>
    /// Copies a Dictionary&lt;string, object&gt; into a new Hashtable so the Hashtable-based
    /// loaders can read it; any other argument type becomes null here, and the Hashtable
    /// constructor then throws ArgumentNullException.
    /// </summary>
    protected System.Collections.Hashtable ToHashtable(object info)
    {
        Dictionary<string, object> toConvert = info as Dictionary<string, object>;
        return new System.Collections.Hashtable(toConvert);
    }
}
