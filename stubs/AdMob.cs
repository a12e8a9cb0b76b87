// Stand-in for the AdMob plug-in (AdMobAndroid, AdMobAndroidManager): there is no ad network here, so it
// prints what it is asked and keeps the banner's state; a banner created after init raises receivedAdEvent.
using System;

public enum AdMobBannerType { SmartBanner }
public enum AdMobAdPosition { BottomCenter }
public enum AdMobAndroidAd { smartBanner }
public enum AdMobAdPlacement { BottomCenter }

public static class AdMobAndroid
{
    static bool s_Initialised;

    public static bool bannerShown { get; private set; }

    public static void init(string publisherId)
    {
        s_Initialised = true;
        Console.WriteLine("ads: init " + publisherId);
    }

    public static void setTestDevices(string[] devices) { Console.WriteLine("ads: test devices " + string.Join(", ", devices)); }

    public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement)
    {
        if (!s_Initialised)
        {
            AdMobAndroidManager.Failed("ads are not initialised");
            return;
        }
        bannerShown = true;
        Console.WriteLine("ads: banner shown");
        AdMobAndroidManager.Received();
    }

    public static void destroyBanner()
    {
        bannerShown = false;
        Console.WriteLine("ads: banner hidden");
    }
}

public static class AdMobAndroidManager
{
    public static event Action receivedAdEvent;
    public static event Action<string> failedToReceiveAdEvent;

    internal static void Received() { if (receivedAdEvent != null) receivedAdEvent(); }
    internal static void Failed(string error) { if (failedToReceiveAdEvent != null) failedToReceiveAdEvent(error); }
}
