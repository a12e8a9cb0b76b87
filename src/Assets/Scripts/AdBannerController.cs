/*
 * Gives static access to an Android AdMob banner. The static methods forward to the single
 * instance registered in Awake, so they can only be used after that scene object has awoken. Init
 * must run before a banner is shown. After Disable, show and hide requests are ignored for the
 * life of the instance.
 */
using UnityEngine;

public class AdBannerController : MonoBehaviour
{
    private static AdBannerController s_Instance;
    public string m_iOSPublisherID;
    public string m_iOSAdUnitID;
    public string m_AndroidPublisherID;
    public string m_AndroidAdUnitID;
    public AdMobBannerType m_iOSBannerType;
    public AdMobAdPosition m_iOSBannerPosition;
    public AdMobAndroidAd m_AndroidBannerType;
    public AdMobAdPlacement m_AndroidBannerPosition;
    public string[] m_iOSTestDevices;
    public string[] m_AndroidTestDevices;

    /// <summary>
    /// Set by Disable and never cleared, so removing ads lasts for the rest of this instance's
    /// life.
    /// </summary>
    bool m_AdsRemoved = false;

    void Awake()
    {
        s_Instance = this;
    }

    public static void Init()
    {
        s_Instance._Init();
    }

    public static void ShowBanner()
    {
        s_Instance._ShowBanner();
    }

    public static void HideBanner()
    {
        s_Instance._HideBanner();
    }

    public static void Disable()
    {
        s_Instance._Disable();
    }

    void _Init()
    {
        AdMobAndroid.init (m_AndroidPublisherID);
        // Registers test devices only when at least one is listed.
        if (m_AndroidTestDevices.Length > 0)
        {
            AdMobAndroid.setTestDevices(m_AndroidTestDevices);
        }
    }

    void _ShowBanner()
    {
        if (!m_AdsRemoved)
        {
            AdMobAndroid.createBanner(m_AndroidAdUnitID, m_AndroidBannerType, m_AndroidBannerPosition);
        }
    }

    void _HideBanner()
    {
        if (!m_AdsRemoved)
        {
            AdMobAndroid.destroyBanner();
        }
    }

    void _Disable()
    {
        m_AdsRemoved = true;

        // Destroys the banner even when ads were already removed.
        AdMobAndroid.destroyBanner();
    }

    void OnEnable()
    {
        // Subscribed while enabled and removed in OnDisable, so the static ad events stop calling
        // this controller once it is disabled.
        AdMobAndroidManager.receivedAdEvent += ReceivedAdEvent;
        AdMobAndroidManager.failedToReceiveAdEvent += FailedToReceiveAdEvent;
    }

    void OnDisable()
    {
        AdMobAndroidManager.receivedAdEvent -= ReceivedAdEvent;
        AdMobAndroidManager.failedToReceiveAdEvent -= FailedToReceiveAdEvent;
    }

    void ReceivedAdEvent()
    {
        Debug.Log("ReceivedAdEvent");
    }

    void FailedToReceiveAdEvent(string error)
    {
        Debug.Log("FailedToReceiveAdEvent " + error);
    }
}
