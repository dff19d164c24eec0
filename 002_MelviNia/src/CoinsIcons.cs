/*
 * Pairs an in-app purchase product ID with its icon texture, serializable for editing in the
 * Inspector.
 */
using UnityEngine;

[System.Serializable]
public class CoinsIcons
{
	public IAPProductID iD;
	public Texture2D icon;
}
