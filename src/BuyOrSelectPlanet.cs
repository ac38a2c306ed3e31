/*
 * Routes a click to the parent's ChangePlanet, buying or selecting by the button's Label text.
 * Other text, such as Selected, is ignored.
 */
using UnityEngine;

public class BuyOrSelectPlanet : MonoBehaviour {
	private ChangePlanet chpl;

	// Use this for initialization
	private void Start () {
		chpl = transform.parent.GetComponent<ChangePlanet>();
	}

	private void OnClick() {
		string state = transform.FindChild("Label").GetComponent<UILabel>().text;
		switch(state) {
			case "Buy": {
				chpl.BuyPlanet();
				break;
			}
			case "Select": {
				chpl.SelectPlanet();
				break;
			}
		}
	}
}
