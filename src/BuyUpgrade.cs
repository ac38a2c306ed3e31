/*
 * On click, passes its row transform and the row's ItemName text to NewMenu.Instance.BuyUpgrade.
 */
using UnityEngine;

public class BuyUpgrade : MonoBehaviour {
	private string bonusName;
	private Transform topButton;

	// Use this for initialization
	private void Start () {
		topButton = transform.parent.parent;
		bonusName = topButton.FindChild("ItemName").GetComponent<UILabel>().text;
	}

	private void OnClick() {
		NewMenu.Instance.BuyUpgrade(topButton, bonusName);
	}
}
