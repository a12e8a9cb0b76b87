// Stand-in for the app store's billing plug-in, which cannot be had here. There is no store, so it always
// answers unpaid: nothing is owned and a purchase fails, unless a test's own call marks a product as owned.
using System;
using System.Collections.Generic;

public static class AppStoreBilling
{
    static readonly HashSet<string> s_Owned = new HashSet<string>();

    public static event Action billingSupportedEvent;
    public static event Action<string> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;

    public static void init()
    {
        Console.WriteLine("store: started");
        if (billingSupportedEvent != null) billingSupportedEvent();
    }

    public static bool isOwned(string productId) { return s_Owned.Contains(productId); }

    public static void purchaseProduct(string productId)
    {
        Console.WriteLine("store: purchase " + productId);
        Answer(productId);
    }

    public static void restorePurchases()
    {
        Console.WriteLine("store: restore purchases");
        if (s_Owned.Count == 0 && purchaseFailedEvent != null) purchaseFailedEvent("nothing to restore");
        foreach (string productId in s_Owned) Answer(productId);
    }

    // Tests only: the store says from now on that the product is owned, or not.
    public static void SetOwnedForTest(string productId, bool owned)
    {
        if (owned) s_Owned.Add(productId); else s_Owned.Remove(productId);
    }

    static void Answer(string productId)
    {
        if (s_Owned.Contains(productId)) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(productId); }
        else if (purchaseFailedEvent != null) purchaseFailedEvent(productId + " is not paid for");
    }
}
