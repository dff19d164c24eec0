/// <summary>
/// Store products. The names are the store SKUs without IAPManager's Prefix and are also
/// localization keys; ProductCount stands for "no product" and stays last.
/// </summary>
public enum IAPProductID
{
	GoldPack1,
	GoldPack2,
	GoldPack3,
	GoldPack4,
	GoldPack5,
	GoldPack6,
	GoldPack7,
	GoldPack8,
	GoldPack9,
	SilverPack1,
	SilverPack2,
	SilverPack3,
	SilverPack4,
	SilverPack5,
	SilverPack6,
	ProductCount,
}
