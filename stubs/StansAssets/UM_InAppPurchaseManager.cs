// Stand-in for Stan's Assets Ultimate Mobile's UM_InAppPurchaseManager: the store's products and purchase client.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Products and purchase client of a billing service that answers unpaid. Test control (cleared by
/// EngineHost.Reset): PayNextPurchase (the next purchase of that product is paid).
/// </summary>
public static class UM_InAppPurchaseManager
{
    private static readonly Dictionary<string, UM_InAppProduct> products = new Dictionary<string, UM_InAppProduct>();
    private static readonly HashSet<string> toPay = new HashSet<string>();

    static UM_InAppPurchaseManager()
    {
        EngineHost.Resetting += Reset;
        Reset();
    }

    public static UM_InAppClient Client { get; private set; }

    public static UM_InAppProduct GetProductById(string id)
    {
        if (!products.ContainsKey(id))
        {
            products[id] = new UM_InAppProduct(id);
        }
        return products[id];
    }

    public static void PayNextPurchase(string productId) => toPay.Add(productId);

    internal static bool TakePayment(string productId) => toPay.Remove(productId);

    private static void Reset()
    {
        products.Clear();
        toPay.Clear();
        Client = new UM_InAppClient();
    }
}
