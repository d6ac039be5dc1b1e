// Stand-in for the app store's in-app purchasing (Unity IAP / Google Play billing): a minimal API written
// from IAPControl's needs. No store is reachable here, so every purchase answers unpaid, unless a test has
// called PayNextPurchase(), which makes only the next purchase succeed.
namespace UnityEngine.Purchasing
{
    public static class Store
    {
        private static bool payNext;

        // test hook: the next purchase is paid
        public static void PayNextPurchase()
        {
            payNext = true;
        }

        // true when the store reports the product paid
        public static bool Purchase(int productId)
        {
            bool paid = payNext;
            payNext = false;
            return paid;
        }
    }
}
