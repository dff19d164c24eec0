/// <summary>
/// The sponsor of a match: its bundle is loaded with the match objects and named in the metrics.
/// </summary>
public class CampaignInformation
{
	public AssetBundleInfo CampaignBundle = new AssetBundleInfo();
	public string CampaignName;
	public string CampaignID;
}
