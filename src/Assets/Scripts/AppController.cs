/*
 * Coordinates startup and the store. Awake registers the instance and picks the tk2d asset
 * platform. Start shows the free-version buttons, starts the store, and then either restores a
 * saved game or opens the main menu. Later store callbacks switch between the free and paid
 * setups.
 */
using UnityEngine;

public class AppController : MonoBehaviour
{
	private static AppController s_Instance;
    public GameObject m_RestorePurchasesButton;
    public GameObject m_RemoveAdsButton;

    public static void StoreInitFailed()
    {
        s_Instance._StoreInitFailed();
    }

    public static void StoreInitSuccess()
    {
        s_Instance._StoreInitSuccess();
    }

    public static void PurchaseSuccess()
    {
        s_Instance._PurchaseSuccess();
    }

    public static void PurchaseFailed()
    {
        s_Instance._PurchaseFailed();
    }

	void Awake()
	{
		s_Instance = this;

        // A screen 1536 pixels wide uses the 2x assets; a screen 768 or fewer pixels wide uses 1x.
        if (Screen.width > 768)
        {
            tk2dSystem.CurrentPlatform = "2x";
        }
        else
        {
            tk2dSystem.CurrentPlatform = "1x";
        }
	}

	void Start ()
	{
        // The free setup comes first, so the remove-ads button shows until the store reports an
        // owned purchase.
        SetupFreeVersion ();

        StoreController.Init ();

        if (SaveGameController.IsStorePresent ())
        {
            SaveGameController.RestoreData ();
			GameController.RestoreGame ();
        }
        else
        {
			GUIController.MainMenu ();
        }
	}

	void _StoreInitSuccess()
    {
        // Ads are initialised only when the product is not owned or the store failed, so buyers
        // never start the banner SDK.
        if (StoreController.IsPurchased("swash_remove_ads"))
        {
			AdBannerController.Disable();
            SetupPaidVersion ();
        }
        else
        {
			AdBannerController.Init();
            SetupFreeVersion ();
        }
    }

    void _StoreInitFailed()
    {
        AdBannerController.Init();
        SetupFreeVersion ();
    }

    void _PurchaseSuccess()
    {
		if (StoreController.IsPurchased("swash_remove_ads"))
		{
			AdBannerController.Disable();
			SetupPaidVersion();
		}
    }

    void _PurchaseFailed()
    {

    }

    void SetupFreeVersion()
    {
        m_RemoveAdsButton.SetActive(true);
        m_RestorePurchasesButton.SetActive(false);
    }

    void SetupPaidVersion()
    {
        m_RemoveAdsButton.SetActive(false);
        // The restore button stays hidden in both setups.
        m_RestorePurchasesButton.SetActive(false);
    }
}
