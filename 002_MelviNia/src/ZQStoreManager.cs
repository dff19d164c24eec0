using UnityEngine;
using System.Collections.Generic;

public class ZQStoreManager : MonoBehaviour {
	
	/* Silver coins product list should be displayed */
    [SerializeField]
    private List<IAPProduct> silverCoinsPackages;
	
	/// <summary>
	/// The list is filled in the Inspector. The same instance is returned, so callers' edits change
	/// the stored list.
	/// </summary>
	public List<IAPProduct> GetZQSilverCoins()
	{		
		return silverCoinsPackages;
	}
}
