// Stand-in for Unity IAP (UnityEngine.Purchasing) with a store that takes no money: products initialise,
// and every purchase fails as unpaid (PaymentDeclined). Only a test may make purchases succeed, by setting
// UnityPurchasing.TestOnlyPurchasesSucceed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		DuplicateTransaction,
		Unknown
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}

		public string id { get; }

		public ProductType type { get; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; internal set; } = "";

		public string localizedTitle { get; internal set; } = "";

		public string isoCurrencyCode { get; internal set; } = "USD";

		public decimal localizedPrice { get; internal set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			// Metadata starts with the product id as the title, an empty price string and a zero
			// price, where Unity IAP fills these in from the store.
			metadata = new ProductMetadata { localizedTitle = definition.id };
		}

		public ProductDefinition definition { get; }

		public ProductMetadata metadata { get; }

		public bool availableToPurchase => true;

		/// <summary>Unity IAP's unified receipt JSON, set once the product is paid for.</summary>
		public string receipt { get; internal set; }

		public bool hasReceipt => !string.IsNullOrEmpty(receipt);

		public string transactionID { get; internal set; }
	}

	public class ProductCollection
	{
		internal ProductCollection(Product[] all)
		{
			this.all = all;
		}

		public Product[] all { get; }

		public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; }
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);

		void OnInitializeFailed(InitializationFailureReason error);

		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }

		void InitiatePurchase(string productId);
	}

	public interface IExtensionProvider
	{
	}

	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> m_products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			m_products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>TEST ONLY. Left false, every purchase fails as unpaid; a test sets it to make purchases
		/// succeed. The game and the player never set it.</summary>
		public static bool TestOnlyPurchasesSucceed;

		/// <summary>Initialises the store with the builder's products and tells the listener at once.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store(listener, builder.m_products.Select(d => new Product(d)).ToArray());
			// The listener gets OnInitialized at once, before Initialize returns, while Unity IAP
			// reports later, once the store answers.
			listener.OnInitialized(store, store);
		}

		private class Store : IStoreController, IExtensionProvider
		{
			private readonly IStoreListener m_listener;

			public Store(IStoreListener listener, Product[] products)
			{
				m_listener = listener;
				this.products = new ProductCollection(products);
			}

			public ProductCollection products { get; }

			public void InitiatePurchase(string productId)
			{
				Product product = products.WithID(productId);
				if (product == null)
				{
					m_listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
					return;
				}
				if (!TestOnlyPurchasesSucceed)
				{
					m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				product.transactionID = Guid.NewGuid().ToString("N");
				product.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"ThisIsFakeReceiptData\"}";
				// The Complete or Pending result is ignored here, so a pending purchase is never
				// delivered again, as Unity IAP would deliver it until it is confirmed.
				m_listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
		}
	}
}
