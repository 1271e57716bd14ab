/// <summary>
/// Wraps the GoogleAnalyticsV4 component on the same object: Init fetches it and starts a session,
/// so screen and event logging need Init to run first.
/// </summary>
public class GoogleAnalytics : BaseThirdParty
{
	private GoogleAnalyticsV4 analytics;
	public override void Init()
	{
		analytics = GetComponent<GoogleAnalyticsV4>();
		analytics.StartSession();
	}
	public void LogScreen(string screen)
	{
		analytics.LogScreen(screen);
	}
	public void LogEvent(string evtCategory, string eventAction, string eventLabel, long value)
	{
		analytics.LogEvent(evtCategory, eventAction, eventLabel, value);
	}
}
