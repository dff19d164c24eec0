using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Coin packs sold by the game server, as store products. Each entry is a Pack plus "packamount",
/// the coins it gives; the price is the pack's first cost.
/// </summary>
[System.Serializable]
public class PackInformation : BaseContainer
{
	public List<IAPProduct> products = new List<IAPProduct>();

	private CurrencyType packCurrency;

	public PackInformation(CurrencyType currency)
	{
		packCurrency = currency;
	}

	public override void LoadFromArrayList(ArrayList list)
	{
		foreach (Hashtable table in list)
		{
			Pack pack = new Pack();
			pack.LoadFromHashtable(table);
			object id = Helpers.GetEnumMemberFromName(typeof(IAPProductID), pack.identifier);
			if (id == null)
			{
				continue;
			}
			IAPProduct product = new IAPProduct();
			product.productIdentifier = (IAPProductID)(int)id;
			product.title = pack.name;
			product.description = ((double)Helpers.ReturnHashtableValue(table, "packamount", 0d)).ToString();
			product.hasTraductionInfo = true;
			product.price = pack.cost.Count > 0 ? pack.cost[0].amount.ToString() : "0";
			product.priceString = product.price;
			product.type = packCurrency;
			products.Add(product);
		}
	}
}
