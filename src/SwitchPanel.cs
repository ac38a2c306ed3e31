/*
 * Sibling buttons that switch the menu between panels. Each button's panel name is its object name
 * after the first six characters. Clicking shows that panel and swaps the button's icon for a Home
 * icon, and clicking a Home icon returns to the home panel. Both other buttons then get their own
 * icons back. Lazy initialization lets ChangeLabel work before Start runs.
 */
using UnityEngine;

public class SwitchPanel : MonoBehaviour {

    string panelName;
    private UILabel label;
    private string homeName = "Home";
    internal UISlicedSprite sprite;
    private Vector3 homeScale = new Vector3(150.0f, 100.0f, 1.0f);

    private SwitchPanel button1;
    private SwitchPanel button2;

    private bool init;
    private Transform icon;
    private Vector3 scale;

    void Start()
    {
        if (!init) Initialize();
    }

    void Initialize()
    {
        icon = transform.FindChild("Icon");
        sprite = icon.GetComponent<UISlicedSprite>();
        panelName = name.Substring(6);

        // The first sibling other than this one becomes button1 and the last becomes button2, so
        // the parent should hold this button and two others with SwitchPanel.
        foreach (Transform child in transform.parent)
        {
            SwitchPanel panel = child.GetComponent<SwitchPanel>();
            if (panel != this)
            {
                if (!button1) button1 = panel;
                else button2 = panel;
            }
        }

        // Stored so the icon can return to its own size after being shown at homeScale.
        scale = icon.localScale;

        init = true;
    }

    void OnClick()
    {
        SetPanelActive();
    }

    public void ChangeLabel(bool home = false)
    {
        if (!init) Initialize();
        if (!home)
        {
            sprite.spriteName = panelName + "Icon";
            icon.localScale = scale;
        }
        else
        {
            sprite.spriteName = homeName + "Icon";
            icon.localScale = homeScale;
        }
    }

    public void SetPanelActive()
    {
        // The sprite name serves as state: a Home icon means this button's panel is open.
        if (sprite.spriteName != homeName + "Icon")
        {
            NewMenu.Instance.ChangePanel(panelName.ToLower());
            sprite.spriteName = homeName + "Icon";
            icon.localScale = homeScale;
        }
        else
        {
            NewMenu.Instance.ChangePanel(homeName.ToLower());
            sprite.spriteName = panelName + "Icon";
            icon.localScale = scale;
        }


        // The other buttons always get their own icons back, so at most one button shows Home.
        button1.ChangeLabel();
        button2.ChangeLabel();
    }
}
