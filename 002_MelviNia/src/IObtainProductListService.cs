using UnityEngine;

/// <summary>
/// Reads the clothes store's products for an avatar gender.
/// </summary>
[System.Serializable]
public abstract class IObtainProductListService : ServiceBase
{
	public new ProductListInfo Info
	{
		get { return (ProductListInfo)info; }
	}

	public abstract void StartService(MonoBehaviour caller, GenderType gender);

	public static IObtainProductListService CreateService(bool _debugMode)
	{
		return new OnlineObtainProductListService(_debugMode);
	}

	public static IObtainProductListService CreateService()
	{
		return new OnlineObtainProductListService(false);
	}
}
