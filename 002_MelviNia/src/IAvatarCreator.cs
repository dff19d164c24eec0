using System.Collections;

/// <summary>
/// Builds an avatar from a server table (users and bots differ).
/// </summary>
public interface IAvatarCreator
{
	AvatarInformation CreateAvatarInformation(Hashtable information);
}
