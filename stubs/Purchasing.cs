// Stand-in for Unity IAP (UnityEngine.Purchasing). The store is not rebuilt: it holds the products
// added to the builder, and a purchase answers unpaid (OnPurchaseFailed). Only a test's own call to
// SetPaidByTest(true) makes purchases go through to ProcessPurchase; the example never calls it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
    }

    public class ProductMetadata
    {
        /// <summary>
        /// The store that would give a price is not here.
        /// </summary>
        public decimal localizedPrice;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata = new ProductMetadata();
        public bool availableToPurchase = true;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.FirstOrDefault(product => product.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // Uses the id as the store id and leaves no price (localizedPrice stays 0), whereas
            // the real store fills this metadata from the platform.
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static bool paid;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener, products = builder.products };
            // Answers OnInitialized at once, inside this call, whereas Unity IAP reports it later,
            // once the store replies.
            listener.OnInitialized(store, store);
        }

        /// <summary>
        /// For tests only: true makes every purchase go through as paid.
        /// </summary>
        public static void SetPaidByTest(bool paid)
        {
            UnityPurchasing.paid = paid;
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal IStoreListener listener;

            public ProductCollection products { get; internal set; }

            public void InitiatePurchase(Product product)
            {
                if (paid)
                {
                    // The returned result is not read, so nothing is kept pending.
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                }
                else
                {
                    // Unpaid by default, so every purchase is declined, whereas the real store
                    // asks the player.
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return (T)(IStoreExtension)this;
            }

            /// <summary>
            /// There is no platform store to restore from: the restore fails.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback)
            {
                callback(false);
            }
        }
    }
}
