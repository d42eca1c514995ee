using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Bridges Shop in-app items to Unity IAP. The store references are static, so they outlive this
/// object. Only one purchase's callbacks are held at a time.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public delegate void BuyProductSuccess();
    public delegate void BuyProductFailure();

    private static IStoreController m_StoreController; // Reference to the purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // Reference to store-specific Purchasing subsystems.

    private ShopItem currentItem;

    #region Singleton

    public static Purchaser Instance;

    private void Awake()
    {
        // Singleton
        Instance = this;
    }

    #endregion

    public BuyProductSuccess success;
    public BuyProductFailure failure;

    private void Start()
    {
        // With in-app purchases off in the Shop asset, the store is never initialized and every
        // purchase call returns early.
        if (!Shop.Instance.useInApps)
        {
            return;
        }

        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Only INAPP items are registered as products, each under inappIDs.ID with its
        // ProductType.
        var inApps = Shop.Instance.items.FindAll((x) => { return x.paymentType == ShopItemPaymentType.INAPP; }).ToArray();

        if (inApps.Length > 0 && Shop.Instance.useInApps)
        {
            foreach (var item in inApps)
            {
                builder.AddProduct(item.inappIDs.ID, item.inappIDs.type);
                print(string.Format("[Purchaser] Item {0} has been added to builder", item.name));
            }
        }

        // Initialization is asynchronous. OnInitialized or OnInitializeFailed reports back, and
        // IsInitialized stays false until success.
        UnityPurchasing.Initialize(this, builder);

    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyProductID(ShopItem item, BuyProductSuccess success = null, BuyProductFailure failure = null)
    {
        // When in-apps are off, neither callback runs. The same holds when the store is not
        // initialized, the product is unavailable or an exception is caught.
        if (!Shop.Instance.useInApps)
        {
            return;
        }

        // Callbacks are replaced on every call. Starting a second purchase before the first
        // reports back routes the first result to the second caller's delegates.
        this.success = success;
        this.failure = failure;

        try
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
                Product product = m_StoreController.products.WithID(item.inappIDs.ID);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    // currentItem is set only once a purchase is actually initiated, and
                    // ProcessPurchase matches against it.
                    currentItem = item;

                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                else // Otherwise ...
                {
                    // ... report the product look-up failure situation  
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initialization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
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
            // ... We are not running on an Apple device. No work is necessary to restore purchases.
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
    /// After a failure the references stay null, so later purchase and restore calls only log.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Ordinal match against the last initiated item. Anything else, including restored
        // transactions, takes the failure path.
        if (currentItem != null && string.Equals(args.purchasedProduct.definition.id, currentItem.inappIDs.ID, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            if (success != null)
            {
                success();
            }
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));

            if (failure != null)
            {
                failure();
            }
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Fires failure for any failed product, not only currentItem.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

        if (failure != null)
        {
            failure();
        }
    }
}
