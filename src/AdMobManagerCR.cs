using UnityEngine;

/// <summary>
/// Shows and hides the ad banner; each call does nothing unless the plugins are enabled.
/// </summary>
public class AdMobManagerCR : MonoBehaviour
{
    public static AdMobManagerCR Instance;

    void Awake()
    {
        // Set in Awake, since NewMenu and GameLogic call it from their own Start.
        Instance = this;
    }

    public void ShowBanner()
    {
        if (PluginsInfo.pluginsEnabled)
            AdMobAndroid.createBanner(PluginsInfo.adMobPublisherId);
    }

    public void HideBanner()
    {
        if (PluginsInfo.pluginsEnabled)
            AdMobAndroid.destroyBanner();
    }
}
