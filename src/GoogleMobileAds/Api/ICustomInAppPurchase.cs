/*
 * A purchase that exposes its product id and records its resolution.
 */
namespace GoogleMobileAds.Api {
    public interface ICustomInAppPurchase
    {
        string ProductId { get; }

        void RecordResolution(PurchaseResolutionType resolution);
    }
}
