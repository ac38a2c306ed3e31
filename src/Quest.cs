/*
 * Fills one quest row from Quests.quests and lets the player pay to skip it. Row 3 is special: it
 * shows the first locked animal across all planets, with a go-to-animal button in place of the
 * skip button. A price of -1 means that currency is not offered, and Skip charges the crystal
 * price first when one exists.
 */
using UnityEngine;

public class Quest : MonoBehaviour {
	private UILabel label;
	public int priceSkip;
	public int priceQuestSkip;
	private UISlicedSprite currency;
	private UILabel priceLabel;
	private int number;
	private UILabel awardGold;
	private UILabel awardGoldQuest;
	private float timeUpdate;


	// Use this for initialization
	private void Start () {
		label = transform.FindChild("Label").GetComponent<UILabel>();
		currency = transform.FindChild("ButtonSkip/currencySkipIcon").GetComponent<UISlicedSprite>(); 
		priceLabel = transform.FindChild("ButtonSkip/priceSkipLabel").GetComponent<UILabel>(); 
		currency.spriteName = priceQuestSkip != -1 ? "GoldQuest" : "Gold";
		awardGoldQuest = transform.FindChild("goldQuestAwardLabel").GetComponent<UILabel>();
		awardGold = transform.FindChild("goldAwardLabel").GetComponent<UILabel>();
	}

	public void FillQuest(int numb) {
		// Callers may fill the row before Start has run, so an unset label triggers the child
		// lookups first.
		if(!label) Start();
		number = numb;
		if(numb == 3) {
			FillAnimalQuest();
			return;
		}
		quest curQuest = Quests.quests[numb];
		label.text = Quests.GetQuestTextWithLeft(numb);
		priceSkip = curQuest.goldSkip;
		priceQuestSkip = curQuest.goldQuestSkip;
		if(curQuest.goldSkip != -1) {
			priceLabel.text = priceSkip.ToString();
		} else {
			priceLabel.text = priceQuestSkip.ToString();
		}
		Transform buttonSkip = transform.FindChild("ButtonSkip");
		buttonSkip.gameObject.SetActive(true);
		transform.FindChild("ButtonGoToAnimal").gameObject.SetActive(false);

		// The button greys out when no offered currency (price not -1) can pay.
		if((priceSkip == -1 || priceSkip > Settings.coins) && (priceQuestSkip == -1 || priceQuestSkip > Settings.crystals)) {
			buttonSkip.FindChild("Background").GetComponent<UISlicedSprite>().color = Color.grey;
			buttonSkip.FindChild("priceSkipLabel").GetComponent<UILabel>().text = string.Empty;
			buttonSkip.FindChild("currencySkipIcon").gameObject.SetActive(false);
		} else {
			buttonSkip.FindChild("currencySkipIcon").gameObject.SetActive(true);
		}

		// A goldAward of -1 means no coin reward, so its amount and icon are hidden.
		awardGoldQuest.text = curQuest.goldQuestAward.ToString();
		if(curQuest.goldAward != -1) {
			awardGold.text = curQuest.goldAward.ToString();
			transform.FindChild("goldAwardIcon").gameObject.SetActive(true);
		} else {
			awardGold.text = string.Empty;
			transform.FindChild("goldAwardIcon").gameObject.SetActive(false);
		}
		currency.spriteName = priceQuestSkip != -1 ? "GoldQuest" : "Gold";
	}

	private void FillAnimalQuest() {
		int[] planetNumber = PlanetSettings.GetFirstLockedAnimalOnAllPlanets();
		// The pair holds the planet, then the animal index. -1 in the first slot means no locked
		// animal is left, so the row says Coming soon and hides both awards.
		if(planetNumber[0] == -1) {
			label.text = "Coming soon...";
			awardGoldQuest.gameObject.SetActive(false);
			awardGold.gameObject.SetActive(false);
			transform.FindChild("goldQuestAwardIcon").gameObject.SetActive(false);
			transform.FindChild("goldAwardIcon").gameObject.SetActive(false);
			return;
		}
		string animalName = PlanetSettings.GetAnimalName(planetNumber[0], planetNumber[1]);
		label.text = "Unlock " + animalName + "!";
		transform.FindChild("ButtonGoToAnimal").gameObject.SetActive(true);
		transform.FindChild("ButtonSkip").gameObject.SetActive(false);
		// The animal name also names the sprite shown on the go-to-animal button.
		transform.FindChild("ButtonGoToAnimal/AnimalPic").GetComponent<UISprite>().spriteName = animalName;

		int awardCrystal = PlanetSettings.GetValue(planetNumber[0], planetNumber[1], "animal award crystals");
		int awardCoins = PlanetSettings.GetValue(planetNumber[0], planetNumber[1], "animal award coins");
		awardGoldQuest.text = awardCrystal.ToString();
		awardGold.text = awardCoins.ToString();
	}

	/// <summary>
	/// Row 3 cannot be skipped. The parent's PanelQuestManager must accept the change before the
	/// quest is completed and the price taken. When funds are short, the shop prompt gets 0 during
	/// a run, otherwise 2 for crystals or 1 for coins.
	/// </summary>
	public void Skip() {
		if(number == 3) return;
		if(priceQuestSkip != -1) {
			if(Settings.crystals >= priceQuestSkip) {
				if(!transform.parent.GetComponent<PanelQuestManager>().Change(number)){
					return;
				}
				Quests.Complete(number, true);
				Settings.ChangeCrystals(-priceQuestSkip);
			} else {
				NewMenu.Instance.AskGoToShop(Settings.runStarted ? 0 : 2);
			}
		} else if(priceSkip != -1) {
			if(Settings.coins >= priceSkip) {
				if(!transform.parent.GetComponent<PanelQuestManager>().Change(number)) return;
				Quests.Complete(number, true);
				Settings.ChangeCoins(-priceSkip);
			} else {
				NewMenu.Instance.AskGoToShop(Settings.runStarted ? 0 : 1);
			}
		}
	}
}
