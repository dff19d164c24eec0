using System.Collections;
using UnityEngine;

/// <summary>
/// This contains the information about a asset bundle.  Url and version.  We need
/// all of the information since we download the assetbundle specified by the version.  If the
/// version changes it will be re-cached when we download it.
/// </summary>
[System.Serializable]
public class AssetBundleInfo : BaseContainer
{
    /// <summary>
    /// The default url in the jSON to use when there isn't one for an avatar.
    /// </summary>
    public const string DEFAULT_URL = "(empty)";

    /// <summary>
    /// The jSON key for this member.
    /// </summary>
    private const string URL_HASHTABLE_KEY = "assetbundleurl";

    /// <summary>
    /// The jSON key for this member.
    /// </summary>
    private const string VERSION_HASHTABLE_KEY = "version";

    /// <summary>
    /// The version of the asset bundle.  We cache and invalidate the cache when we need to update the version.
    /// </summary>
	public int version 			= 0;
    /// <summary>
    /// The url to point towards this asset.
    /// </summary>
    public string url = DEFAULT_URL;

    /// <summary>
    /// Helper property to get the asset name from the url.
    /// </summary>
    public string AssetName
    {
        get
        {
            return Helpers.GetAssetNameFromURL( this.url );
        }
    }

    #region Constructors

    public AssetBundleInfo()
    { }

    public AssetBundleInfo(AssetBundleInfo copy )
    {
        // The copy constructor copies both fields, so the copy compares equal to the source under
        // AreEqual.
        this.url = copy.url;
        this.version = copy.version;
    }

    #endregion

    #region Functionality

    /// <summary>
    /// Loads the product's information from a message received from the server.
    /// </summary>
    /// <param name="table">The hashtable with all the relevant message data</param>
    public override void LoadFromHashtable( Hashtable table )
    {
        // A missing URL gives "(empty)". The version double is truncated, and a missing version
        // gives 0.
        this.url = (string)Helpers.ReturnHashtableValue( table, URL_HASHTABLE_KEY, DEFAULT_URL );
        this.version = (int)((double)Helpers.ReturnHashtableValue( table, VERSION_HASHTABLE_KEY, 0d ));
    }

    /// <summary>
    /// Compares this asset Bundle to another and determines if they are the same.
    /// </summary>
    /// <param name="bundle1">the first bundle to compare</param>
    /// <param name="bundle2">The second bundle to check against.</param>
    /// <returns>true if they are equal, false otherwise.</returns>
    public static bool AreEqual( AssetBundleInfo bundle1, AssetBundleInfo bundle2 )
    {
        // Neither argument may be null. The same URL with a different version counts as different,
        // matching the cache key used for downloads.
        return (bundle1.url == bundle2.url && bundle1.version == bundle2.version);
    } 

    #endregion
}
