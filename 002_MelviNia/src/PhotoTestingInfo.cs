using System.Collections.Generic;

/// <summary>
/// A test album with its photos, shown by FacebookForEditor.
/// </summary>
[System.Serializable]
public class PhotoTestingInfo
{
	public SocialNetworkAlbum album;
	public List<SocialNetworkPhoto> photos;
}
