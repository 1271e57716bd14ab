/*
 * Native ad kinds; only a custom template kind, valued zero.
 */
namespace GoogleMobileAds.Api {
    public enum NativeAdType {
        CustomTemplate = 0
    }
}
