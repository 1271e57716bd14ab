/*
 * Purchase outcome codes: failure, success, cancelled or invalid product, numbered 0 to 3.
 */
namespace GoogleMobileAds.Api {
    public enum PurchaseResolutionType
    {
        Failure = 0,
        Success = 1,
        Cancelled = 2,
        InvalidProduct = 3
    }
}
