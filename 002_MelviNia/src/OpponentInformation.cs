/*
 * Serializable opponent name, gender (female by default) and active products.
 */
using UnityEngine;

[System.Serializable]
public class OpponentInformation
{
	public string Name;
	public GenderType Gender = GenderType.Female;
	
	public ActiveProducts Products = new ActiveProducts();
}
