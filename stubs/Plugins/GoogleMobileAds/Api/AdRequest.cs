// Stands in for the Google Mobile Ads plug-in's AdRequest and its Builder (nothing to configure).
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
