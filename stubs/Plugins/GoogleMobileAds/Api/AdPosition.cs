// Stands in for the Google Mobile Ads plug-in's AdPosition (moved here from src/ so BannerView can take it).
namespace GoogleMobileAds.Api {
    /// <summary>
    /// Explicit values keep each position's number stable if members are reordered.
    /// </summary>
    public enum AdPosition {
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5
    }
}
