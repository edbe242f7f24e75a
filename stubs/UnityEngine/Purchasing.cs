/*
 * Stand-in for Unity IAP (billing). It answers unpaid: initialization offers the configured
 * products, every purchase is declined through OnPurchaseFailed, and Apple's restore answers
 * false. Nothing here completes a purchase.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing {

    public enum ProductType {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum InitializationFailureReason {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum PurchaseProcessingResult {
        Complete,
        Pending
    }

    public interface IPurchasingModule {
    }

    public interface IStoreExtension {
    }

    public interface IAppleExtensions : IStoreExtension {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class ProductDefinition {
        public ProductDefinition(string id) {
            this.id = id;
        }

        public string id { get; }
        public string storeSpecificId { get { return id; } }
    }

    public class Product {
        public Product(ProductDefinition definition, bool availableToPurchase) {
            this.definition = definition;
            this.availableToPurchase = availableToPurchase;
        }

        public ProductDefinition definition { get; }
        public bool availableToPurchase { get; }
    }

    public class ProductCollection {
        private readonly List<Product> all;

        internal ProductCollection(List<Product> all) {
            this.all = all;
        }

        public Product WithID(string id) {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs {
        public PurchaseEventArgs(Product purchasedProduct) {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public class StandardPurchasingModule : IPurchasingModule {
        public static StandardPurchasingModule Instance() {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// Ignores the modules passed in; Unity's builder keeps them for initialization.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// Keeps only the id and drops the product type, which Unity stores in the definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type) {
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public abstract class UnityPurchasing {
        // Product ids whose purchase the store declined, for the host to print.
        public static readonly List<string> declined = new List<string>();

        internal static void reset() {
            declined.Clear();
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
            List<Product> products = builder.products.ConvertAll(d => new Product(d, true));
            listener.OnInitialized(new UnpaidStore(listener, new ProductCollection(products)), new Extensions());
        }

        private class UnpaidStore : IStoreController {
            private readonly IStoreListener listener;

            public UnpaidStore(IStoreListener listener, ProductCollection products) {
                this.listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product) {
                declined.Add(product.definition.id);
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        private class Extensions : IExtensionProvider, IAppleExtensions {
            public T GetExtension<T>() where T : IStoreExtension {
                return this is T extension ? extension : default(T);
            }

            public void RestoreTransactions(Action<bool> callback) {
                callback(false);
            }
        }
    }
}
