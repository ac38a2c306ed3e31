/*
 * Static helpers that start an Android analytics session, log named events and end the session;
 * each call does nothing unless both the global plugin switch and the analytics switch are on.
 */
using UnityEngine;

public static class FlurryManagerCR
{
    public static void startSession()
    {
        if(PluginsInfo.pluginsEnabled && PluginsInfo.flurryEnabled)
            FlurryAndroid.onStartSession (PluginsInfo.flurryAppKeyAndroid, false, false, false);
    }

    public static void logEvent(string name)
    {
        if (PluginsInfo.pluginsEnabled && PluginsInfo.flurryEnabled)
            FlurryAndroid.logEvent(name, false);
    }

    public static void endAndroidSession()
    {
        if (PluginsInfo.pluginsEnabled && PluginsInfo.flurryEnabled)
        {
            Debug.Log("flurry end android session");
            FlurryAndroid.onEndSession();
        }
    }
}
