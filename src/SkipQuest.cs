/*
 * Forwards clicks to Skip on the Quest component of the parent object.
 */
using UnityEngine;

public class SkipQuest : MonoBehaviour
{
    private Quest quest;

	void Start ()
    {
        quest = transform.parent.GetComponent<Quest>();
	}

    void OnClick()
    {
        quest.Skip();
    }
}
