/*
 * Buys one unit of the item named by its row's ItemName label and pays in coins. It then refreshes
 * the cash labels and either opens the box screen or updates the row's count. If coins are short,
 * it asks whether to go to the shop.
 */
using UnityEngine;

public class BuyItem : MonoBehaviour {
	private string itemName;
	private Transform topButton;

	// Use this for initialization
	private void Start () {
		topButton = transform.parent.parent;
		// The name is read once at Start, so the label must already hold the item name by then.
		itemName = topButton.FindChild("ItemName").GetComponent<UILabel>().text;
	}

	private void OnClick() {
		int itemPrice = Settings.GetItemPrice(itemName);
		if(Settings.coins >= itemPrice) {
			Settings.ChangeCoins(-itemPrice);
			int itemCount = Settings.ChangeItemAmount(itemName, 1);
			NewMenu.Instance.UpdateCashLabels();
			if(itemName == "Box") {
				NewMenu.Instance.ShowBoxToOpen();
			}
			else {
				topButton.FindChild("ItemCount").GetComponent<UILabel>().text = "You have: " + itemCount;
			}
			NewMenu.Instance.PlayBuySound();
			FlurryManagerCR.logEvent("Buy_Item_" + itemName);
		} else {
			NewMenu.Instance.AskGoToShop(1);
		}
	}
}
