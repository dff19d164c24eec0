using System.Collections;

/// <summary>
/// Stores information about an individual gear product.
/// </summary>
[System.Serializable]
public class ProductData : BaseContainer
{
    /// <summary>
    /// The jSON key for this member.
    /// </summary>
    private const string PROUCT_ID_HASHTABLE_KEY = "productid";

    /// <summary>
    /// The asset for this product.
    /// </summary>
    public AssetBundleInfo asset = new AssetBundleInfo();

    /// <summary>
    /// The ID for this product.
    /// </summary>
    public int ID = 1;

	#region Constructors

    public ProductData()
    { }

    public ProductData(ProductData copy )
    {
        // The asset is copied into a new AssetBundleInfo so the two products never share one.
        this.asset = new AssetBundleInfo( copy.asset );
        this.ID = copy.ID;
    }

    #endregion
    #region Functionality

    /// <summary>
    /// Loads avatar's product information from a message from the server.
    /// </summary>
    /// <param name="table">The message from the server with all needed information</param>
    public override void LoadFromHashtable( Hashtable table )
    {
        // The same table feeds the asset and the ID, so assetbundleurl, version and productid sit
        // side by side in one hashtable.
        this.asset.LoadFromHashtable( table );
        // The double is truncated to an int. A missing key gives ID 1.
        this.ID = (int)((double)Helpers.ReturnHashtableValue( table, PROUCT_ID_HASHTABLE_KEY, 1d ));
    } 

    #endregion
}
