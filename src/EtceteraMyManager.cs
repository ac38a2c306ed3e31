/*
 * Forwards UI requests to the Android plugin: an email composer filled from PluginsInfo, and a
 * modal progress dialog that is shown and hidden.
 */
using UnityEngine;

public class EtceteraMyManager : MonoBehaviour
{
	public static EtceteraMyManager Instance;

	private void Start ()
    {
	    Instance = this;
	}

    public void ShowMail()
    {
        // The composer opens only when both the global plugin switch and the letter switch are on.
        if (PluginsInfo.pluginsEnabled && PluginsInfo.letterEnabled)
        {
            EtceteraAndroid.showEmailComposer(PluginsInfo.letterToAddress, PluginsInfo.letterSubject, PluginsInfo.letterBody, false);
        }
    }

	public void ShowActivityIndicator()
	{
		EtceteraAndroid.showProgressDialog("Loading...", "Please wait");
	}
	
	public void HideActivityIndicator()
	{
		EtceteraAndroid.hideProgressDialog();
	}
}
