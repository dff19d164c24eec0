/// <summary>
/// One photo of an album, with a thumbnail link and a source link.
/// </summary>
[System.Serializable]
public class SocialNetworkPhoto
{
	public string id;
	public string thumbnailUrl;
	public string sourceUrl;
}
