// Stand-in for the Unity IAP billing service (UnityEngine.Purchasing). Billing is a service that
// is not rebuilt: the store initializes with the products the builder lists, and every purchase
// answers unpaid (OnPurchaseFailed). Only a test's own call to GrantNextPurchase makes the next
// purchase go through.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { }
    public enum PurchaseFailureReason { UserCancelled }

    public interface IPurchasingModule { }
    public interface IAppleExtensions { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>(); }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly List<KeyValuePair<string, string>> ids = new List<KeyValuePair<string, string>>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) ids.Add(new KeyValuePair<string, string>(s, id)); }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => ids.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ProductDefinition
    {
        internal string productId;
        public string id => productId;
    }

    public class Product
    {
        internal ProductDefinition def;
        public ProductDefinition definition => def;
        /// <summary>
        /// Always true here; in Unity IAP it reflects what the store reported for the product.
        /// </summary>
        public bool availableToPurchase => true;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal Product product;
        public Product purchasedProduct => product;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> products = new List<string>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        /// <summary>
        /// Only the ID is kept; the product type and store IDs are dropped, while Unity IAP's
        /// builder keeps them in each product definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs) { products.Add(id); return this; }
    }

    public static class UnityPurchasing
    {
        internal static bool grantNext;

        /// <summary>For a test's own call only: the next purchase is paid.</summary>
        internal static void GrantNextPurchase() => grantNext = true;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener);
            foreach (var id in builder.products) store.products.all.Add(new Product { def = new ProductDefinition { productId = id } });
            // OnInitialized runs at once, inside Initialize, and OnInitializeFailed is never
            // called; in Unity IAP initialization finishes later, asynchronously, and can fail.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            public Store(IStoreListener listener) { this.listener = listener; }
            public ProductCollection products { get; } = new ProductCollection();
            public T GetExtension<T>() => default;

            public void InitiatePurchase(Product product)
            {
                if (grantNext)
                {
                    grantNext = false;
                    listener.ProcessPurchase(new PurchaseEventArgs { product = product });
                }
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
            }
        }
    }
}
