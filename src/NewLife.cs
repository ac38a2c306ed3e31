/*
 * Hides the object two levels up and calls NewLife on the Animal's Character.
 */
using UnityEngine;

public class NewLife : MonoBehaviour
{
    void OnClick()
    {
        transform.parent.parent.gameObject.SetActive(false);
        GameObject.Find("Animal").GetComponent<Character>().NewLife();
    }
}
