using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Avatars of other users, loaded from an array of avatar tables.
/// </summary>
[System.Serializable]
public class AvatarInformationList : BaseContainer
{
	public List<AvatarInformation> avatarInformationList = new List<AvatarInformation>();

	public override void LoadFromArrayList(ArrayList list)
	{
		AvatarUserContainer creator = new AvatarUserContainer();
		foreach (Hashtable table in list)
		{
			avatarInformationList.Add(creator.CreateAvatarInformation(table));
		}
	}
}
