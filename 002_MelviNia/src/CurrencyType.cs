/// <summary>
/// Parsed by name from the server. The shop sorts by descending value, so GoldCoins stays highest.
/// </summary>
public enum CurrencyType
{
	None,
	SilverCoins,
	GoldCoins,
}
