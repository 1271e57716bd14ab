// Stands in for the Google Mobile Ads plug-in's AdFailedToLoadEventArgs.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
