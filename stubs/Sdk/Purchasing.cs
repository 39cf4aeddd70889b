// Stand-in for the store SDK (UnityEngine.Purchasing, .Security). The store always answers unpaid:
// Initialize hands the listener a controller with the configured products, a purchase ends in
// OnPurchaseFailed, the Apple restore answers false. Nothing here can make it pay.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, UserCancelled, PaymentDeclined, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }
    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IStoreConfiguration { }
    public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductType type { get; }
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public bool availableToPurchase { get; }
        public string receipt { get; }
        public Product(ProductDefinition definition, bool availableToPurchase, string receipt = null)
        {
            this.definition = definition; this.availableToPurchase = availableToPurchase; this.receipt = receipt;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; }
        public ProductCollection(IEnumerable<Product> products) { all = products.ToArray(); }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        public PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public class IDs : IEnumerable
    {
        readonly Dictionary<string, string> stores = new Dictionary<string, string>();
        public void Add(string id, params string[] storeNames) { foreach (var s in storeNames) stores[s] = id; }
        public IEnumerator GetEnumerator() => stores.GetEnumerator();
    }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        /// <summary>
        /// The store-specific ids are dropped here, unlike Unity IAP, which maps each store's id
        /// onto the product.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs ids)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
        public T Configure<T>() where T : IStoreConfiguration => (T)(object)new Store(null, this);
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Initialize calls OnInitialized at once, before it returns, unlike Unity IAP, which
        /// answers later once the store replies. Every configured product comes back available to
        /// buy and with no receipt.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder);
            listener.OnInitialized(store, store);
        }
        /// <summary>
        /// Empty here, unlike Unity IAP, which clears its transaction log.
        /// </summary>
        public static void ClearTransactionLog() { }
    }

    class Store : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayConfiguration
    {
        readonly IStoreListener listener;
        public ProductCollection products { get; }
        public Store(IStoreListener listener, ConfigurationBuilder builder)
        {
            this.listener = listener;
            products = new ProductCollection(builder.products.Select(d => new Product(d, true)));
        }
        public void InitiatePurchase(Product product)
        {
            Debug.Log("Store: " + product.definition.id + " not paid");
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
        public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
        public void RestoreTransactions(Action<bool> callback) => callback(false);
        /// <summary>
        /// The key is ignored here.
        /// </summary>
        public void SetPublicKey(string key) { }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception { }
}
