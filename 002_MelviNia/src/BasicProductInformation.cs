/*
 * Fills a serializable product record from a parsed Hashtable. LoadFromHashtable first hands the
 * whole table to the embedded asset bundle record, then reads the id, type, cost list, required
 * level and texts in turn. Numeric values must be boxed doubles and are truncated to int. An
 * unrecognised type name only logs a warning and leaves productType unchanged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BasicProductInformation : BaseContainer
{	
	#region HASTTABLE_KEY_VALUES
	private const string PRODUCT_ID_HASHTABLE_KEY = "productid";
	private const string REQUIRED_LEVEL_HASHTABLE_KEY = "requiredlevel";
	private const string PRODUCT_TYPE_HASHTABLE_KEY = "producttype";
	private const string COST_HASHTABLE_KEY = "cost";
	private const string TEXT_HASHTABLE_KEY = "texts";
	private const string DEFAULT_NAME_HASHTABLE_KEY = "defaultname";
	private const string NAME_HASHTABLE_KEY = "Product Name";
	private const string DESCRIPTION_HASHTABLE_KEY = "Product Description";
	#endregion
	
	#region VARIABLES
	//members
	public int productId;
	public int requiredlevel;
	public ProductType productType;
	public List<CurrencyInfo> productCosts = new List<CurrencyInfo>();
	
	//Texts
	public string iconURL = string.Empty;
	public int iconVersion = 0;
	public string defaultName;
	public string name;
	public string description;
	
	public AssetBundleInfo assetBundle = new AssetBundleInfo();
	#endregion
	
	#region EXPOSED_METHODS
	public BasicProductInformation() : base()
	{
	}
	
	public override void LoadFromHashtable(Hashtable table)
	{
		assetBundle.LoadFromHashtable(table);
		// Unboxing must go through double first, so a stored 12.0 becomes 12, and a value boxed as
		// any other type throws InvalidCastException.
		productId = (int) (double) Helpers.ReturnHashtableValue(table, PRODUCT_ID_HASHTABLE_KEY, 0.0D);
		
		string productTypeValue = (string)Helpers.ReturnHashtableValue(table, PRODUCT_TYPE_HASHTABLE_KEY, string.Empty);
		object obj = Helpers.GetEnumMemberFromName(typeof(ProductType), productTypeValue);
		if (obj == null)
		{
			Debug.LogWarning("Unkown product type: " + productTypeValue);
		}
		else
		{
			productType = (ProductType) (int) obj;
		}
		
		
		// The cost key is read by indexer with no fallback, so it must hold an ArrayList of
		// Hashtables; each item is parsed into its own CurrencyInfo.
		foreach (Hashtable tab in (ArrayList) table[COST_HASHTABLE_KEY])
		{
			CurrencyInfo costObj = new CurrencyInfo();
			costObj.LoadFromHashtable(tab);
			productCosts.Add(costObj);
		}
		
		requiredlevel = (int) (double) Helpers.ReturnHashtableValue(table, REQUIRED_LEVEL_HASHTABLE_KEY, 1.0D);
		
		// Name and description live in the nested texts table, while defaultName is read from the
		// top-level table.
		Hashtable textTable = (Hashtable) Helpers.ReturnHashtableValue(table, TEXT_HASHTABLE_KEY, new Hashtable());
		name = (string) Helpers.ReturnHashtableValue(textTable, NAME_HASHTABLE_KEY, "(NoName)");
		description = (string) Helpers.ReturnHashtableValue(textTable, DESCRIPTION_HASHTABLE_KEY, "(NoDescription)");
		defaultName = (string) Helpers.ReturnHashtableValue(table, DEFAULT_NAME_HASHTABLE_KEY, "(NoDefaultName)");
		
	}
	#endregion
	
	
}
