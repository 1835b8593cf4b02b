// Stand-in for Unity IAP (UnityEngine.Purchasing): not the billing service; it answers unpaid
// (OnPurchaseFailed, PaymentDeclined) unless a test approves the next purchase, and its prices are
// the ones the host gave StoreStandIn.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public static class GooglePlay { public const string Name = "GooglePlay"; }

	// Store name -> that store's id for the product.
	public class IDs : IEnumerable
	{
		internal readonly Dictionary<string, string> ids = new Dictionary<string, string>();
		public void Add(string id, params string[] stores) { foreach (string s in stores) ids[s] = id; }
		public IEnumerator GetEnumerator() { return ids.GetEnumerator(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly ProductCollection products = new ProductCollection();
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string storeId;
			// This stub reads only the GooglePlay entry, on every platform, and falls back to the
			// product id; Unity uses the id registered for the store in use.
			if (storeIDs == null || !storeIDs.ids.TryGetValue(GooglePlay.Name, out storeId)) storeId = id;
			products.list.Add(new Product(new ProductDefinition(id, storeId, type)));
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }
		internal ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
	}

	public class ProductMetadata
	{
		readonly string id;
		internal ProductMetadata(string id) { this.id = id; }
		public string localizedPriceString { get { return StoreStandIn.PriceOf(id); } }
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		/// <summary>
		/// Always true in this stub; in Unity it is false for a product the store did not return as
		/// purchasable.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
		internal Product(ProductDefinition definition) { this.definition = definition; metadata = new ProductMetadata(definition.id); }
	}

	public class ProductCollection
	{
		internal readonly List<Product> list = new List<Product>();
		public Product WithID(string id) { return list.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public static class UnityPurchasing
	{
		// Answers at once: the stand-in store is always reachable.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store(listener, builder.products);
			listener.OnInitialized(store, store);
		}
	}

	class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		readonly IStoreListener listener;
		public ProductCollection products { get; private set; }
		public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

		public void InitiatePurchase(Product product)
		{
			if (!StoreStandIn.approveNext)
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			StoreStandIn.approveNext = false;
			if (product.definition.type != ProductType.Consumable && !StoreStandIn.owned.Contains(product.definition.id))
				StoreStandIn.owned.Add(product.definition.id);
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}

		public T GetExtension<T>() where T : IStoreExtension { return this is T ? (T)(object)this : default(T); }

		// Hands every approved non-consumable to ProcessPurchase again.
		public void RestoreTransactions(Action<bool> callback)
		{
			foreach (string id in StoreStandIn.owned.ToArray())
			{
				Product product = products.WithID(id);
				if (product != null) listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
			callback(true);
		}
	}

	// The host's and tests' side of the store.
	public static class StoreStandIn
	{
		static readonly Dictionary<string, string> prices = new Dictionary<string, string>();
		internal static readonly List<string> owned = new List<string>();
		internal static bool approveNext;

		public static void SetPrice(string productId, string price) { prices[productId] = price; }
		public static void ApproveNextPurchase() { approveNext = true; }
		internal static string PriceOf(string productId) { string price; return prices.TryGetValue(productId, out price) ? price : ""; }
		internal static void Reset() { prices.Clear(); owned.Clear(); approveNext = false; }
	}
}
