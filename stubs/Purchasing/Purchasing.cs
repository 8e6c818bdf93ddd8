// Stand-in for Unity IAP (UnityEngine.Purchasing): a local store knowing the added products; purchases end unpaid
// (OnPurchaseFailed) unless a test sets UnityHost.Billing.Paid; restore answers false.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Each of these enums holds at most one member here, and InitializationFailureReason none,
    /// while Unity IAP's have several, such as Consumable and Subscription for ProductType.
    /// </summary>
    public enum ProductType { NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { UserCancelled }
    public enum InitializationFailureReason { }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public interface IGooglePlayConfiguration { void SetPublicKey(string key); }
    public interface IAppleExtensions { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : class; }
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductDefinition(string id) { this.id = id; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        /// <summary>
        /// Always true here; in Unity IAP it depends on the product data the store returns.
        /// </summary>
        public bool availableToPurchase => true;
        public Product(ProductDefinition definition) { this.definition = definition; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> list = new List<Product>();
        public Product WithID(string id) => list.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        public PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> storeIds = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) storeIds[s] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => storeIds.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() => instance;
    }

    public class ConfigurationBuilder
    {
        internal readonly LocalStore store = new LocalStore();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        /// <summary>
        /// The product type and store IDs are ignored here, unlike Unity IAP, which uses them to
        /// define the product for each store.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs = null)
        {
            store.products.list.Add(new Product(new ProductDefinition(id)));
            return this;
        }
        public T Configure<T>() where T : class => store as T;
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            builder.store.listener = listener;
            // The listener is called at once, inside Initialize, while Unity IAP reports
            // initialization later, asynchronously.
            listener.OnInitialized(builder.store, builder.store);
        }
    }

    // The billing side: one object is controller, extension provider and store configuration.
    class LocalStore : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayConfiguration
    {
        internal IStoreListener listener;
        public ProductCollection products { get; } = new ProductCollection();

        public void InitiatePurchase(Product product)
        {
            bool paid = UnityHost.Billing.Paid;
            Debug.Log("Store: purchase " + product.definition.id + (paid ? " paid" : " not paid (cancelled)"));
            if (paid)
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            else
                listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
        }

        public T GetExtension<T>() where T : class => this as T;
        public void RestoreTransactions(Action<bool> callback) => callback(false);
        public void SetPublicKey(string key) { }
    }
}

namespace UnityHost
{
    // The billing switch: false (unpaid) unless a test sets it.
    public static class Billing
    {
        public static bool Paid;
    }
}
