// Stand-in for Unity IAP (UnityEngine.Purchasing), which can't be had here: a store that holds the products the
// builder added (all available, none with a receipt) and answers every purchase unpaid, through OnPurchaseFailed.
// It never calls ProcessPurchase: only a test's own call may credit a purchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
    public enum ProductType { Consumable, NonConsumable }

    public enum PurchaseProcessingResult { Complete }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public enum PurchaseFailureReason { PaymentDeclined }

    public interface IStoreListener {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition {
        public string id, storeSpecificId;
        public ProductType type;
    }

    public class Product {
        public ProductDefinition definition;
        public bool availableToPurchase = true, hasReceipt;
        public Product(string id, ProductType type) { definition = new ProductDefinition { id = id, storeSpecificId = id, type = type }; }
    }

    public class ProductCollection {
        List<Product> all;
        public ProductCollection(List<Product> all) { this.all = all; }
        public Product WithID(string id) { return all.Find(product => product.definition.id == id); }
    }

    public class PurchaseEventArgs {
        public Product purchasedProduct;
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder {
        internal List<Product> products = new List<Product>();
        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type) {
            products.Add(new Product(id, type));
            return this;
        }
    }

    public static class UnityPurchasing {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
            Store store = new Store(listener, new ProductCollection(builder.products));
            // Calls OnInitialized at once, inside Initialize, whereas Unity IAP reports
            // initialization later and asynchronously; the store also serves as the extension
            // provider.
            listener.OnInitialized(store, store);
        }
    }

    class Store : IStoreController, IExtensionProvider {
        IStoreListener listener;
        public ProductCollection products { get; private set; }
        public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }
        public void InitiatePurchase(Product product) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); }
        /// <summary>
        /// Gives null for every extension, IAppleExtensions included, whereas Unity IAP returns an
        /// extension object.
        /// </summary>
        public T GetExtension<T>() where T : IStoreExtension { return default(T); }
    }
}
