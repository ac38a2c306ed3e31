/*
 * Opens the inspector-assigned link with Application.OpenURL when clicked.
 */
using UnityEngine;

public class OpenVideo : MonoBehaviour {
    [SerializeField]
    private string videoLink;

	void OnClick()
    {
        Application.OpenURL(videoLink);
    }
}
