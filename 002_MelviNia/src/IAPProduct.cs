using UnityEngine;

/// <summary>
/// A IAP product contains all the details of an in-app purchasable product
/// obtained from an external billing service/store.
/// </summary>
[System.Serializable]
public class IAPProduct
{
	/// <summary>
	/// Key for every lookup by IAPProductID. The price field below is parsed with int.Parse,
	/// float.Parse or Convert.ToInt32 by the purchase code, so it must hold bare digits like "6";
	/// text like "$0.99" makes int.Parse throw. For silver packs it is the cost in gold coins.
	/// </summary>
	public IAPProductID productIdentifier;
	
	/// <summary> 
	/// The product's title.
	/// </summary>
	public string title;
	
	/// <summary>
	/// The product's description.
	/// </summary>
	public string description;
	
	/// <summary>
    /// The price expressed in the local currency. For example
	/// if the product is bought in US dollars, this would be
	/// something like: $0.99.
	/// </summary>
	public string price;

	/// <summary>
    /// The price expressed in the local currency. For example
	/// if the product is bought in US dollars, this would be
	/// something like: $0.99.
	/// </summary>
	public string priceString;

	/// <summary>
	/// The currency symbol on the local market. For example
	/// if the product is bought in US dollars, this would be
	/// something like: $.
	/// </summary>
	public string currencySymbol;

	/// <summary>
	/// The currency code on the local market. For example
	/// if the product is bought in US dollars, this would be
	/// something like: USD.
	/// </summary>
	public string currencyCode;

	/// <summary>
	/// The country code of the cloudfront distributions. For
	/// example if the product is bought in US dollars, this
	/// would be something like: US.
	/// </summary>
	public string countryCode;

	public CurrencyType type;
	
	public bool hasTraductionInfo; 

	/// <summary>
	/// For logging; type and hasTraductionInfo are left out.
	/// </summary>
	public override string ToString()
	{
		return string.Format ("<Product>\nID: {0}\nTitle: {1}\nDescription: {2}\nPrice: {3}\n" +
			                   "Price String: {4}\nCurrency Symbol: {5}\nCurrency Code: {6}\nCountry Code: {7}",
                               this.productIdentifier, title, description, price, priceString, currencySymbol, currencyCode, countryCode);
	}
}
