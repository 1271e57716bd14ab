// Stands in for the Google Mobile Ads plug-in's CustomNativeEventArgs (custom native template ad loaded).
using System;

namespace GoogleMobileAds.Api
{
    public class CustomNativeEventArgs : EventArgs
    {
    }
}
