/*
 * A social network that never holds a valid session: connect, friend list, album list and photo
 * requests each call the base method and then raise their failed event with the reason "Dummy",
 * while posting and the cover and tagged-photo hooks do nothing.
 */
using UnityEngine;

public class DummySocialNetwork : FacebookBase
{
    public DummySocialNetwork()
    {

    }

    public override bool IsSessionValid
    {
        get { return false; }
    }

    public override void Connect()
    {
        base.Connect();

        OnConnectionFailedEvent("Dummy");
    }

    public override void PostMessage(string message)
    {
    }

    public override void RequestFriendList()
    {
        base.RequestFriendList();
        
        OnFriendListFailedEvent( "Dummy" );
    }

    public override void RequestAlbumList()
    {
        base.RequestAlbumList();

        OnAlbumListFailedEvent( "Dummy" );
    }

    public override void RequestPhotos(string albumid)
    {
        base.RequestPhotos(albumid);

        OnPhotosFailedEvent("Dummy");
    }


    protected override void GetCoverPhotoData(string photoId)
    {
    }

    protected override void GetTaggedPhotosListToCreateAlbum()
    {
    }

}
