using System.Collections;
using UnityEngine;

/// <summary>
/// This timegate information container class saves the remaining time and the immediate unlock cost.
/// It also loads its information from the web server 
/// </summary>
public class TimegateInfo : BaseContainer
{
    public int timeLeftInSeconds = 0;
    public CurrencyInfoList immediateCost;
    
    /// <summary>
    /// Load a timegate from a hashtable
    /// </summary>
    /// <param name="table">The hastable to load the timegate from</param>
    public override void LoadFromHashtable(Hashtable table)
    {
        // The server value is truncated to whole seconds: 90.7 becomes 90.
        timeLeftInSeconds 					= (int) ((double) Helpers.ReturnHashtableValue(table, "timeLeft", 0d));
        immediateCost 						= new CurrencyInfoList();
        immediateCost.LoadFromArrayList((ArrayList) Helpers.ReturnHashtableValue(table, "unlockCost", new ArrayList()));
        
    }
    
    	/// <summary>
    /// Loads a container (individually) on a local storage level
    /// </summary>
    /// <param name="prefixKey">the prefix key for all the data of the container exemple "BaseContainer1"</param>
    public override void LoadFromLocalStorage(string prefixKey)
    {
        // With prefix "Timegate1" the keys are "Timegate1_timeLeftInSeconds" and
        // "Timegate1_immediateCost", and they must match the ones used when saving.
        timeLeftInSeconds 	= PlayerPrefs.GetInt(prefixKey + "_timeLeftInSeconds", 0);
        immediateCost 		= new CurrencyInfoList();
		immediateCost.LoadFromLocalStorage(prefixKey + "_immediateCost");
        
    }

    /// <summary>
    /// Saves a container to Local Storage level
    /// </summary>
    /// <param name="prefixKey">the prefix key for all the data of the container exemple "BaseContainer1"</param>
    public override void SaveToLocalStorage(string prefixKey)
    {
        // immediateCost is set only by the load methods, so saving needs a prior load or it throws
        // NullReferenceException.
        PlayerPrefs.SetInt(prefixKey + "_timeLeftInSeconds", timeLeftInSeconds);
		immediateCost.SaveToLocalStorage(prefixKey + "_immediateCost");
    }
}
