using System;
/// <summary>
/// This contains information regarding an avatar's size.
/// </summary>
[Serializable]
public class AvatarSize : BaseContainer
{
    /// <summary>
    /// Contains the avatar's height.
    /// </summary>
    public float Height = 0.7f;
    /// <summary>
    /// Contains the avatar's size (which is the same as the weight)
    /// </summary>
    public float Size = 0.5f;

    public AvatarSize()
    { }

    /// <summary>
    /// The defaults 0.7 and 0.5 differ from the 0.75 that AvatarInformation applies when the server
    /// omits height or width.
    /// </summary>
    public AvatarSize( AvatarSize copy )
    {
        this.Height = copy.Height;
        this.Size = copy.Size;
    }
}
