using System;
using GoogleMobileAds.Api;
using UnityEngine;
/// <summary>
/// Owns one bottom banner and one interstitial, both created in Init.
/// </summary>
public class GoogleAdmob : BaseThirdParty
{
	[SerializeField]
	private string AndroidBannerId;
	[SerializeField]
	private string AndroidIadsId;
	[SerializeField]
	private string IOSBannerId;
	[SerializeField]
	private string IOSIadsId;
#if UNITY_IOS
	private string BannerId { get { return IOSBannerId; } }
	private string IadsId { get { return IOSIadsId; } }
#else
	private string BannerId { get { return AndroidBannerId; } }
	private string IadsId { get { return AndroidIadsId; } }
#endif
	private BannerView GA_Banner;
	private InterstitialAd GA_Iad;
	public override void Init()
	{
		HelperSystem.Log.LogNormal("Google Admob Init!---");
		HelperSystem.Log.LogNormal("GA Banner Loading--");
		// iOS builds use the iOS unit ids, every other platform the Android ones.
		GA_Banner = new BannerView(BannerId, AdSize.Banner, AdPosition.Bottom);
		AdRequest bannerRequest = new AdRequest.Builder().Build();
		GA_Banner.OnAdLoaded += GA_Banner_OnAdLoaded;
		GA_Banner.OnAdFailedToLoad += GA_Banner_OnAdFailedToLoad;
		GA_Banner.OnAdClosed += GA_Banner_OnAdClosed;
		GA_Banner.OnAdOpening += GA_Banner_OnAdOpening;
		GA_Banner.LoadAd(bannerRequest);
		// The banner loads hidden and appears only through ShowBanner.
		GA_Banner.Hide();
		HelperSystem.Log.LogNormal("GA Iads Loading--");
		GA_Iad = new InterstitialAd(IadsId);
		AdRequest interstitialRequest = new AdRequest.Builder().Build();
		GA_Iad.OnAdLoaded += GA_Iad_OnAdLoaded;
		GA_Iad.OnAdFailedToLoad += GA_Iad_OnAdFailedToLoad;
		GA_Iad.OnAdClosed += GA_Iad_OnAdClosed;
		GA_Iad.OnAdOpening += GA_Iad_OnAdOpening;
		GA_Iad.LoadAd(interstitialRequest);
	}
	private void GA_Iad_OnAdOpening(object sender, EventArgs e)
	{
		HelperSystem.Log.LogNormal("Google Admob Iad Opening");
		// Game time is frozen while the interstitial covers the screen and restored on close.
		Time.timeScale = 0f;
	}
	private void GA_Iad_OnAdClosed(object sender, EventArgs e)
	{
		HelperSystem.Log.LogNormal("Google Admob Iad Closed");
		// A shown interstitial cannot be reused, so handlers move to a freshly loaded one.
		GA_Iad.OnAdLoaded -= GA_Iad_OnAdLoaded;
		GA_Iad.OnAdFailedToLoad -= GA_Iad_OnAdFailedToLoad;
		GA_Iad.OnAdClosed -= GA_Iad_OnAdClosed;
		GA_Iad.OnAdOpening -= GA_Iad_OnAdOpening;
		GA_Iad.Destroy();
		GA_Iad = new InterstitialAd(IadsId);
		GA_Iad.LoadAd(new AdRequest.Builder().Build());
		GA_Iad.OnAdLoaded += GA_Iad_OnAdLoaded;
		GA_Iad.OnAdFailedToLoad += GA_Iad_OnAdFailedToLoad;
		GA_Iad.OnAdClosed += GA_Iad_OnAdClosed;
		GA_Iad.OnAdOpening += GA_Iad_OnAdOpening;
		Time.timeScale = 1f;
	}
	private void GA_Iad_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
	{
		HelperSystem.Log.LogError("Google Admob Iad Failed to Load ", e.Message);
		// A failed load retries at once with a new ad object, so repeated failures keep retrying.
		GA_Iad.OnAdLoaded -= GA_Iad_OnAdLoaded;
		GA_Iad.OnAdFailedToLoad -= GA_Iad_OnAdFailedToLoad;
		GA_Iad.OnAdClosed -= GA_Iad_OnAdClosed;
		GA_Iad.OnAdOpening -= GA_Iad_OnAdOpening;
		GA_Iad.Destroy();
		GA_Iad = new InterstitialAd(IadsId);
		GA_Iad.LoadAd(new AdRequest.Builder().Build());
		GA_Iad.OnAdLoaded += GA_Iad_OnAdLoaded;
		GA_Iad.OnAdFailedToLoad += GA_Iad_OnAdFailedToLoad;
		GA_Iad.OnAdClosed += GA_Iad_OnAdClosed;
		GA_Iad.OnAdOpening += GA_Iad_OnAdOpening;
	}
	private void GA_Iad_OnAdLoaded(object sender, EventArgs e)
	{
		HelperSystem.Log.LogNormal("Google Admob Iad Loaded");
	}
	private void GA_Banner_OnAdOpening(object sender, EventArgs e)
	{
		HelperSystem.Log.LogNormal("Google Admob Banner Ad Opening");
	}
	private void GA_Banner_OnAdClosed(object sender, EventArgs e)
	{
		HelperSystem.Log.LogNormal("Google Admob Banner Ad Closed");
	}
	private void GA_Banner_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
	{
		HelperSystem.Log.LogError("Google Admob Banner Ad Failed To Load", e.Message);
	}
	private void GA_Banner_OnAdLoaded(object sender, EventArgs e)
	{
		HelperSystem.Log.LogNormal("Google Admob Banner Ad Loaded");
	}
	/// <summary>
	/// Shows nothing when no interstitial is loaded yet; Init must have run first.
	/// </summary>
	public void ShowIads()
	{
		if (GA_Iad.IsLoaded())
		{
			GA_Iad.Show();
			HelperSystem.Log.LogNormal("Google Admob Iad Shoowwwwww");
		}
	}
	public void ShowBanner()
	{
		GA_Banner.Show();
	}
	public void HideBanner()
	{
		GA_Banner.Hide();
	}
}
