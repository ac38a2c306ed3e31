/*
 * On click, passes the child Icon's sprite name to Character.HeadStart, so that sprite name serves
 * as the item name.
 */
using UnityEngine;

public class Headstart : MonoBehaviour {
	private string itemName;
	private Character charScript;

	// Use this for initialization
	private void Start () {
		charScript = GameObject.Find("Animal").GetComponent<Character>();
		itemName = transform.FindChild("Icon").GetComponent<UISlicedSprite>().spriteName;
	}
	
	private void OnClick () {
		charScript.HeadStart(itemName);
	}
}
