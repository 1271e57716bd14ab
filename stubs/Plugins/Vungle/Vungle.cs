// Stands in for the Vungle plug-in's static Vungle class: an advert is ready once initialised; playing finishes it at once.
using System;
using System.Collections.Generic;

public static class Vungle
{
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<bool> adPlayableEvent;

    private static bool initialised;

    public static void init(string androidAppId, string iosAppId, string windowsAppId)
    {
        initialised = true;
    }

    public static bool isAdvertAvailable()
    {
        return initialised;
    }

    public static void playAdWithOptions(Dictionary<string, object> options)
    {
        if (onAdFinishedEvent != null) onAdFinishedEvent(new AdFinishedEventArgs());
    }

    public static void onPause()
    {
    }

    public static void onResume()
    {
    }

    // For the host and tests: forgets a torn-down scene's handlers (the events are static).
    public static void Reset()
    {
        initialised = false;
        onAdFinishedEvent = null;
        adPlayableEvent = null;
    }
}
