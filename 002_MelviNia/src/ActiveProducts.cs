using MelviNia.Config;
using System.Collections;

/// <summary>
/// Contains information about all of an avatars active products
/// </summary>
[System.Serializable]
public class ActiveProducts : BaseContainer
{
    #region Members

    private const string TOP_HASHTABLE_KEY = "Top";
    private const string BOTTOM_HASHTABLE_KEY = "Bottom";
    private const string SNEAKER_HASHTABLE_KEY = "Shoes";
    private const string HAIR_HASHTABLE_KEY = "Hair";
    private const string HEAD_HASHTABLE_KEY = "Head";

    /// <summary>
    /// This contains an avatar's active Top clothing.
    /// </summary>
    public ProductData Top = new ProductData();
    /// <summary>
    /// This contains an avatar's active Bottom clothing.
    /// </summary>
    public ProductData Bottom = new ProductData();
    /// <summary>
    /// This contains an avatar's active sneakers.
    /// </summary>
    public ProductData Sneakers = new ProductData();
    /// <summary>
    /// This contains an avatar's active hairstyle.
    /// </summary>
    public ProductData Hair = new ProductData();
    /// <summary>
    /// This contains an avatar's active head product.
    /// </summary>
    public ProductData Head = new ProductData();

    #endregion
    #region Constructors

    public ActiveProducts()
    { }

    /// <summary>
    /// Each slot gets its own ProductData and AssetBundleInfo, so changing the copy never changes
    /// the source.
    /// </summary>
    public ActiveProducts( ActiveProducts copy )
    {
        this.Top = new ProductData( copy.Top );
        this.Bottom = new ProductData( copy.Bottom );
        this.Sneakers = new ProductData( copy.Sneakers );
        this.Hair = new ProductData( copy.Hair );
        this.Head = new ProductData( copy.Head );
    }

    #endregion
    #region Functionality

    /// <summary>
    /// Loads the avatar product information from a hashtable received from the server.
    /// </summary>
    /// <param name="table">The hashtable received from the server with all required information</param>
    public override void LoadFromHashtable( Hashtable table )
    {
        // The sneakers slot is read from "Shoes". A missing slot gets an empty table, giving URL
        // "(empty)", version 0 and ID 1.
        this.Bottom.LoadFromHashtable( (Hashtable)Helpers.ReturnHashtableValue( table, BOTTOM_HASHTABLE_KEY, new Hashtable() ) );
        this.Hair.LoadFromHashtable( (Hashtable)Helpers.ReturnHashtableValue( table, HAIR_HASHTABLE_KEY, new Hashtable() ) );
        this.Head.LoadFromHashtable( (Hashtable)Helpers.ReturnHashtableValue( table, HEAD_HASHTABLE_KEY, new Hashtable() ) );
        this.Sneakers.LoadFromHashtable( (Hashtable)Helpers.ReturnHashtableValue( table, SNEAKER_HASHTABLE_KEY, new Hashtable() ) );
        this.Top.LoadFromHashtable( (Hashtable)Helpers.ReturnHashtableValue( table, TOP_HASHTABLE_KEY, new Hashtable() ) );
    }

    /// <summary>
    /// Set's a product and corrosponding asset to this object. This is used for swapping out products.
    /// </summary>
    /// <param name="type">The type</param>
    /// <param name="asset">the asset.</param>
    /// <param name="productId">the product's ID</param>
    public void SetProduct( ProductType type, AssetBundleInfo asset, int productId )
    {
        // The slot is replaced with a new object rather than edited, so copies made earlier keep
        // the old product.
        ProductData product = new ProductData();
        product.asset = asset;
        product.ID = productId;

        // A ProductType not listed here leaves every slot unchanged and discards the new product.
        switch ( type )
        {
            case ProductType.Bottom:
                Bottom = product;
                break;
            case ProductType.Hair:
                Hair = product;
                break;
            case ProductType.Head:
                Head = product;
                break;
            case ProductType.Shoes:
                Sneakers = product;
                break;
            case ProductType.Top:
                Top = product;
                break;
        }

    }

    /// <summary>
    /// This converts all member products into ID's that relate to gameServer-gear IDs and returns them in an ArrayList
    /// </summary>
    /// <returns>the ArrayList of IDs</returns>
    public ArrayList ConvertToIdArray()
    {
        // Positions are fixed as Bottom, Hair, Head, Sneakers, Top. Readers of the array depend on
        // this order, so changing it changes which ID means which slot.
        ArrayList returnArray = new ArrayList()
        {
            this.Bottom.ID, this.Hair.ID, this.Head.ID, this.Sneakers.ID, this.Top.ID
        };
      
        return returnArray;
    }

    #endregion
}
