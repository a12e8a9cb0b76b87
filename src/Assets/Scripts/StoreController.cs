/*
 * Wraps the AppStoreBilling plug-in behind static calls. Each static method hands on to the latest
 * instance's private method, which calls the plug-in. The plug-in's events are heard only while
 * the behaviour is enabled and are passed on to AppController; a failed purchase is also logged
 * with its error.
 */
using UnityEngine;

public class StoreController : MonoBehaviour
{
    /// <summary>
    /// Set by the latest Awake; the static methods dereference it, so calling them before any
    /// StoreController has woken throws NullReferenceException.
    /// </summary>
    private static StoreController s_Instance;

    void Awake()
    {
        s_Instance = this;
    }

    public static void Init()
    {
        s_Instance._Init();
    }

    public static bool IsPurchased(string productId)
    {
        return s_Instance._IsPurchased(productId);
    }

    public static void Purchase(string productId)
    {
        s_Instance._Purchase(productId);
    }

    public static void RestorePurchases()
    {
        s_Instance._RestorePurchases();
    }

    void _Init()
    {
        AppStoreBilling.init();
    }

    bool _IsPurchased(string productId)
    {
        return AppStoreBilling.isOwned(productId);
    }

    void _Purchase(string productId)
    {
        AppStoreBilling.purchaseProduct(productId);
    }

    void _RestorePurchases()
    {
        AppStoreBilling.restorePurchases();
    }

    void OnEnable()
    {
        AppStoreBilling.billingSupportedEvent += BillingSupportedEvent;
        AppStoreBilling.purchaseSucceededEvent += PurchaseSucceededEvent;
        AppStoreBilling.purchaseFailedEvent += PurchaseFailedEvent;
    }

    void OnDisable()
    {
        AppStoreBilling.billingSupportedEvent -= BillingSupportedEvent;
        AppStoreBilling.purchaseSucceededEvent -= PurchaseSucceededEvent;
        AppStoreBilling.purchaseFailedEvent -= PurchaseFailedEvent;
    }

    void BillingSupportedEvent()
    {
        AppController.StoreInitSuccess();
    }

    /// <summary>
    /// The product id is not passed on.
    /// </summary>
    void PurchaseSucceededEvent(string productId)
    {
        AppController.PurchaseSuccess();
    }

    void PurchaseFailedEvent(string error)
    {
        Debug.Log("PurchaseFailedEvent " + error);
        AppController.PurchaseFailed();
    }
}
