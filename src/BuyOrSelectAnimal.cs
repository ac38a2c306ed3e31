/*
 * Dispatches a click by the text of the button's own Label. Select picks the team animal and
 * re-places the start character, Buy buys the animal and Run starts the run. Any other text does
 * nothing.
 */
using UnityEngine;

public class BuyOrSelectAnimal : MonoBehaviour {
	private Character heroScript;

	// Use this for initialization
	private void Start () {
		heroScript = GameObject.Find("Animal").GetComponent<Character>();
	}
	
	private void OnClick () {
		string state = transform.FindChild("Label").GetComponent<UILabel>().text;
		switch(state) {
			case "Select": {
				NewMenu.Instance.SelectAnimalFromTeam();
				heroScript.PlaceStartCharacter();
				break;
			}
			case "Buy": {
				NewMenu.Instance.BuyAnimal();
				break;
			}
			case "Run": {
				heroScript.StartRun();
				break;
			}
		}
	}
}
