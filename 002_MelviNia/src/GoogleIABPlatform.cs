/*
 * Connects Google Play billing to the IIAPPlatform interface and treats every purchase as
 * consumable. The constructor listens only for the billing-supported result and then calls
 * GoogleIAB.init. Once support is confirmed, the remaining store events are registered and an
 * inventory query is sent. When the inventory arrives, every owned purchase is consumed, the
 * product list is rebuilt from the returned SKUs and listeners are told. A successful purchase is
 * stored as lastTransactionData, consumed and reported with its receipt fields.
 * purchasesWithoutConsuming records owned product ids until Google confirms their consumption.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


public class GoogleIABPlatform : IIAPPlatform
{
	#region FIELDS


	/// <summary>
	/// Rebuilt on each inventory result and kept sorted by enum value.
	/// </summary>
	private List<IAPProduct> products = new List<IAPProduct>();
	/// <summary>
	/// Recognized ids seen as owned in an inventory result. OnConsumePurchaseSucceeded removes an
	/// id once Google confirms its consumption.
	/// </summary>
	private List<IAPProductID> purchasesWithoutConsuming = new List<IAPProductID>();
	/// <summary>
	/// Set only by OnPurchaseSuccedded. GetLastTransactionData reads it.
	/// </summary>
	private GooglePurchase lastTransactionData;
	/// <summary>
	/// False until OnBillingSupported runs. It gates CanMakePayments and the unregistering done in
	/// Dispose.
	/// </summary>
	private bool isBillingSupported;


	#endregion




		#region CONSTRUCTORS AND DESTRUCTOR
		
		public GoogleIABPlatform(string publicKey)
		{
			//1)Set Events
			GoogleIABManager.billingSupportedEvent += OnBillingSupported;
			// Both results are handled by methods that remove these two subscriptions, so only the
			// first answer is acted on.
			GoogleIABManager.billingNotSupportedEvent += OnBillingNotSupported;

			//1)Do not register other Callbacks. Registering other Callbacks here would complicate
			//the detemination of multiple events. 
			//Instead is better to register them on OnBillingSupported (start really)

			//2)Init the system 
			GoogleIAB.init(publicKey);
		}
	
	#endregion
	


	#region EVENTS


	public override event Action<IAPPlatformID> ProductListReceived;
	public override event Action<IAPPlatformID, string> ProductListRequestFailed;
	public override event Action<IAPProductID, int, IAPPlatformID, Hashtable> PurchaseSuccedded;
	public override event Action<IAPProductID, IAPPlatformID, string> PurchaseFailed;
	public override event Action<IAPProductID, IAPPlatformID, string> PurchaseCancelled;
	
	
	#endregion





		#region PROPERTIES
	
	
	public override bool CanMakePayments 
	{
		get { return this.isBillingSupported; }
	}
	
	public override List<IAPProduct> Products 
	{
		get { return this.products; }
	}
	
	public override IAPPlatformID ID 
	{
		get { return IAPPlatformID.GooglePlay; }
	}
	
	public override string StoreName 
	{
		get { return "Google Play"; }
	}


	#endregion


		#region METHODS


		public override void RequestAllProductData()
		{
			this.products.Clear();
			
			//1) Don't ask for consumables. It should be consumed after confirming the purchase
			//in OnPurchaseSucceeded event
			
			//2) Ask information about the rest of the products.
			//Google API doesn't throw error if a product doesn't exit. Simply doesn't return
			//its information. 
			int countProductIDS = 15;
			// Casting 0 to 14 to IAPProductID requests the first fifteen enum values by plain
			// name. A value not defined in the enum would turn into a numeric string.
			string[] productIDs = new string[countProductIDS];
			for(int i = 0; i < countProductIDS; i++)
			{
				productIDs[i] = IAPProductIDToString((IAPProductID)i);
			}
			
			// Results arrive through OnProductListReceived or OnProductListRequestFailed. Those
			// handlers exist only after billing support is confirmed.
			GoogleIAB.queryInventory(productIDs);
		}


		
		public override void PurchaseProduct(IAPProductID id, int quantity)
		{
			// The id is sent without IAPManager.Instance.Prefix. Results come back through the
			// purchase events registered in RegisterCallbacks.
			GoogleIAB.purchaseProduct(IAPProductIDToString(id));
		}
		
		
		
		public override void Dispose()
		{
			products.Clear();
			
			// Callbacks were registered only when billing was supported, so unregistering is tied
			// to the same flag.
			if(this.isBillingSupported)
			{
				UnregisterCallbacks();
			}
		}


		/// <summary>
		/// Needs a prior successful purchase, because every field is read from lastTransactionData.
		/// Unlike OnPurchaseSuccedded, purchaseState is stored here without string conversion.
		/// </summary>
		public override Hashtable GetLastTransactionData()
		{
		    Hashtable table = new Hashtable();
	        table.Add("packageName", this.lastTransactionData.packageName);
	        table.Add("orderId", this.lastTransactionData.orderId);
	        table.Add("productId", this.lastTransactionData.productId);
	        table.Add("developerPayload", this.lastTransactionData.developerPayload);
	        table.Add("purchaseTime", this.lastTransactionData.purchaseTime);
	        table.Add("purchaseState", this.lastTransactionData.purchaseState);
	        table.Add("purchaseToken", this.lastTransactionData.purchaseToken);
	        table.Add("signature", this.lastTransactionData.signature);
			foreach(IAPProduct product in products)
			{
				// The stored productId carries the store prefix, so the prefix is added to the
				// enum name before comparing. Price, currency and country are added only when a
				// product matches, and the search stops at the first match.
				if(IAPManager.Instance.Prefix + product.productIdentifier.ToString() == this.lastTransactionData.productId)
				{
			        table.Add("price", product.price);
			        table.Add("currencyCode", product.currencyCode);
			        table.Add("countryCode", product.countryCode);
					break;
				}
			}

			return table;
		}



		#region CALLBACKS REGISTRATION

		void RegisterCallbacks()
		{
			//1) Events related to product list request
			GoogleIABManager.queryInventorySucceededEvent += OnProductListReceived;
			GoogleIABManager.queryInventoryFailedEvent += OnProductListRequestFailed;

			//2) Events related to purchasing
			GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
			GoogleIABManager.purchaseSucceededEvent += OnPurchaseSuccedded;

			
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += OnPurchaseCompleteAwaitingVerification;

			//3) Events related to consumption

			GoogleIABManager.consumePurchaseFailedEvent += OnCounsumePurchaseFailed;
			// Consumption results only update purchasesWithoutConsuming or log a warning.
			GoogleIABManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceeded;
		}



		void UnregisterCallbacks()
		{
			//1) Events related to product list request
			GoogleIABManager.queryInventorySucceededEvent -= OnProductListReceived;
			GoogleIABManager.queryInventoryFailedEvent -= OnProductListRequestFailed;

			//2) Events related to purchasing
			GoogleIABManager.purchaseFailedEvent -= OnPurchaseFailed;
			GoogleIABManager.purchaseSucceededEvent -= OnPurchaseSuccedded;

			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= OnPurchaseCompleteAwaitingVerification;

			//3) Events related to consumption
			GoogleIABManager.consumePurchaseFailedEvent -= OnCounsumePurchaseFailed;
			GoogleIABManager.consumePurchaseSucceededEvent -= OnConsumePurchaseSucceeded;
		}
		
		


		#endregion

		#region CONSUMPTION


		public void ConsumeProduct(string sku)
		{
			// Without a connection the request is simply skipped. The purchase stays owned and is
			// consumed again when the next inventory result arrives.
			if(GlobalParams.Instance.IsInternetConnectionAvailable)
			{
				GoogleIAB.consumeProduct(sku);
			}
		}


		public void ConsumeProducts(string[] skus)
		{
			// Same connection check, applied to a batch of SKUs.
			if(GlobalParams.Instance.IsInternetConnectionAvailable)
			{
				GoogleIAB.consumeProducts(skus);
			}
		}
		

		#endregion


		#region CALLBACKS

		void OnBillingSupported()
		{
			//1) Remove Events.
			GoogleIABManager.billingSupportedEvent -= OnBillingSupported;
			GoogleIABManager.billingNotSupportedEvent -= OnBillingNotSupported;

			//2) Register the rest of Events
			this.isBillingSupported = true;
			// Registration happens before the inventory request so that its result has a handler.
			RegisterCallbacks();
			RequestAllProductData();		
		}


		void OnBillingNotSupported(string error)
		{
			//1) Remove Events.
			GoogleIABManager.billingSupportedEvent -= OnBillingSupported;
			GoogleIABManager.billingNotSupportedEvent -= OnBillingNotSupported;
			// No product request is made and no further callbacks are registered, so
			// CanMakePayments stays false.
			this.isBillingSupported = false;
			Debug.LogWarning("Billing not supported. Error: " + error);
		}

		void OnCounsumePurchaseFailed(string error)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("OnCounsumePurchaseFailed. Error: " + error);
			}
		}
		
		void OnConsumePurchaseSucceeded(GooglePurchase purchase)
		{
			IAPProductID productId;
			// SKUs that do not map to an IAPProductID are not tracked, so nothing needs removing
			// for them.
			if(StringToIAPProductID(purchase.productId, out productId))
			{
				purchasesWithoutConsuming.Remove(productId);
			}
		}
		

		void OnProductListReceived(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			// Clearing first means the list reflects only this response.
			this.products.Clear();
			
			//1)Consume all purchases without consumption (Inventory can have everything)
			ConsumePurchases(purchases);
			
			
			foreach(GoogleSkuInfo sku in skus)
			{
				IAPProductID productId;
				
				// Unrecognized SKUs and SKUs with a null description, price or title are logged
				// and left out.
				if(StringToIAPProductID(sku.productId, out productId))
				{
					if(sku.description != null && sku.price != null && sku.title != null)
					{
						IAPProduct p = new IAPProduct();
                		p.description = sku.description;
                		p.price = sku.price;
						p.priceString = sku.price;
                		p.productIdentifier = productId;
                		p.title = sku.title;
						// The currency type is chosen from the enum name: names containing
						// "GoldPack" map to GoldCoins, names containing "SilverPack" map to
						// SilverCoins, and all others map to None.
						if(productId.ToString().Contains("GoldPack"))
						{
							p.type = CurrencyType.GoldCoins;
						}
						else if(productId.ToString().Contains("SilverPack"))
						{
							p.type = CurrencyType.SilverCoins;
						}
						else
						{
							p.type = CurrencyType.None;
						}
						
						products.Add(p);
					}
					else
					{
						Debug.LogWarning("IAP product ignored because it contains null data: " + productId);
					}
				}
				else
				{
					Debug.LogWarning("An unrecognized IAP product was reported by GoogleIAB. Identifier=" + sku.productId);
				}
			}
			
			//Sort Products by Identifier (ascending order)
			products.Sort(delegate(IAPProduct p1, IAPProduct p2){ return p1.productIdentifier.CompareTo(p2.productIdentifier); });
		
			
			if(ProductListReceived != null)
			{
				ProductListReceived(this.ID);
			}
		}


		void OnProductListRequestFailed(string error)
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("OnProductListRequestFailed. Error: " + error);
			}
			
			if(ProductListRequestFailed != null)
			{
				// Listeners receive an empty message; the error text is only logged.
				ProductListRequestFailed(this.ID, "");
			}
		}
		

		void OnPurchaseCancelled(string error)
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("OnPurchaseCancelled. Error: " + error);
			}

			if(PurchaseCancelled != null)
			{
				// Google supplies only an error string, so the product id is taken from
				// GetMoreCoins.Instance.CurrentProduct.
				PurchaseCancelled(GetMoreCoins.Instance.CurrentProduct.productIdentifier, ID, error);
			}
		}

		
		void OnPurchaseFailed(string error)
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("OnPurchaseFailed. Error: " + error);
			}

			if(PurchaseFailed != null)
			{
				// As with cancellation, the failing product is read from GetMoreCoins' current
				// product.
				PurchaseFailed(GetMoreCoins.Instance.CurrentProduct.productIdentifier, ID, error);
			}
		}
		

		void OnPurchaseSuccedded(GooglePurchase data)
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("OnPurchaseSuccedded. Purchase: " + data.ToString());
			}

			// Storing the transaction and consuming the product both happen only when
			// PurchaseSuccedded has a listener.
			if(PurchaseSuccedded != null)
			{
				IAPProductID productId;
				if(StringToIAPProductID(data.productId, out productId))
				{
					lastTransactionData = data;
					
			        Hashtable table = new Hashtable();
			        table.Add("packageName", data.packageName);
			        table.Add("orderId", data.orderId);
			        table.Add("developerPayload", data.developerPayload);
			        table.Add("purchaseTime", data.purchaseTime);
			        table.Add("purchaseState", data.purchaseState.ToString());
			        table.Add("purchaseToken", data.purchaseToken);
			        table.Add("signature", data.signature);
			        table.Add("pack", productId.ToString());
					
					// Consumption is requested before listeners run, so the product can be bought
					// again once Google confirms it.
					ConsumeProduct(data.productId);
					PurchaseSuccedded(productId, 1, this.ID, table);
				}
				else
				{
					Debug.LogWarning("An unrecognized IAP product was reported by GoogleIAB. Identifier=" + data.productId);
				}
			}
		}

		/// <summary>
		/// Only logs the two strings it receives.
		/// </summary>
		void OnPurchaseCompleteAwaitingVerification(String a, String b)
		{
			Debug.Log("PurchaseCompleteAwaitingVerification.\nA) " + a + "\nB) " + b);
		}
		
		

		#endregion
		

		#region AUXILIAR METHODS
		
		void ConsumePurchases()
		{
			if(purchasesWithoutConsuming.Count > 0)
			{
				//1) Convert IDs to String
				string[] skus = new string[purchasesWithoutConsuming.Count];
				// The loop fills the array from the end, and each index receives the id at the
				// same position.
				for(int i = purchasesWithoutConsuming.Count - 1; i >= 0  ; i--)
				{
					skus[i] = purchasesWithoutConsuming[i].ToString();
				}
				
		        ConsumeProducts(skus);                   
			}
		}
		
		void ConsumePurchases(List<GooglePurchase> purchases)
		{
			string[] skus = new string[purchases.Count];
			// Every SKU is sent for consumption, including unrecognized ones. Only recognized ids
			// are added to the tracking list, once each. An empty inventory produces an empty
			// array.
			for(int i = purchases.Count - 1; i >= 0  ; i--)
			{
				skus[i] = purchases[i].productId;
				IAPProductID productId;
				if(StringToIAPProductID(skus[i], out productId))
				{
					if(!this.purchasesWithoutConsuming.Contains(productId))
					{
						this.purchasesWithoutConsuming.Add(productId);
					}
				}
			}
			
	        ConsumeProducts(skus);            
		}
		
		bool StringToIAPProductID(string stringId, out IAPProductID id)
		{
			// Replace removes every occurrence of the prefix. With a prefix of "p.", the string
			// "p.Pack" becomes "Pack".
			if(stringId.Contains(IAPManager.Instance.Prefix))
			{
				stringId = stringId.Replace(IAPManager.Instance.Prefix, string.Empty);
			}
			
			// IsDefined is case-sensitive, so only exact enum names pass, even though Parse is
			// called with ignoreCase.
			if(System.Enum.IsDefined(typeof(IAPProductID), stringId))
			{
				id = (IAPProductID)System.Enum.Parse(typeof(IAPProductID), stringId, true);
				return true;
			}
			
			// ProductCount is the no-product value returned alongside false.
			id = IAPProductID.ProductCount;
			return false;
		}

		string IAPProductIDToString(IAPProductID id)
		{
			// Plain enum name, without IAPManager's prefix.
			return id.ToString();
		}
		
		#endregion




	public override bool HasPaymentsServerToServer 
	{
		get { return false; }
	}
	
	/// <summary>
	/// Reports one unit of currentProductInProcessToPurchase and then resets it to ProductCount.
	/// </summary>
	protected override void OnPurchaseSuccedded()
	{
		if(PurchaseSuccedded != null)
		{
			Hashtable table = new Hashtable();
	        table.Add("pack", currentProductInProcessToPurchase.ToString());
			
			PurchaseSuccedded(currentProductInProcessToPurchase, 1, ID, table);
			currentProductInProcessToPurchase = IAPProductID.ProductCount;
		}
	}
	
	/// <summary>
	/// The given ids are passed on, but the message is always ERROR_NO_ENOUGH_GOLDCOIN.
	/// </summary>
	protected override void OnPurchaseFailt(IAPProductID productId, IAPPlatformID id, string error)
	{
		if(PurchaseFailed != null)
		{
			PurchaseFailed(productId, id, ERROR_NO_ENOUGH_GOLDCOIN);
		}
	}


	
		#endregion
}
