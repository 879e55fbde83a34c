using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases: one non-consumable product that removes the ads. The first instance lives
/// across scenes.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public static Purchaser purchaser;

    const string productNoAds = "no_ads";

    IStoreController storeController;

    void Awake()
    {
        if (purchaser != null)
        {
            DestroyImmediate(gameObject);
            return;
        }
        purchaser = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(productNoAds, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyNoAds()
    {
        if (storeController != null)
            storeController.InitiatePurchase(productNoAds);
        else
            Debug.Log("Purchase: store is not initialized");
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Purchase: initialization failed, " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (e.purchasedProduct.definition.id == productNoAds)
        {
            AdsSDK.ads.HideAds();
            if (MainController.controller != null)
            {
                MainController.controller.noAdsObject.SetActive(false);
                MainController.controller.Invoke("AdsAction", 0);
            }
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase: " + product.definition.id + " failed, " + reason);
    }
}
