using System.Collections;

/// <summary>
/// Concrete class that holds concrete information for an avatar belonging to the current user
/// </summary>
public class AvatarUserContainer : IAvatarCreator
{
    #region Constructors

    public AvatarUserContainer()
    { }

    #endregion
    #region IAvatarCreator

    /// <summary>
    /// Each call returns a new AvatarInformation. Keys missing from the table fall back to the
    /// defaults in AvatarInformation.LoadFromHashtable.
    /// </summary>
    public AvatarInformation CreateAvatarInformation( Hashtable information )
    {
        AvatarInformation avatarToReturnInfo = new AvatarInformation();
        avatarToReturnInfo.LoadFromHashtable( information );
        return avatarToReturnInfo;
    } 

    #endregion
}
