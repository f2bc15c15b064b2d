// Stand-in for Unity IAP's product catalog and codeless parts: ProductCatalog, CodelessIAPStoreListener, IAPButton, IAPListener (billing stub; not Unity's code).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    // Stand-in only (no Unity counterpart): the store's answer. Only test code may set Paid; the game and the
    // player never do. Unpaid (the default): every purchase ends in OnPurchaseFailed(PaymentDeclined). Paid: the
    // purchase goes through (ProcessPurchase; the codeless path: the IAPButton's or IAPListener's onPurchaseComplete).
    public static class FakeStore
    {
        public static bool Paid { get; set; }
    }

    public class StoreID
    {
        public StoreID(string store, string id) { this.store = store; this.id = id; }
        public string store;
        public string id;
    }

    public class LocalizedProductDescription
    {
        public string Title = "";
        public string Description = "";
    }

    public class Price
    {
        public decimal value;
    }

    public class ProductCatalogItem
    {
        public string id = "";
        public ProductType type;
        public LocalizedProductDescription defaultDescription = new LocalizedProductDescription();
        public Price googlePrice = new Price();
        internal readonly List<StoreID> storeIDs = new List<StoreID>();
        public ICollection<StoreID> allStoreIDs => storeIDs;
    }

    public class ProductCatalog
    {
        readonly List<ProductCatalogItem> items = new List<ProductCatalogItem>();
        public ICollection<ProductCatalogItem> allProducts => items;
        public ICollection<ProductCatalogItem> allValidProducts => items.FindAll(i => !string.IsNullOrEmpty(i.id));

        static ProductCatalog cached;
        internal static ProductCatalog Cached => cached ?? (cached = LoadDefaultCatalog());

        // Reads IAPProductCatalog.json next to the program: {"products":[{"id","type","price","title"[,"description"]
        // [,"storeIDs":[{"store","id"}]]}]}. A missing file gives an empty catalog.
        public static ProductCatalog LoadDefaultCatalog()
        {
            var c = new ProductCatalog();
            string path = Path.Combine(AppContext.BaseDirectory, "IAPProductCatalog.json");
            if (!File.Exists(path)) { Debug.LogWarning("No product catalog at " + path); return cached = c; }
            using (var doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                if (doc.RootElement.TryGetProperty("products", out var list))
                    foreach (var e in list.EnumerateArray())
                    {
                        var item = new ProductCatalogItem { id = Str(e, "id") };
                        Enum.TryParse(Str(e, "type"), true, out item.type);
                        decimal.TryParse(Str(e, "price"), NumberStyles.Number, CultureInfo.InvariantCulture, out item.googlePrice.value);
                        item.defaultDescription.Title = Str(e, "title");
                        item.defaultDescription.Description = Str(e, "description");
                        if (e.TryGetProperty("storeIDs", out var ids) && ids.ValueKind == JsonValueKind.Array)
                            foreach (var s in ids.EnumerateArray()) item.storeIDs.Add(new StoreID(Str(s, "store"), Str(s, "id")));
                        c.items.Add(item);
                    }
            }
            return cached = c;
        }

        static string Str(JsonElement e, string name) =>
            e.TryGetProperty(name, out var v) ? (v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText()) : "";
    }

    // Set up on first use from the default catalog, through the same (unpaid) store. Purchase results go to the
    // IAPButton that asked (or another active one for that product), else to every active IAPListener.
    public class CodelessIAPStoreListener : IStoreListener
    {
        static CodelessIAPStoreListener instance;
        IAPButton asking;

        public static CodelessIAPStoreListener Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CodelessIAPStoreListener();
                    var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
                    // Only the catalog id and type are passed on, so each product's store-specific
                    // id equals its id; Unity IAP's codeless listener also passes the catalog's
                    // per-store ids.
                    foreach (var item in instance.catalog.allValidProducts) builder.AddProduct(item.id, item.type);
                    UnityPurchasing.Initialize(instance, builder);
                }
                return instance;
            }
        }

        public ProductCatalog catalog { get; } = ProductCatalog.LoadDefaultCatalog();
        public IStoreController StoreController { get; private set; }
        public IExtensionProvider ExtensionProvider { get; private set; }

        public bool HasProductInCatalog(string productID)
        {
            foreach (var i in catalog.allProducts) if (i.id == productID) return true;
            return false;
        }

        public Product GetProduct(string productID) => StoreController?.products.WithID(productID);

        public void InitiatePurchase(string productID) => InitiatePurchase(productID, null);

        internal void InitiatePurchase(string productID, IAPButton button)
        {
            asking = button;
            if (StoreController == null) { Debug.LogError("Purchasing is not initialized"); return; }
            StoreController.InitiatePurchase(productID);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            StoreController = controller;
            ExtensionProvider = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error) => Debug.LogError("Purchasing failed to initialize: " + error);

        IAPButton ButtonFor(Product p)
        {
            if (asking != null && asking.productId == p.definition.id) return asking;
            foreach (var b in Engine.All<IAPButton>())
                if (b.buttonType == IAPButton.ButtonType.Purchase && b.productId == p.definition.id) return b;
            return null;
        }

        static List<IAPListener> Listeners()
        {
            var l = new List<IAPListener>(Engine.All<IAPListener>());
            if (l.Count == 0) Debug.LogError("No active IAPButton or IAPListener took the purchase result");
            return l;
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            var b = ButtonFor(e.purchasedProduct);
            asking = null;
            if (b != null) return b.ProcessPurchase(e);
            var result = PurchaseProcessingResult.Complete;
            foreach (var l in Listeners()) result = l.ProcessPurchase(e);
            return result;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            var b = ButtonFor(product);
            asking = null;
            if (b != null) { b.OnPurchaseFailed(product, reason); return; }
            foreach (var l in Listeners()) l.OnPurchaseFailed(product, reason);
        }
    }

    // Pressing the Button on the same object buys productId (or restores, for a Restore button).
    public class IAPButton : MonoBehaviour
    {
        public enum ButtonType { Purchase, Restore }
        [Serializable] public class OnPurchaseCompletedEvent : UnityEvent<Product> { }
        [Serializable] public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

        /// <summary>
        /// Unlike Unity IAP's IAPButton, this one has no title, description or price text fields,
        /// so nothing on the button shows the product's metadata.
        /// </summary>
        public string productId = "";
        public ButtonType buttonType = ButtonType.Purchase;
        public bool consumePurchase = true;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();
        [NonSerialized] bool hooked;

        void OnEnable() => Hook();
        void Start() => Hook();

        void Hook()
        {
            if (hooked) return;
            var b = GetComponent<Button>();
            if (b == null) return;
            b.onClick.AddListener(PurchaseProduct);
            hooked = true;
        }

        public void PurchaseProduct()
        {
            if (!isActiveAndEnabled) return;
            if (buttonType == ButtonType.Purchase) { CodelessIAPStoreListener.Instance.InitiatePurchase(productId, this); return; }
            var apple = CodelessIAPStoreListener.Instance.ExtensionProvider?.GetExtension<IAppleExtensions>();
            apple?.RestoreTransactions(ok => Debug.Log("Restore finished: " + ok));
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            onPurchaseComplete.Invoke(e.purchasedProduct);
            return consumePurchase ? PurchaseProcessingResult.Complete : PurchaseProcessingResult.Pending;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) => onPurchaseFailed.Invoke(product, reason);
    }

    // Receives the purchase results that no IAPButton took.
    public class IAPListener : MonoBehaviour
    {
        public bool consumePurchase = true;
        public bool dontDestroyOnLoad;
        public IAPButton.OnPurchaseCompletedEvent onPurchaseComplete = new IAPButton.OnPurchaseCompletedEvent();
        public IAPButton.OnPurchaseFailedEvent onPurchaseFailed = new IAPButton.OnPurchaseFailedEvent();

        void OnEnable() { if (dontDestroyOnLoad) DontDestroyOnLoad(gameObject); }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            onPurchaseComplete.Invoke(e.purchasedProduct);
            return consumePurchase ? PurchaseProcessingResult.Complete : PurchaseProcessingResult.Pending;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) => onPurchaseFailed.Invoke(product, reason);
    }
}
