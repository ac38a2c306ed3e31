using UnityEngine;

/// <summary>
/// Asks once for a store review on Android. A lasting "ApplicationRated" flag in PlayerPrefs stops
/// any further prompts.
/// </summary>
public class RateMeManager : MonoBehaviour
{
    private bool rated;

    // Use this for initialization
    void Awake()
    {
        // Read the flag here, before OnEnable, so a rating given in an earlier session also blocks
        // the prompt and its handlers.
        rated = PlayerPrefs.GetInt("ApplicationRated", 0) == 1;
    }

    public void AskForReview()
    {
        if (rated)
            return;

        // State 1 records that the prompt was shown, even when the plugins are turned off.
        Settings.ChangeRateMeState(1);

        if (PluginsInfo.pluginsEnabled && PluginsInfo.rateMeEnabled)
        {
            EtceteraAndroid.askForReviewNow(PluginsInfo.rateMeTitle, PluginsInfo.rateMeMessage, false);
        }
    }

    private void OnEnable()
    {
        // Once rated, no handlers are added, and OnDisable skips removing them in the same way.
        if (rated)
            return;

        if (PluginsInfo.pluginsEnabled && PluginsInfo.rateMeEnabled)
        {
            EtceteraAndroidManager.askForReviewWillOpenMarketEvent += askForReviewWillOpenMarketEvent;
			EtceteraAndroidManager.askForReviewDontAskAgainEvent += askForReviewDontAskAgainEvent;
        }
    }

    private void OnDisable()
    {
        // Once rated, the handlers were removed when the rating came, or never added.
        if (rated)
            return;

        if (PluginsInfo.pluginsEnabled && PluginsInfo.rateMeEnabled)
        {
            EtceteraAndroidManager.askForReviewWillOpenMarketEvent -= askForReviewWillOpenMarketEvent;
			EtceteraAndroidManager.askForReviewDontAskAgainEvent -= askForReviewDontAskAgainEvent;
        }
    }


    /// <summary>
    /// Store the flag right away, so a restart never asks again. State 2 records that the player is
    /// done.
    /// </summary>
    void askForReviewWillOpenMarketEvent()
    {
        PlayerPrefs.SetInt("ApplicationRated", 1);
        OnDisable();
        rated = true;
        Settings.ChangeRateMeState(2);
    }

	void askForReviewDontAskAgainEvent()
    {
		// "Don't ask again" is treated the same as rating.
		askForReviewWillOpenMarketEvent();
    }
}
