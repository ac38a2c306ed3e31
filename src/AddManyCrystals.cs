/*
 * Each click adds 100 crystals through Settings.ChangeCrystals, at no cost.
 */
using UnityEngine;

public class AddManyCrystals : MonoBehaviour {

	private void OnClick() {
		Settings.ChangeCrystals(100);
	}
}
