/*
 * A click calls NewMenu.Instance.GoToShop and nothing else.
 */
using UnityEngine;

public class GoToShop : MonoBehaviour {
	private void OnClick() {
		NewMenu.Instance.GoToShop();
	}
}
