/*
 * Carries its object forward at the character's speed once the run has started.
 */
using UnityEngine;

public class MovePlaceForCamera : MonoBehaviour {

	void Update () {
	    if (Settings.runStarted) transform.Translate (0, 0, Character.CharSpeed * Time.deltaTime);
	}
}
