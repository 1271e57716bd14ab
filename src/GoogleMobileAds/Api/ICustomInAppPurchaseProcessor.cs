/*
 * Contract for a handler given a custom in-app purchase to process.
 */
namespace GoogleMobileAds.Api {
    public interface ICustomInAppPurchaseProcessor
    {
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
