// Stand-in for Unity IAP's core API: UnityPurchasing, ConfigurationBuilder, products, store controller and store extensions (billing stub: it answers unpaid; not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Imitates Unity IAP's core purchasing API with a store inside the program. Initialization and
    /// each purchase answer at once, within the call that starts them, where Unity IAP answers
    /// later from the store. OnInitializeFailed is never called.
    /// </summary>
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum AppStore { NotSpecified, GooglePlay, AmazonAppStore, CloudMoolah, SamsungApps, XiaomiMiPay, MacAppStore, AppleAppStore, WinRT, TizenStore, FacebookStore, fake }
    public enum RestoreTransactionIDState { RestoreSucceed, RestoreFailed, NotKnown }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId ?? id; this.type = type; }
        public ProductDefinition(string id, ProductType type) : this(id, id, type) { }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
        public bool enabled => true;
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; } = "";
        public string localizedTitle { get; internal set; } = "";
        public string localizedDescription { get; internal set; } = "";
        public string isoCurrencyCode { get; internal set; } = "USD";
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata, bool available)
        { this.definition = definition; this.metadata = metadata; availableToPurchase = available; }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase { get; internal set; }
        public bool hasReceipt { get; internal set; }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        readonly List<Product> list;
        internal ProductCollection(List<Product> products) { list = products; }
        public Product[] all => list.ToArray();
        public HashSet<Product> set => new HashSet<Product>(list);
        public Product WithID(string id) => list.Find(p => p.definition.id == id);
        public Product WithStoreSpecificID(string id) => list.Find(p => p.definition.storeSpecificId == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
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
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void InitiatePurchase(Product product, string payload);
        void InitiatePurchase(string productId, string payload);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface ISamsungAppsExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IMicrosoftExtensions : IStoreExtension { void RestoreTransactions(); }
    public interface IMoolahExtension : IStoreExtension { void RestoreTransactionID(Action<RestoreTransactionIDState> result); }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static StandardPurchasingModule instance;
        StandardPurchasingModule(AppStore store) { appStore = store; }
        public AppStore appStore { get; }
        public static StandardPurchasingModule Instance() =>
            instance ?? (instance = new StandardPurchasingModule(
                Application.platform == RuntimePlatform.Android ? AppStore.GooglePlay :
                Application.platform == RuntimePlatform.IPhonePlayer ? AppStore.AppleAppStore : AppStore.NotSpecified));
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) byStore[s] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => byStore.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
        ConfigurationBuilder() { }
        /// <summary>
        /// The purchasing modules are ignored, unlike in Unity IAP, where the module sets which
        /// store the configuration is for.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        public HashSet<ProductDefinition> products => new HashSet<ProductDefinition>(definitions);

        public ConfigurationBuilder AddProduct(string id, ProductType type) => AddProduct(id, type, null);
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string specific = id;
            // Takes the id of whichever store the IDs enumerate first; Unity IAP uses the id given
            // for the store in use.
            if (storeIDs != null) foreach (var kv in storeIDs) { specific = kv.Value; break; }
            definitions.RemoveAll(d => d.id == id);
            definitions.Add(new ProductDefinition(id, specific, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Sets up the stand-in store at once: the listener gets a controller with the builder's products, priced from
        // the default catalog where it lists them.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var catalog = ProductCatalog.Cached;
            var products = new List<Product>();
            foreach (var d in builder.definitions)
            {
                var md = new ProductMetadata();
                ProductCatalogItem item = null;
                foreach (var i in catalog.allProducts) if (i.id == d.id) { item = i; break; }
                // Metadata comes from the catalog, not a store: products missing from it get a
                // fixed 0.99, the price string has no currency symbol, and the currency code stays
                // USD.
                decimal price = item != null ? item.googlePrice.value : 0.99m;
                md.localizedPrice = price;
                md.localizedPriceString = price.ToString(CultureInfo.InvariantCulture);
                md.localizedTitle = item?.defaultDescription.Title ?? d.id;
                md.localizedDescription = item?.defaultDescription.Description ?? "";
                products.Add(new Product(d, md, true));
            }
            listener.OnInitialized(new StandInStore(listener, products), new StandInExtensions());
        }
    }

    // The controller: every purchase is declined unless a test switched FakeStore.Paid on.
    class StandInStore : IStoreController
    {
        readonly IStoreListener listener;
        public ProductCollection products { get; }
        internal StandInStore(IStoreListener listener, List<Product> list) { this.listener = listener; products = new ProductCollection(list); }

        public void InitiatePurchase(string productId) => InitiatePurchase(productId, "");
        public void InitiatePurchase(Product product) => InitiatePurchase(product, "");
        public void InitiatePurchase(string productId, string payload)
        {
            var p = products.WithID(productId);
            if (p == null)
            {
                Debug.LogWarning("Store: unknown product " + productId);
                listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable), new ProductMetadata(), false), PurchaseFailureReason.ProductUnavailable);
                return;
            }
            InitiatePurchase(p, payload);
        }

        public void InitiatePurchase(Product product, string payload)
        {
            if (product == null) { Debug.LogWarning("Store: no product to purchase"); return; }
            if (!product.availableToPurchase) { listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable); return; }
            if (!FakeStore.Paid)
            {
                Debug.Log("Store: purchase of " + product.definition.id + " declined (stand-in store, unpaid)");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.transactionID = Guid.NewGuid().ToString("N");
            product.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
            product.hasReceipt = product.definition.type != ProductType.Consumable;
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        /// <summary>
        /// Empty here, so Pending results from ProcessPurchase are never followed up; in Unity IAP
        /// this call finishes the pending transaction with the store.
        /// </summary>
        public void ConfirmPendingPurchase(Product product) { }
    }

    // The store extensions: restores finish after a short while (unscaled time) and give back nothing.
    class StandInExtensions : IExtensionProvider, IAppleExtensions, ISamsungAppsExtensions, IMicrosoftExtensions, IMoolahExtension
    {
        internal const float ReplySeconds = 0.5f;
        public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default(T);
        /// <summary>
        /// Restores always report failure; Unity IAP reports true when the restore succeeded.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) => DG.Tweening.DOTween.After(ReplySeconds, () => callback?.Invoke(false));
        public void RestoreTransactions() { }
        public void RestoreTransactionID(Action<RestoreTransactionIDState> result) =>
            DG.Tweening.DOTween.After(ReplySeconds, () => result?.Invoke(RestoreTransactionIDState.RestoreFailed));
    }
}
