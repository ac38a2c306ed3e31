/*
 * Keeps an orientation checkbox and its BackOn and BackOff sprites in step with
 * Settings.orientation, where true means portrait. Only the click that checks a box applies the
 * orientation to Settings and NewMenu.
 */
using UnityEngine;

public class CheckboxScript : MonoBehaviour {
	private UICheckbox checkbox;
	private GameObject backOn, backOff;
	private string orientation = string.Empty;

	// Use this for initialization
	private void Start () {
		// Drops the first eight characters of the name, e.g. CheckboxPortrait gives portrait, and
		// a name shorter than eight characters throws.
		orientation = name.Remove(0, 8).ToLower();
		checkbox = transform.GetComponent<UICheckbox>();
		backOn = transform.FindChild("BackOn").gameObject;
		backOff = transform.FindChild("BackOff").gameObject;
		backOn.SetActive(Settings.orientation ? orientation == "portrait" : orientation == "landscape");
		backOff.SetActive(!Settings.orientation ? orientation == "portrait" : orientation == "landscape");
	}

	private void OnClick() {
		if(checkbox.isChecked) {
			Settings.ChangeOrientation(orientation);
			NewMenu.Instance.ChangeOrientation(orientation == "portrait");
			backOn.SetActive(Settings.orientation ? orientation == "portrait" : orientation == "landscape");
			backOff.SetActive(!Settings.orientation ? orientation == "portrait" : orientation == "landscape");
		}
	}

	private void OnEnable() {
		// OnEnable can run before Start, and an empty orientation shows that Start has not run
		// yet.
		if(orientation == string.Empty) Start();
		checkbox.isChecked = Settings.orientation ? orientation == "portrait" : orientation == "landscape";
	}
}
