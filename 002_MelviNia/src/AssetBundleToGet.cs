/// <summary>
/// This contains a list of Asset Bundles to get.  They are retrieved recusivly in order of appearance.
/// </summary>
public class AssetBundleToGet
{
    /// <summary>
    /// The url to download this assetBundle.
    /// </summary>
    public string url;

    /// <summary>
    /// The version of the asset bundle.
    /// </summary>
    public int version;

    /// <summary>
    /// Contains if the url already includes the domain path or not.
    /// </summary>
    public bool urlAlreadyIncludesDomainPath;

    /// <summary>
    /// Contains if the bundle should be unloaded after it's used
    /// </summary>
    public bool unloadBundle = true;

    /// <summary>
    /// Default AssetBundle Constructor.
    /// </summary>
    /// <param name="_url"> The URL of the assetBundle to download.</param>
    public AssetBundleToGet( string _url, int _version )
    {
        // With this constructor, unloadBundle stays true and urlAlreadyIncludesDomainPath stays
        // false, so the domain and folder are prepended.
        this.url = _url;
        this.version = _version;
    }

    /// <summary>
    /// Retrieve an AssetBundle with more parameters.
    /// </summary>
    /// <param name="_url">The URL of the AssetBundle to download</param>
    /// <param name="_version">The Version of the AssetBundle to download</param>
    /// <param name="_unloadBundle">Should the system unload the bundle</param>
    /// <param name="_urlAlreadyIncludesDomainPath">Does the URL already include the path of the domain</param>
    public AssetBundleToGet(string _url, int _version, bool _unloadBundle, bool _urlAlreadyIncludesDomainPath)
    {
        this.url = _url;
        this.version = _version;
        this.unloadBundle = _unloadBundle;
        urlAlreadyIncludesDomainPath = _urlAlreadyIncludesDomainPath;
    }

    /// <summary>
    /// Constructor for using another source to create an asset bundle info
    /// </summary>
    /// <param name="info">the asset bundle information's version</param>
    public AssetBundleToGet( AssetBundleInfo info )
    {
        // Only the URL and version are taken. The bundle is unloaded after use, and the domain
        // path is prepended.
        this.url = info.url;
        this.version = info.version;
    }
}
