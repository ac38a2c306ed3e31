/*
 * Each click adds 10000 coins through Settings.ChangeCoins, at no cost.
 */
using UnityEngine;

public class AddManyCoins : MonoBehaviour {

	private void OnClick() {
		Settings.ChangeCoins(10000);
	}
}
