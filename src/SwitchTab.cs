/*
 * Tab buttons under one parent. A click makes the menu change to this tab's number, hides this
 * tab's top line and shows the line on every other tab. The number is the last digit of the object
 * name, and lazy initialization lets ActiveLine work before Start.
 */
using UnityEngine;

public class SwitchTab : MonoBehaviour {
    private int number;
    private Transform panelTabs;
    private GameObject tabLine;
    private Transform panelButtonTabs;
    private bool init;

    void Start()
    {
        if (!init) Initialize();
    }

    void Initialize()
    {
        number = int.Parse(transform.name.Substring(transform.name.Length - 1, 1));
        panelButtonTabs = transform.parent;
        tabLine = transform.FindChild("TabsTopLine").gameObject;
        init = true;
    }

    void OnClick()
    {
        SetTabActive();
    }

    public void DeactiveTab(int activeTabNumber)
    {
        if (activeTabNumber != number)
        {
            tabLine.SetActive(true);
        }
    }

    public void ActiveLine(bool active)
    {
        if (!init) Initialize();
        tabLine.SetActive(active);
    }

    public void SetTabActive()
    {
        NewMenu.Instance.ChangeTab(number);
        tabLine.SetActive(false);
        // Every child except one named background must have a SwitchTab, or the call on the
        // GetComponent result fails.
        foreach (Transform child in panelButtonTabs)
        {
            if(child.name != "background")
                child.GetComponent<SwitchTab>().DeactiveTab(number);
        }
    }
}
