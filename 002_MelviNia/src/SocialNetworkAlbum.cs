/// <summary>
/// One album of a social network account, with its cover and photo count.
/// </summary>
[System.Serializable]
public class SocialNetworkAlbum
{
	public string id;
	public string name;
	public string coverId;
	public string coverUrl;
	public int photoCount;
}
