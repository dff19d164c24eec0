/// <summary>
/// A social network user as the networks report them, including the account owner.
/// </summary>
[System.Serializable]
public class SocialNetworkFriend
{
	public string name;
	public string id;
	public GenderType gender;
	public string locale;
	public string pictureUrl;
	public bool isAppUser;
}
