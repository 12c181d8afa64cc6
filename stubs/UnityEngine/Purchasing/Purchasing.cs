// Stand-in for Unity IAP (UnityEngine.Purchasing), as far as the game's InAppPurchaseComponent uses it.
// The store initialises at once with the products asked for; nothing is owned and nothing can be bought
// (a purchase fails as unavailable). Only a test's own call to UnityPurchasing.SetOwned marks a product
// owned.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum PurchaseProcessingResult { Complete, Pending }

	public class ProductDefinition
	{
		public string id { get; }
		public string storeSpecificId { get; }
		public ProductType type { get; }
		public ProductDefinition(string id, ProductType type) { this.id = id; storeSpecificId = id; this.type = type; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; } = "-";
		public string localizedTitle { get; }
		public string localizedDescription { get; } = string.Empty;
		public string isoCurrencyCode { get; } = string.Empty;
		public decimal localizedPrice { get; }
		public ProductMetadata(string title) { localizedTitle = title; }
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
		/// <summary>
		/// Always true here, whatever the product; in Unity IAP this flag reflects what the store
		/// reports for the product.
		/// </summary>
		public bool availableToPurchase => true;
		/// <summary>True only for a product a test marked owned.</summary>
		public bool hasReceipt => UnityPurchasing.owned.Contains(definition.id);
		public string receipt => hasReceipt ? "{\"Store\":\"stand-in\"}" : null;
		public string transactionID => hasReceipt ? "stand-in-" + definition.id : null;
		/// <summary>
		/// Metadata is made up locally: the title is the product id, the price string is a dash and
		/// the price is zero, where Unity IAP fills these from the store's product listing.
		/// </summary>
		internal Product(ProductDefinition d) { definition = d; metadata = new ProductMetadata(d.id); }
	}

	public class ProductCollection
	{
		readonly List<Product> products;
		internal ProductCollection(IEnumerable<Product> p) { products = p.ToList(); }
		public Product[] all => products.ToArray();
		public Product WithID(string id) => products.FirstOrDefault(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }
		internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void InitiatePurchase(string productId);
	}

	public interface IExtensionProvider { }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule module = new StandardPurchasingModule();
		public static StandardPurchasingModule Instance() => module;
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		/// <summary>
		/// The purchasing modules passed in are ignored and no store is chosen; in Unity IAP the
		/// module decides which store backend the builder is set up for.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule module, params IPurchasingModule[] more) => new ConfigurationBuilder();
		public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(new ProductDefinition(id, type)); return this; }
	}

	public static class UnityPurchasing
	{
		internal static readonly HashSet<string> owned = new HashSet<string>();

		/// <summary>Initialises at once: the listener gets a store holding the configured products.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			listener.OnInitialized(new StoreController(listener, builder.products.Select(d => new Product(d))), new Extensions());
		}

		/// <summary>For tests only: marks (or unmarks) a product as owned in this process.</summary>
		public static void SetOwned(string productId, bool isOwned = true)
		{
			if (isOwned) owned.Add(productId); else owned.Remove(productId);
		}

		class Extensions : IExtensionProvider { }

		class StoreController : IStoreController
		{
			readonly IStoreListener listener;
			public ProductCollection products { get; }
			public StoreController(IStoreListener l, IEnumerable<Product> p) { listener = l; products = new ProductCollection(p); }
			public void InitiatePurchase(Product product) => listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
			public void InitiatePurchase(string productId) => InitiatePurchase(products.WithID(productId));
		}
	}
}
