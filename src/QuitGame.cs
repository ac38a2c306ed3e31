/*
 * Closes the application when clicked; Unity ignores the call in the editor.
 */
using UnityEngine;

public class QuitGame : MonoBehaviour {
    void OnClick()
    {
        Application.Quit();
    }
}
