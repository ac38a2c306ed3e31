/*
 * Places the animal whose index is the last character of this object's name, read once at start.
 */
using UnityEngine;

public class ShowCreature : MonoBehaviour
{
    private string number;

    void Start()
    {
        number = transform.name.Substring(transform.name.Length - 1, 1);
    }

    void OnClick()
    {
        NewMenu.Instance.PlaceAnimal(int.Parse(number));
    }
}
