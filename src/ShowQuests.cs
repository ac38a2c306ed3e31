/*
 * Calls the menu's ShowQuests(false) on click, except when the clicked object is the quest
 * background during a run.
 */
using UnityEngine;

public class ShowQuests : MonoBehaviour {
    void OnClick()
    {
        if(!Settings.runStarted || gameObject.name != "PanelQuestBackground")
            NewMenu.Instance.ShowQuests(false);
    }
}
