/*
 * Platform contract that loads an ad request and reports, through events, either a failure or a
 * loaded custom native template ad.
 */
using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common {
    internal interface IAdLoaderClient {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> onCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }
}
