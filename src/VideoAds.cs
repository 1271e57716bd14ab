/*
 * Drives Vungle video ads: Init starts the SDK and hooks its events, each finished ad raises
 * onAdComplete, WatchVideo plays only when an ad is available, and app pause and resume are passed
 * on to the SDK.
 */
using System.Collections.Generic;
using UnityEngine;
public class VideoAds : BaseThirdParty
{
	[SerializeField]
	private string androidId;
	[SerializeField]
	private string iosId;
	[SerializeField]
	private string windowId;
	public event AdCallback onAdComplete;
	private Dictionary<string, object> adOptions;
	public override void Init()
	{
		Vungle.init(androidId, iosId, windowId);
		adOptions = new Dictionary<string, object>();
		Vungle.onAdFinishedEvent += Vungle_onAdFinishedEvent;
		Vungle.adPlayableEvent += Vungle_adPlayableEvent;
	}
	private void Vungle_adPlayableEvent(bool playable)
	{
		HelperSystem.Log.LogNormal("Vungle ads " + playable);
	}
	private void Vungle_onAdFinishedEvent(AdFinishedEventArgs args)
	{
		// Raised on every finish event, whatever the event arguments report.
		onAdComplete();
	}
	public bool isAvailable()
	{
		return Vungle.isAdvertAvailable();
	}
	public void WatchVideo()
	{
		if (Vungle.isAdvertAvailable())
		{
			Vungle.playAdWithOptions(adOptions);
		}
	}
	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			Vungle.onPause();
		}
		else
		{
			Vungle.onResume();
		}
	}
}
