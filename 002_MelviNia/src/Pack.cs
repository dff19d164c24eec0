/*
 * Loads a purchasable pack from a response hashtable. It reads an identifier and a display name,
 * with defaults when they are missing, and a list of currency costs built from one CurrencyInfo
 * per entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Pack : BaseContainer
{
    private const string IDENTIFIER_HASHTABLE_KEY   	= "identifier";
    private const string PACK_NAME_HASHTABLE_KEY    	= "packname";
    protected const string MATCH_COUNT_HASHTABLE_KEY	= "packamount";
    private const string COSTS_HASHTABLE_KEY			= "cost";

    public string identifier;
    public string name;
    public List<CurrencyInfo> cost = new List<CurrencyInfo>();
    public AssetBundleInfo icon = new AssetBundleInfo();

    /// <summary>
    /// Load a pack from a hashtable
    /// </summary>
    /// <param name="table">The hastable to load the pack from</param>
    public override void LoadFromHashtable(Hashtable table)
    {
        identifier  		= (string)Helpers.ReturnHashtableValue(table, IDENTIFIER_HASHTABLE_KEY, string.Empty);
        name        		= (string)Helpers.ReturnHashtableValue(table, PACK_NAME_HASHTABLE_KEY, "(NoTrainingName)");
		
		// Entries are appended to cost, which is created together with the object. Loading the
		// same instance twice therefore keeps the first load's entries as well.
		ArrayList costList = (ArrayList)Helpers.ReturnHashtableValue(table, COSTS_HASHTABLE_KEY, new ArrayList());
        foreach (Hashtable hash in costList)
        {
            CurrencyInfo info = new CurrencyInfo();
            info.LoadFromHashtable(hash);

            cost.Add(info);
        }
    }
}
