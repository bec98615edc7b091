/*
 * Sends the game's analytics events to Flurry.
 */
using System.Collections.Generic;

/// <summary>
/// Each overload passes its event name, and any parameters dictionary, unchanged to
/// FlurryAndroid.logEvent, with no checks or queueing here.
/// </summary>
public static class FlurryEventManager
{
    public static void LogEvent(string eventName)
    {
        FlurryAndroid.logEvent(eventName);
    }

    public static void LogEvent(string eventName, Dictionary<string, string> parameters)
    {
        FlurryAndroid.logEvent(eventName, parameters);
    }
}
