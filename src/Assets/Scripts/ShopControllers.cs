/*
 * Runs the in-app store through Unity IAP. It registers eight consumable star packs and one
 * non-consumable "noads" product, and starts purchases by product id. Each processed purchase adds
 * stars to "SimpleCount" or "RealCount", or sets "Ads" to 0. The store controller and extension
 * provider are static, so once OnInitialized has run, later instances share them and skip setup.
 * Until then, buy and restore requests only log a failure. UpdateTexts copies both counts into the
 * labels every frame and after each purchase.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using System;

public class ShopControllers : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Assigned only in OnInitialized. IsInitialized requires both this and the extension provider.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    /// <summary>
    /// These ids are used both to register products and to match them in ProcessPurchase, so they
    /// must agree with the products set up in the store.
    /// </summary>
    public static string kProductID5SimpleStars = "5simplestars";
    public static string kProductID10SimpleStars = "10simplestars";
    public static string kProductID20SimpleStars = "20simplestars";
    public static string kProductID40SimpleStars = "40simplestars";
    public static string kProductIDNoAds = "noads";

    public static string kProductID5RealStars = "5realstars";
    public static string kProductID10RealStars = "10realstars";
    public static string kProductID15RealStars = "15realstars";
    public static string kProductID20RealStars = "20realstars";

    public Text RealText;
    public Text SimpleText;

    static Action<bool> bc;

    void Start() {
        // The labels can be unassigned in a scene, so each one is checked before use.
        if(RealText != null)
            RealText.text = (PlayerPrefs.GetInt("RealCount", 0)).ToString();
        if(SimpleText != null)
            SimpleText.text = (PlayerPrefs.GetInt("SimpleCount", 0)).ToString();
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    void Update() {
        UpdateTexts();
    }

    public void Home(GameObject fader) {
        StartCoroutine(waitHome(fader));
    }

    private IEnumerator waitHome(GameObject fader) {
        fader.GetComponent<Animation>().Play("FadeOut");
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("Menu");
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // StandardPurchasingModule chooses the store for the current platform.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(kProductID5SimpleStars, ProductType.Consumable);
        builder.AddProduct(kProductID10SimpleStars, ProductType.Consumable);
        builder.AddProduct(kProductID20SimpleStars, ProductType.Consumable);
        builder.AddProduct(kProductID40SimpleStars, ProductType.Consumable);

        builder.AddProduct(kProductID5RealStars, ProductType.Consumable);
        builder.AddProduct(kProductID10RealStars, ProductType.Consumable);
        builder.AddProduct(kProductID15RealStars, ProductType.Consumable);
        builder.AddProduct(kProductID20RealStars, ProductType.Consumable);

        builder.AddProduct(kProductIDNoAds, ProductType.NonConsumable);

        // Initialization is asynchronous, and its result arrives through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    /// <summary>
    /// Called from shop buttons with a product id. BuyProductID logs and ignores ids the store does
    /// not know.
    /// </summary>
    public void BuyConsumable(string id)
    {
        BuyProductID(id);
    }

    public void BuyNonConsumable()
    {
        BuyProductID(kProductIDNoAds);
    }


    /// <summary>
    /// The outcome arrives later, through ProcessPurchase on success or OnPurchaseFailed otherwise.
    /// </summary>
    private void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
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


    /// <summary>
    /// Restoring works only on iOS and macOS players. Restored transactions are delivered through
    /// ProcessPurchase, and other platforms just log.
    /// </summary>
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((bool result) => {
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

        // If "noads" already has a receipt, "Ads" is set to 0 again on every initialization.
        if (m_StoreController.products.WithID(kProductIDNoAds).hasReceipt) {
            PlayerPrefs.SetInt("Ads", 0);
        }
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Example: "10realstars" with RealCount 3 stores 13. The grant is written synchronously, so
    /// Complete is returned at once, even for an unrecognized id.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals 
            (args.purchasedProduct.definition.id, kProductID5SimpleStars, StringComparison.Ordinal))
        {
            // GetInt without a default returns 0 for a missing key, so the first purchase starts
            // from 0.
            PlayerPrefs.SetInt("SimpleCount", PlayerPrefs.GetInt("SimpleCount") + 5);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals
            (args.purchasedProduct.definition.id, kProductID10SimpleStars, StringComparison.Ordinal))
        {
            PlayerPrefs.SetInt("SimpleCount", PlayerPrefs.GetInt("SimpleCount") + 10);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals
            (args.purchasedProduct.definition.id, kProductID20SimpleStars, StringComparison.Ordinal))
        {
            PlayerPrefs.SetInt("SimpleCount", PlayerPrefs.GetInt("SimpleCount") + 20);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals
            (args.purchasedProduct.definition.id, kProductID40SimpleStars, StringComparison.Ordinal))
        {
            PlayerPrefs.SetInt("SimpleCount", PlayerPrefs.GetInt("SimpleCount") + 40);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals
            (args.purchasedProduct.definition.id, kProductID5RealStars, StringComparison.Ordinal))
        {
            PlayerPrefs.SetInt("RealCount", PlayerPrefs.GetInt("RealCount") + 5);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals
            (args.purchasedProduct.definition.id, kProductID10RealStars, StringComparison.Ordinal))
        {
            PlayerPrefs.SetInt("RealCount", PlayerPrefs.GetInt("RealCount") + 10);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals
            (args.purchasedProduct.definition.id, kProductID15RealStars, StringComparison.Ordinal))
        {
            PlayerPrefs.SetInt("RealCount", PlayerPrefs.GetInt("RealCount") + 15);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals
            (args.purchasedProduct.definition.id, kProductID20RealStars, StringComparison.Ordinal))
        {
            PlayerPrefs.SetInt("RealCount", PlayerPrefs.GetInt("RealCount") + 20);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else if (String.Equals
            (args.purchasedProduct.definition.id, kProductIDNoAds, StringComparison.Ordinal))
        {
            PlayerPrefs.SetInt("Ads", 0);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Refreshes the labels now instead of waiting for the next Update.
        UpdateTexts();
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// If RealText is unassigned, the NullReferenceException is swallowed by the empty catch, and
    /// SimpleText is not updated either.
    /// </summary>
    private void UpdateTexts() {
        try {
            RealText.text = (PlayerPrefs.GetInt("RealCount", 0)).ToString();
            SimpleText.text = (PlayerPrefs.GetInt("SimpleCount", 0)).ToString();
        } catch(Exception) {
        }
    }

    /// <summary>
    /// Logs the store-specific id rather than the product id registered in InitializePurchasing.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
}
