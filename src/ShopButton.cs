/*
 * Expandable shop entry. A click raises the background and collider height from 150 to 300 and
 * shows the hidden items, a second click collapses them, and each time the menu is told to shift
 * the other buttons. The entry's index is the last digit of its name, and clicks are ignored once
 * it is fully upgraded.
 */
using UnityEngine;

public class ShopButton : MonoBehaviour
{
    private GameObject itemsForHide;
    private int number;
    [SerializeField]
    private bool lastButton;
    private Transform background;
    private BoxCollider coll;
    private bool fullUpgraded;

	void Start ()
    {
        itemsForHide = transform.FindChild("ItemsForHide").gameObject;
        number = int.Parse(name.Substring(name.Length - 1, 1));
        background = transform.FindChild("Background");
        coll = (BoxCollider)gameObject.collider;
	}

    void OnClick()
    {
        if (fullUpgraded) return;
        // The background's y scale holds the state: 150 means closed and 300 means open.
        if (background.localScale.y == 150.0f)
        {
            // Opening shifts the others by -1 and closing by +1, passing the name digit minus one.
            NewMenu.Instance.MoveOtherButton(-1, number - 1, lastButton); 
            Vector3 coll_C = coll.center;
            // The centre sits at minus half the height (-150 for 300, -75 for 150), so the
            // collider grows downward from a fixed top edge.
            coll_C.y = -150.0f;
            coll.center = coll_C;
            coll_C = coll.size;
            coll_C.y = 300.0f;
            coll.size = coll_C;
            background.localScale = new Vector3(background.localScale.x, 300.0f, background.localScale.z);
            itemsForHide.SetActive(true);
        }
        else
        {
            Vector3 coll_C = coll.center;
            coll_C.y = -75.0f;
            coll.center = coll_C;
            coll_C = coll.size;
            coll_C.y = 150.0f;
            coll.size = coll_C;
            background.localScale = new Vector3(background.localScale.x, 150.0f, background.localScale.z);
            itemsForHide.SetActive(false);
            NewMenu.Instance.MoveOtherButton(1, number - 1, lastButton);
        }
    }

    public void FullUpgrade(bool close = false)
    {
        // OnClick toggles the entry, so close collapses it only if it is open at that moment.
        if (close) OnClick();
        fullUpgraded = true;
    }
}
