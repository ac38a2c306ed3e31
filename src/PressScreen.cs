/*
 * On press-down, calls MoveSide on the Animal's Character, with right true only when this object
 * is named ButtonRight; releases are ignored.
 */
using UnityEngine;

public class PressScreen : MonoBehaviour {

    private bool right;
    private Character charScript;

	void Start ()
    {
        right = name == "ButtonRight";
        charScript = GameObject.Find("Animal").GetComponent<Character>();
	}

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            charScript.MoveSide(right);
        }
    }
}
