// Stand-in for the store billing plug-in: it logs each request and answers unpaid, so nothing is
// ever bought or restored through it.
using UnityEngine;

public static class IAPPlugin
{
    public static void BuyProduct(string productId) => Player.Log("purchase " + productId + ": not paid");

    public static void RestorePurchases() => Player.Log("restore purchases: nothing to restore");
}
