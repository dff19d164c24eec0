using System.Collections;

/// <summary>
/// Builds the avatar of a hired bot: the user avatar fields plus "active" and the bot's "stats".
/// </summary>
public class AvatarBotContainer : IAvatarCreator
{
	public AvatarBotContainer()
	{
	}

	public AvatarInformation CreateAvatarInformation(Hashtable information)
	{
		AvatarInformation avatar = new AvatarInformation();
		avatar.LoadFromHashtable(information);
		avatar.isActive = (bool)Helpers.ReturnHashtableValue(information, "active", false);
		avatar.stats = BotsContainerInformation.GetStats(information);
		return avatar;
	}
}
