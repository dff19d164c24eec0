/*
 * Adds purchase and state flags to the product data loaded by BasicProductInformation. The base
 * fields are read first, then the bought, active and new flags, which default to false. After
 * that, unlock state and gang are read only if their keys exist.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// This product information saves all the data needed for a product
/// </summary>
[System.Serializable]
public class ProductInformation : BasicProductInformation
{
    private const string ALREADY_BOUGHT_HASHTABLE_KEY   = "bought";
    private const string IS_ACTIVE_HASHTABLE_KEY        = "active";
    private const string IS_NEW_HASHTABLE_KEY        	= "new";
    private const string IS_UNLOCKED_HASHTABLE_KEY      = "unlocked";
    private const string GANG_HASHTABLE_KEY             = "gang";

    public bool alreadyBought   = false;
    public bool isActive        = false;
    public bool isNew        	= false;
    public bool isUnlocked      = true;
    public string gang          = null;

    /// <summary>
    /// Load a product from a hashtable
    /// </summary>
    /// <param name="table">The hastable to load the product from</param>
    public override void LoadFromHashtable(Hashtable table)
    {
        // The base class reads the shared product fields from the same table before the flags
        // below are added.
        base.LoadFromHashtable(table);

        alreadyBought   = (bool)Helpers.ReturnHashtableValue(table, ALREADY_BOUGHT_HASHTABLE_KEY, false);
        isActive        = (bool)Helpers.ReturnHashtableValue(table, IS_ACTIVE_HASHTABLE_KEY, false);
        isNew        	= (bool)Helpers.ReturnHashtableValue(table, IS_NEW_HASHTABLE_KEY, false);

        // isUnlocked starts as true and is only overwritten when the key is present. A response
        // without the key therefore leaves the product unlocked.
        if (table.ContainsKey(IS_UNLOCKED_HASHTABLE_KEY))
            isUnlocked = (bool)Helpers.ReturnHashtableValue(table, IS_UNLOCKED_HASHTABLE_KEY, true);

        // gang stays null when the key is absent, which tells callers that no gang was sent.
        if (table.ContainsKey(GANG_HASHTABLE_KEY))
            gang = (string)Helpers.ReturnHashtableValue(table, GANG_HASHTABLE_KEY, string.Empty);
        
    }
}
