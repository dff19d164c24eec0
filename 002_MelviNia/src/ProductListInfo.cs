using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This product list information saves all the data needed to 
/// store a list of products.
/// </summary>
[System.Serializable]
public class ProductListInfo : BaseContainer
{
    public List<ProductInformation> productList = new List<ProductInformation>();
    
    /// <summary>
    /// Load a product list from a container
    /// </summary>
    /// <param name="table">The hastable to load the products from</param>
    public override void LoadFromHashtable(Hashtable table)
    {
    	// Each key is a product type. All types are flattened into one productList, so the
    	// grouping is lost and the order across types follows Hashtable key order.
    	foreach (string productType in table.Keys)
		{
        	LoadFromArrayList((ArrayList)Helpers.ReturnHashtableValue(table, productType, new ArrayList()));
        }
    }
    
    /// <summary>
    /// Appends to productList without clearing it.
    /// </summary>
    public override void LoadFromArrayList(ArrayList list)
    {
        foreach (Hashtable hashtable in list)
        {
            ProductInformation info = new ProductInformation();
            info.LoadFromHashtable(hashtable);

            productList.Add(info);
        }
    }
    
}
