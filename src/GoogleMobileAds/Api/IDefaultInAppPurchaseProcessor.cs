/*
 * Contract that supplies an Android public key, checks whether a SKU is valid, and handles
 * completed purchase results.
 */
namespace GoogleMobileAds.Api {
    public interface IDefaultInAppPurchaseProcessor
    {
        string AndroidPublicKey { get; }

        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        bool IsValidPurchase(string sku);
    }
}
