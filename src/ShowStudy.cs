/*
 * Switches the menu to the "study" panel when clicked.
 */
using UnityEngine;

public class ShowStudy : MonoBehaviour {
    void OnClick()
    {
        NewMenu.Instance.ChangePanel("study");
    }
}
