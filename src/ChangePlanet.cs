/*
 * Runs one planet entry's button through three states: 0 not bought, 1 bought, 2 selected. The
 * starting state is chosen 0.1 s after Start from Settings.planetSelected and the PlayerPrefs
 * unlock flag. Buying costs crystals, and selecting first demotes the first other sibling entry
 * found in state 2.
 */
using UnityEngine;

public class ChangePlanet : MonoBehaviour {
	private string selectText = "Select", selectedText = "Selected", buyText = "Buy";
	private int planetNumber;
	private Transform panel;
	private int state;
	private GameLogic mainLink;
	private Character charScript;

	private void Start () {
		panel = transform.parent;
		// Only the last character of the name is parsed, e.g. Planet3 gives 3, so numbers are
		// limited to 0–9 and a name ending in a non-digit throws.
		planetNumber = int.Parse((gameObject.name.Substring(gameObject.name.Length - 1)));
		mainLink = GameObject.Find("GameLogic").GetComponent<GameLogic>();
		charScript = GameObject.Find("Animal").GetComponent<Character>();
		Invoke("StartWait", 0.1f);
	}

	public int GetSelected() { return state; }

	/// <summary>
	/// Besides restyling the button, state 1 saves the unlock flag. State 2 saves the selection
	/// only when it changed, sets the first locked animal to collect and re-places start locations
	/// and animals.
	/// </summary>
	private void SetState(int sel) {
		state = sel;
		UISlicedSprite back = transform.FindChild("ButtonBuySelect/Background").GetComponent<UISlicedSprite>();
		UILabel btnLabel = transform.FindChild("ButtonBuySelect/Label").GetComponent<UILabel>();
		switch(state) {
			case 0: {
				back.color = Color.green;
				btnLabel.text = buyText;
				break;
			}
			case 1: {
				back.color = Color.white;
				btnLabel.text = selectText;
				PlayerPrefs.SetInt("IsPlanet" + planetNumber + "Unlocked", 1);
				break;
			}
			case 2: {
				back.color = Color.cyan;
				btnLabel.text = selectedText;
				if(Settings.planetSelected != planetNumber) {
					Settings.planetSelected = planetNumber;
					PlayerPrefs.SetInt("PlanetSelected", planetNumber);
				}
				Settings.animalToCollect = PlanetSettings.GetFirstLockedAnimal(planetNumber);
				mainLink.PlaceStartLocations();
				charScript.ChangeAnimals();
				break;
			}
		}
	}

	public void BuyPlanet() {
		// Too few crystals does nothing. Otherwise the balance is saved under GoldQuest and shown
		// on the label found four parents up.
		if(Settings.crystals >= PlanetSettings.GetValue(planetNumber, 0, "planet price")) {
			SetState(1);
			Settings.crystals -= PlanetSettings.GetValue(planetNumber, 0, "planet price");
			PlayerPrefs.SetInt("GoldQuest", Settings.crystals);
			transform.parent.parent.parent.parent.FindChild("goldQuestLabel").GetComponent<UILabel>().text = Settings.crystals.ToString();
			FlurryManagerCR.logEvent("Buy_Planet_" + planetNumber);
		}
	}

	public int GetNumber() { return planetNumber; }

	public void SelectPlanet() {
		if(state != 2) {
			foreach(Transform trF in panel) {
				if(trF.name != "background") {
					// Every child except background must carry ChangePlanet, or script is null
					// here.
					ChangePlanet script = trF.GetComponent<ChangePlanet>();
					if(script.GetNumber() != planetNumber && script.GetSelected() == 2) {
						script.SetState(1);
						break;
					}
				}
			}
			SetState(2);
		}
	}

	public void StartWait() {
		// Selected is checked before the unlock flag, so the selected planet shows Selected even
		// without that flag.
		if(Settings.planetSelected == planetNumber) {
			SetState(2);
		} else if(PlayerPrefs.GetInt("IsPlanet" + planetNumber + "Unlocked", 0) == 1) {
			SetState(1);
		} else {
			SetState(0);
		}
	}
}
