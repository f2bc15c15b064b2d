/*
 * Sets up Unity IAP from the default product catalog, then starts purchases and Apple restores by
 * product id. The store controller and extension provider are static, so every Purchaser shares
 * one connection. Start begins set-up only while no controller is stored, and the asynchronous
 * result arrives in OnInitialized or OnInitializeFailed. Buying and restoring need both references
 * first; until then they only log. Purchase results come back through ProcessPurchase and
 * OnPurchaseFailed, which accept or log them without telling the caller.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

namespace CompleteProject
{
    // Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
    public class Purchaser : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Static and shared by all instances; it is set only in OnInitialized, and purchases are
        /// looked up and started through it.
        /// </summary>
        private static IStoreController m_StoreController;          // The Unity Purchasing system.
        /// <summary>
        /// Also set only in OnInitialized; RestorePurchases takes the Apple extension from it.
        /// </summary>
        private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

        private static Action<bool> purchaseCallback;


        /// <summary>
        /// A Purchaser created after a successful initialization skips set-up and reuses the shared
        /// static references.
        /// </summary>
        private void Start()
        {
            // If we haven't set up the Unity Purchasing reference
            if (m_StoreController == null)
            {
                InitializePurchasing();
            }
        }


        public void InitializePurchasing()
        {
            // If we have already connected to Purchasing ...
            if (IsInitialized())
            {
                // ... we are done here.
                return;
            }


            // Create a builder, first passing in a suite of Unity provided stores.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            // Retrieve the auto-generated IAPProductCatalog file
            ProductCatalog catalog = ProductCatalog.LoadDefaultCatalog();

            // Use the catalog object to populate the builder
            foreach (ProductCatalogItem item in catalog.allValidProducts)
            {
                // Items with store-specific ids keep their catalog type and get one id per store.
                // For example, an item listing two stores yields an IDs map of two entries, so
                // each store is asked for its own id.
                if (item.allStoreIDs.Count > 0)
                {
                    var ids = new IDs();
                    foreach (StoreID storeID in item.allStoreIDs)
                    {
                        ids.Add(storeID.id, storeID.store);
                    }
                    builder.AddProduct(item.id, item.type, ids);
                }
                else
                {
                    // Items with no store ids are registered under their catalog id alone, and
                    // always as Consumable, whatever type the catalog gives them.
                    builder.AddProduct(item.id, ProductType.Consumable);
                }
            }

            // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
            // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }


        /// <summary>
        /// OnInitialized sets both references together, so having only one of them counts as not
        /// initialized.
        /// </summary>
        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        /// <summary>
        /// Public forwarder with no return value; the outcome shows only in the log or in the
        /// listener callbacks.
        /// </summary>
        public void BuyByID(string id)
        {
            BuyProductID(id);
        }



        /// <summary>
        /// WithID gives null for an id not registered in InitializePurchasing. That case, an
        /// unavailable product and an uninitialized system all just log and return without raising
        /// an error.
        /// </summary>
        void BuyProductID(string productId)
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                UnityEngine.Purchasing.Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    // ... report the product look-up failure situation  
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase " + productId);
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. 
                Debug.Log("BuyProductID FAIL. Not initialized." + productId);
            }
        }


        // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
        // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
        public void RestorePurchases()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // ... report the situation and stop restoring. Consider either waiting for initialization or retrying initialization.
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer || 
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                // ... begin restoring purchases
                Debug.Log("RestorePurchases started ...");

                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                apple.RestoreTransactions((result) => {
                    // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                    // no purchases are available to be restored.
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            // Otherwise ...
            else
            {
                // We are not running on an Apple device. No work is necessary to restore purchases.
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }


        //  
        // --- IStoreListener
        //

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.
            Debug.Log("OnInitialized: PASS");

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;
        }


        /// <summary>
        /// Nothing is stored on failure, so IsInitialized stays false and InitializePurchasing can
        /// be called again.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        /// <summary>
        /// Every purchase, including restored ones, is returned as Complete at once, so the store
        /// finishes the transaction; this method grants no content.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// Logs the store-specific id rather than the generic product id; nothing is passed back to
        /// whoever started the purchase.
        /// </summary>
        public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user to guide their troubleshooting actions.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }
    }
}
