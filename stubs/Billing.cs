// Stand-in for in-app billing (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo).
// It answers unpaid: the inventory lists no purchase and every purchase fails. Only a test's
// own call may mark a product paid (then its purchase succeeds and the inventory lists it) or
// make billing refuse.
using System;
using System.Collections.Generic;
using System.Linq;

public class GooglePurchase
{
    public string productId;
}

public class GoogleSkuInfo
{
}

public static class GoogleIABManager
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string, int> purchaseFailedEvent;

    internal static void RaiseInit(bool refused)
    {
        if (refused)
            billingNotSupportedEvent?.Invoke("Billing is not supported");
        else
            billingSupportedEvent?.Invoke();
    }

    internal static void RaiseInventory(List<GooglePurchase> purchases)
    {
        queryInventorySucceededEvent?.Invoke(purchases, new List<GoogleSkuInfo>());
    }

    internal static void RaisePurchase(string productId, bool paid)
    {
        if (paid)
            purchaseSucceededEvent?.Invoke(new GooglePurchase { productId = productId });
        else
            purchaseFailedEvent?.Invoke("Purchase of " + productId + " failed: not paid", 1);
    }
}

public static class GoogleIAB
{
    private static readonly HashSet<string> Paid = new HashSet<string>();
    private static bool _refused;

    public static void init(string publicKey)
    {
        GoogleIABManager.RaiseInit(_refused);
    }

    public static void queryInventory(string[] skus)
    {
        GoogleIABManager.RaiseInventory(skus.Where(Paid.Contains).Select(s => new GooglePurchase { productId = s }).ToList());
    }

    public static void purchaseProduct(string sku)
    {
        GoogleIABManager.RaisePurchase(sku, Paid.Contains(sku));
    }

    /// <summary>For tests only: the product counts as paid from now on.</summary>
    public static void MarkPaidForTest(string sku)
    {
        Paid.Add(sku);
    }

    /// <summary>For tests only: billing refuses (or is supported again).</summary>
    public static void RefuseBillingForTest(bool refused)
    {
        _refused = refused;
    }

    /// <summary>For tests only: back to unpaid and supported.</summary>
    public static void ResetForTest()
    {
        Paid.Clear();
        _refused = false;
    }
}
