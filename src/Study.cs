/*
 * Tutorial pages are siblings named Texture plus a number. A click shows the next page and hides
 * this one. On the last page it reactivates the previous page, hides itself and closes the study
 * panel.
 */
using UnityEngine;

public class Study : MonoBehaviour {

    private bool show;
    private int number;
    private Transform next;

    void OnEnable()
    {
        show = true;
        // Only the last character is parsed, so page numbers must be single digits.
        number = int.Parse(gameObject.name.Substring(gameObject.name.Length - 1));
        next = transform.parent.FindChild("Texture" + (number + 1).ToString());
    }

    void OnClick()
    {
        if (next != null)
        {
            next.gameObject.SetActive(true);
            gameObject.SetActive(false);
        }
        else
        {
            Transform prev = transform.parent.FindChild("Texture" + (number - 1).ToString());
            if (prev != null) prev.gameObject.SetActive(true);
            gameObject.SetActive(false);
            NewMenu.Instance.CloseStudyPanel();
        }
    }
}
