using UnityEngine;

/// <summary>
/// Buys a clothes product with gold or silver coins.
/// </summary>
[System.Serializable]
public abstract class IBuyProductService : ServiceBase
{
	/// <summary>
	/// The product of the last request.
	/// </summary>
	public int productId;

	public abstract void StartService(MonoBehaviour caller, int _productId, CurrencyType currency);

	public static IBuyProductService CreateService()
	{
		return new OnlineBuyProductService();
	}
}
