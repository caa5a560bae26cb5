// Stand-in for the store's billing plug-in (PurchaseController): no store can be reached here, so
// every purchase answers unpaid through the failure callback. Only a test's own call to
// SucceedNextPurchase makes the next purchase succeed, with a receipt for the success callback.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace PurchaseManager.Android
{
}

public static class PurchaseController
{
    /// <summary>The store's message for a purchase that was not paid.</summary>
    public const string Unpaid = "Payment not completed";

    static Action<string> succeeded, failed;
    static string nextOrderId;
    /// <summary>The receipt of a paid purchase that the game has neither granted nor refused yet.</summary>
    static string pendingReceipt;

    public static void SetCallback(Action<string> ok, Action<string> fail)
    {
        succeeded = ok;
        failed = fail;
    }

    public static void ClearCallback()
    {
        succeeded = null;
        failed = null;
    }

    /// <summary>Hands a paid purchase not yet granted to the success callback again.</summary>
    public static void Resume()
    {
        if (pendingReceipt != null && succeeded != null) succeeded(pendingReceipt);
    }

    public static bool CanMakePurchase()
    {
        return true;
    }

    /// <summary>The receipt is the store's purchase data: {"productId", "orderId"}.</summary>
    public static void Excecution(string productId)
    {
        if (nextOrderId == null)
        {
            if (failed != null) failed(Unpaid);
            return;
        }
        pendingReceipt = JsonSerializer.Serialize(new Dictionary<string, string> { { "productId", productId }, { "orderId", nextOrderId } });
        nextOrderId = null;
        if (succeeded != null) succeeded(pendingReceipt);
    }

    public static void OnSucceedGrant()
    {
        pendingReceipt = null;
    }

    public static void OnFailedGrant()
    {
        pendingReceipt = null;
    }

    /// <summary>For a test: the next purchase is paid, as the given order.</summary>
    public static void SucceedNextPurchase(string orderId)
    {
        nextOrderId = orderId;
    }
}
