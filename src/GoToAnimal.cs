/*
 * A click calls NewMenu.Instance.GoToTeam and nothing else.
 */
using UnityEngine;

public class GoToAnimal : MonoBehaviour {
	private void OnClick() {
		NewMenu.Instance.GoToTeam();
	}
}
