/*
 * Passes each press and release to NewMenu.Instance.TouchAnimalInTeam as isDown.
 */
using UnityEngine;

public class AnimalInTeam : MonoBehaviour {

	private void OnPress(bool isDown) {
		NewMenu.Instance.TouchAnimalInTeam(isDown);
	}
}
