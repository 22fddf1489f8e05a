// Stand-in for Stan's Assets Ultimate Mobile's UM_InAppClient: starts purchases and reports how they end.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Purchase finishes on the next frame: unpaid (isSuccess false) unless a test called
/// UM_InAppPurchaseManager.PayNextPurchase for that product, then paid with a Google receipt.
/// </summary>
public class UM_InAppClient
{
    private int orders;

    public event Action<UM_PurchaseResult> OnPurchaseFinished;

    public void Purchase(string productId)
    {
        UM_InAppProduct product = UM_InAppPurchaseManager.GetProductById(productId);
        GooglePurchaseTemplate receipt = null;
        if (UM_InAppPurchaseManager.TakePayment(productId))
        {
            orders++;
            receipt = new GooglePurchaseTemplate();
            receipt.OriginalJson = JsonSerializer.Serialize(new
            {
                orderId = "GPA.0000-" + orders,
                productId = productId,
                purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                purchaseState = 0,
                purchaseToken = "token-" + orders
            });
            receipt.Signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(receipt.OriginalJson)));
        }
        EngineHost.Post(() => OnPurchaseFinished?.Invoke(new UM_PurchaseResult(receipt != null, product, receipt)));
    }
}
