// Stands in for the Google Analytics plug-in's GoogleAnalyticsV4 component: writes each hit to the log.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void StartSession()
    {
        Debug.Log("GoogleAnalyticsV4 StartSession");
    }

    public void LogScreen(string title)
    {
        Debug.Log("GoogleAnalyticsV4 LogScreen " + title);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("GoogleAnalyticsV4 LogEvent " + eventCategory + " " + eventAction + " " + eventLabel + " " + value);
    }
}
