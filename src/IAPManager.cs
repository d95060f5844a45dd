/*
 * Sells two products through Unity IAP: a consumable that adds one retry and a non-consumable that
 * removes ads. Init builds the product catalogue and starts asynchronous store initialization. The
 * store then calls OnInitialized, whose controller and extension provider are kept in static
 * fields that IsInitialized checks. BuyAsset maps an item type to a product id and starts the
 * purchase. The store reports the outcome through ProcessPurchase, which applies the reward, saves
 * it in PlayerPrefs and updates the UI, or through OnPurchaseFailed, which only logs.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;

public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so a store set up by one instance is seen by every instance and Init does not
    /// initialize it twice.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    public static string PRODUCT_TRY = "trycount";
    public static string PRODUCT_NOADS = "removeads";

    private Dictionary<string, string> ProductPrice;

    private Common.ITEM_TYPE curItemPurchase;
    public void Init()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // The standard module selects the store for the running platform.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(PRODUCT_TRY, ProductType.Consumable);
        builder.AddProduct(PRODUCT_NOADS, ProductType.NonConsumable);
        // Initialization is asynchronous; purchases fail with a log message until OnInitialized
        // has run.
        UnityPurchasing.Initialize(this, builder);

        ProductPrice = new Dictionary<string, string>();

    }

    public bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyAsset(Common.ITEM_TYPE type)
    {
        // Item types other than these two start no purchase.
        switch (type)
        {
            case Common.ITEM_TYPE.TRY:

                 BuyProductID(PRODUCT_TRY);
                break;
            case Common.ITEM_TYPE.NO_ADS:

                
                BuyProductID(PRODUCT_NOADS);
                break;
        }
    }

    void BuyProductID(string productId)
    {

        GetPrice(productId);

        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);
            // WithID returns null for an id missing from the catalogue, and the store may also
            // mark a product as unavailable.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                // The result arrives later through ProcessPurchase or OnPurchaseFailed.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring is started only on iOS and macOS players; other platforms just log.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback only reports whether restoring ran; the restored purchases themselves
            // arrive through ProcessPurchase.
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Product ids are compared exactly, using ordinal comparison.
        if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_TRY, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Each retry purchase raises the limit by one (for example, 3 becomes 4) and saves it
            // so it survives restarts.
            Manager.Map.MaxRetryCount = Manager.Map.MaxRetryCount + 1;
            PlayerPrefs.SetInt(Common.PREF_MAX_TRY_COUNT_KEY, Manager.Map.MaxRetryCount);
            Manager.UI.gamePausePopup.SetEnableBuyTry();
            Manager.UI.gamePlayScreen.SetMaxTryCount(Manager.Map.MaxRetryCount);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, PRODUCT_NOADS, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Both the runtime flag and the saved pref are set; GameManager.Start reads the pref
            // on the next launch.
            Manager.Game.IsRemoveAds = true;
            PlayerPrefs.SetInt(Common.PREF_IS_REMOVE_ADS, 1);
            Manager.UI.gamePausePopup.SetEnableBuyRemoveAds();
            Manager.ADS.RemoveAds();
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete is returned for every product, unrecognized ones included, which tells the
        // store the purchase needs no further handling.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {

        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// Reads the store's localized price. Any exception, such as one from an unknown id, is
    /// swallowed and null is returned, as it is before initialization.
    /// </summary>
    private string GetPrice(string productId)
    {
        string price = null;
        if (m_StoreController != null)
        {
            try
            {
                price = m_StoreController.products.WithID(productId).metadata.localizedPrice.ToString();
                Debug.Log("Price: " + price);
            }
            catch
            {

            }
        }
        return price;
    }

    public string GetItemPrice(Common.ITEM_TYPE type)
    {
        switch (type)
        {
            case Common.ITEM_TYPE.TRY:

                return ProductPrice[PRODUCT_TRY];
            case Common.ITEM_TYPE.NO_ADS:
                return ProductPrice[PRODUCT_NOADS];
        }
        // Item types other than the two products yield "0".
        return "0";
    }

}
