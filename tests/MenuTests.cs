/*
 * Drives the menus from a new player's first launch through the example's commands and checks what
 * they show, what they save in PlayerPrefs and what they print. Every fact begins with Game.Start,
 * which puts every static back, so values set straight on Settings, Quests or IAP in one fact
 * never reach the next. Facts that need cash add it with Settings.ChangeCoins or ChangeCrystals,
 * or with the home screen's test buttons, before pressing a buy button.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void M1_StartShowsSavedCashQuestsTilesAndRunner()
	{
		Game game = Game.Start();
		// A first launch starts with 0 coins and 5 crystals, the same values the delete-save
		// button brings back in M13.
		Assert.Equal("0", game.Show("P/PanelHome/ATR/coinsLabel"));
		Assert.Equal("5", game.Show("P/PanelHome/ATR/crystalsLabel"));
		Assert.Equal("Collect 100 coins.", Quests.quests[0].humanText);
		Assert.Contains("Flurry: start session", game.Output);
		// The first track tile is laid at start, and the runner slot holds the Gorilla before any
		// animal is selected.
		Assert.True(Host.FindAny("Tile0101_1(Clone)") != null);
		Assert.Equal("Gorilla(Clone)", Host.FindAny("Animal/PlaceForAnimal").transform.GetChild(0).name);
	}

	[Fact]
	public void M2_TeamShowsAnAnimalAndTurnsItWithThePointer()
	{
		Game game = Game.Start();
		// Button1 opens the animal of index 1, the Tiger found below; none has been collected yet,
		// so only Buy is offered, at 30.
		game.Do("send P/PanelLowButtons/AB/ButtonTeam OnClick", "send P/PanelTeam/AC/8Buttons/Button1 OnClick");
		Assert.Equal("x2 coins collected with Magnet.", game.Show("P/PanelTeam/AT/Text/AnimalText"));
		Assert.Equal("0", game.Show("P/PanelTeam/AC/AnimalPlace/AnimalCollected"));
		Assert.Equal("30", game.Show("P/PanelTeam/AC/AnimalPlace/Buttons/ButtonBuy/PriceLabel"));
		Assert.True(game.Shown("P/PanelTeam/AC/AnimalPlace/Buttons/ButtonBuy"));
		Assert.False(game.Shown("P/PanelTeam/AC/AnimalPlace/Buttons/ButtonSelect"));
		Transform tiger = Host.FindAny(Game.P + "/PanelTeam/AC/AnimalPlace").transform.FindChild("Tiger(Clone)");
		// The pointer is pressed at x 100, moved to 40 and released after 0.1 s; the yaw must land
		// on 240 degrees to one decimal place.
		game.Do("mouse 100", "send P/PanelTeam/AC/AnimalTouch OnPress true", "mouse 40", "wait 0.1", "send P/PanelTeam/AC/AnimalTouch OnPress false");
		Assert.Equal(240, tiger.eulerAngles.y, 1);
	}

	[Fact]
	public void M3_BuyingAnAnimalUnlocksItAndPaysItsQuestAward()
	{
		Game game = Game.Start();
		// With only the 5 starting crystals the 30-crystal price cannot be paid, so the ask-shop
		// panel opens instead of the purchase.
		game.Do("send P/PanelLowButtons/AB/ButtonTeam OnClick", "send P/PanelTeam/AC/8Buttons/Button1 OnClick", "send P/PanelTeam/AC/AnimalPlace/Buttons/ButtonBuy OnClick");
		Assert.True(game.Shown("P/PanelAskShop"));
		Assert.Equal(Settings.NotEnoughCrystals, game.Show("P/PanelAskShop/AC/TextLabel"));
		// Slot 1 is turned into a spending quest with goal 100, so the purchase's 30 crystals show
		// up as its progress.
		Quests.quests[1].qEvent = "spend questcoin";
		Quests.quests[1].goal = 100;
		// The two escapes get back to the home screen, whose test button adds 100 crystals (as M13
		// shows), and the buy is then repeated.
		game.Do("key escape", "key escape", "send P/PanelHome/Test/ButtonAddCrystals OnClick", "send P/PanelLowButtons/AB/ButtonTeam OnClick",
			"send P/PanelTeam/AC/8Buttons/Button1 OnClick", "send P/PanelTeam/AC/AnimalPlace/Buttons/ButtonBuy OnClick");
		Assert.True(PlanetSettings.GetAnimalUnlock(0, 1));
		Assert.Equal("80", game.Show("P/PanelShop/AT/Golds/crystalsLabel"));
		Assert.Equal(0, Settings.coins);
		Assert.Equal(30, Quests.quests[1].progress);
		Assert.True(game.Shown("P/PanelTeam/AC/AnimalPlace/Buttons/ButtonSelect"));
		// Unlocking index 1 moves animalToCollect on to 2, while coins stay untouched at 0.
		Assert.Equal(2, Settings.animalToCollect);
	}

	[Fact]
	public void M4_SelectingAnAnimalMakesItTheRunner()
	{
		Game game = Game.Start();
		// Adding 100 crystals up front lets the Tiger's 30-crystal price be paid in one go.
		Settings.ChangeCrystals(100);
		game.Do("send P/PanelLowButtons/AB/ButtonTeam OnClick", "send P/PanelTeam/AC/8Buttons/Button1 OnClick",
			"send P/PanelTeam/AC/AnimalPlace/Buttons/ButtonBuy OnClick", "send P/PanelTeam/AC/AnimalPlace/Buttons/ButtonSelect OnClick");
		// Selecting saves the index both in Settings and under the AnimalSelected key, swaps the
		// runner's model and replaces Select with Run.
		Assert.Equal(1, Settings.animalSelected);
		Assert.Equal(1, PlayerPrefs.GetInt("AnimalSelected"));
		Assert.Equal("Tiger(Clone)", Host.FindAny("Animal/PlaceForAnimal").transform.GetChild(0).name);
		Assert.True(game.Shown("P/PanelTeam/AC/AnimalPlace/Buttons/ButtonRun"));
	}

	/// <summary>
	/// Path prefix of the shop's first tab; a number is appended to name an item row.
	/// </summary>
	const string Row = "P/PanelShop/ACTabs/Panel0/Slider/Item";

	[Fact]
	public void M5_ShopUpgradesRaiseTheBonusLevelUntilTheRowIsFull()
	{
		Game game = Game.Start();
		// With 0 coins the first upgrade is refused with the not-enough-coins message and the
		// level stays 0.
		game.Do("send P/PanelLowButtons/AB/ButtonShop OnClick", "send " + Row + "1 OnClick", "send " + Row + "1/ItemsForHide/ButtonBuy OnClick");
		Assert.Equal(Settings.NotEnoughCoins, game.Show("P/PanelAskShop/AC/TextLabel"));
		Assert.Equal(0, Settings.BonusLevels[0]);
		Assert.Contains("-1300", game.Show(Row + "2"));
		// 186000 coins cover all five levels: the first costs 1000, leaving 185000, and the next
		// is priced 10000.
		Settings.ChangeCoins(186000);
		game.Do("send " + Row + "1/ItemsForHide/ButtonBuy OnClick");
		Assert.Equal(1, Settings.BonusLevels[0]);
		Assert.Equal("10000", game.Show(Row + "1/Price"));
		// The bar shows the level out of five, so level 1 reads 0.2.
		Assert.Equal(0.2f, Game.Get<UISlider>(Row + "1/ProgressBar").sliderValue, 3);
		Assert.Equal("185000", game.Show("P/PanelShop/AT/Golds/coinsLabel"));
		for (int i = 0; i < 4; i++) game.Do("send " + Row + "1/ItemsForHide/ButtonBuy OnClick");
		Assert.Equal(5, Settings.BonusLevels[0]);
		// At level 5 the row is full: price and buy controls are hidden, and tapping the row again
		// does not bring them back.
		Assert.False(game.Shown(Row + "1/Price"));
		Assert.False(game.Shown(Row + "1/ItemsForHide"));
		game.Do("send " + Row + "1 OnClick");
		Assert.False(game.Shown(Row + "1/ItemsForHide"));
	}

	[Fact]
	public void M6_ShopItemsArePaidAndCounted_ABoxOpensAtOnce()
	{
		Game game = Game.Start();
		// 1500 coins pay item 6 (1000, leaving 500) and then item 8 (the remaining 500).
		Settings.ChangeCoins(1500);
		game.Do("send P/PanelLowButtons/AB/ButtonShop OnClick", "send " + Row + "6 OnClick", "send " + Row + "6/ItemsForHide/ButtonBuy OnClick");
		Assert.Equal("You have: 1", game.Show(Row + "6/ItemCount"));
		Assert.Equal("500", game.Show("P/PanelShop/AT/Golds/coinsLabel"));
		Assert.False(game.Shown("P/ButtonBox"));
		// Item 8 is a box: buying it shows the box button at once and places the box model, while
		// item 6 is only counted.
		game.Do("send " + Row + "8 OnClick", "send " + Row + "8/ItemsForHide/ButtonBuy OnClick");
		Assert.Equal(0, Settings.coins);
		Assert.True(game.Shown("P/ButtonBox"));
		Assert.Equal("Box(Clone)", Host.FindAny("PlaceForBox").transform.GetChild(0).name);
	}

	[Fact]
	public void M7_ABoxGivesWhatItsLabelSaysAndASecondTapClosesIt()
	{
		Game game = Game.Start();
		Assert.Equal("Open the Box!", game.Show("P/ButtonBox/AC/Label"));
		// Forty openings let the random contents come out several ways; each branch checks the
		// cash that the label names.
		for (int i = 0; i < 40; i++)
		{
			int coins = Settings.coins, crystals = Settings.crystals;
			// One box is given before every round, so the stock never runs out and the opened
			// total reaches 40.
			Settings.ChangeItemAmount("Box", 1);
			game.Do("send UIRoot ShowBoxToOpen", "send UIRoot OpenBox");
			string label = game.Show("P/ButtonBox/AC/Label");
			Assert.EndsWith("Tap to continue", label);
			// The label holds a backslash followed by n rather than a line break, hence the '
			// coins\\n' check; word index 5 of the label split on spaces is the amount added, and
			// a label naming neither coins nor crystals must leave coins as they were.
			if (label.Contains(" coins\\n")) Assert.Equal(coins + int.Parse(label.Split(' ')[5]), Settings.coins);
			else if (label.Contains(" crystals")) Assert.Equal(crystals + int.Parse(label.Split(' ')[5]), Settings.crystals);
			else Assert.Equal(coins, Settings.coins);
			// A second OpenBox on an opened box closes it and puts the label back.
			game.Do("send UIRoot OpenBox");
			Assert.False(game.Shown("P/ButtonBox"));
			Assert.Equal("Open the Box!", game.Show("P/ButtonBox/AC/Label"));
		}
		// The seventh running total counts the boxes opened.
		Assert.Equal(40, Settings.RecordsTotal[6]);
	}

	/// <summary>
	/// Path to the first money pack's buy button on shop tab 2.
	/// </summary>
	const string Buy = "P/PanelShop/ACTabs/Panel2/Slider/BuyMoneyButton(Clone)/ButtonBuy";

	[Fact]
	public void M8_BuyingMoneyAsksTheStoreWhichAnswersUnpaid_NoNetworkOrNoAnswerSaysSo()
	{
		Game game = Game.Start();
		game.Do("send P/PanelLowButtons/AB/ButtonShop OnClick", "send P/PanelShop/ATL/PanelTabButtons/ButtonTab2 OnClick");
		Assert.Equal("$0.99", game.Show(Buy + "/Label"));
		// Without network the buy never reaches the store: nothing from IAP is printed and the
		// no-network panel opens.
		Application.internetReachability = NetworkReachability.NotReachable;
		Assert.DoesNotContain("IAP", game.Do("send " + Buy + " OnClick"));
		Assert.Equal(Settings.noNetworkMessage, game.Show("P/PanelNoNetwork/AC/TextLabel"));
		game.Do("key escape");
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// With network the store is asked and answers unpaid, so coins stay 0 and after 16 s no
		// panel has opened.
		Assert.Contains("IAP: purchase com.garvonex.fantasticteam.coins0: unpaid", game.Do("send " + Buy + " OnClick", "wait 16"));
		Assert.Equal(0, Settings.coins);
		Assert.False(game.Shown("P/PanelNoNetwork"));
		// With the store silent the game keeps waiting: nothing at 14 s, the timeout message by 16
		// s.
		IAP.answers = false;
		game.Do("send " + Buy + " OnClick", "wait 14");
		Assert.False(game.Shown("P/PanelNoNetwork"));
		game.Do("wait 2");
		Assert.Equal("Request timed out", game.Show("P/PanelNoNetwork/AC/TextLabel"));
		IAP.answers = true;
		// A paid answer gives the pack's 7500 coins; the store pays only for products it has been
		// asked about, so the shop must have requested them.
		IAP.paysPurchases = true;
		game.Do("send " + Buy + " OnClick");
		Assert.Equal(7500, Settings.coins);
	}

	/// <summary>
	/// Path prefix of the planet rows on shop tab 1.
	/// </summary>
	const string Planet = "P/PanelShop/ACTabs/Panel1/Slider/Planet";

	[Fact]
	public void M9_ABoughtPlanetStaysBoughtAfterAReloadAndCanBeSelected()
	{
		Game game = Game.Start();
		// The 0.2 s wait lets the planet rows be built before their labels are read; planet 0
		// starts selected.
		game.Do("send P/PanelLowButtons/AB/ButtonShop OnClick", "send P/PanelShop/ATL/PanelTabButtons/ButtonTab1 OnClick", "wait 0.2");
		Assert.Equal("Selected", game.Show(Planet + "0/ButtonBuySelect/Label"));
		Assert.Equal("Buy", game.Show(Planet + "1/ButtonBuySelect/Label"));
		game.Do("send " + Planet + "1/ButtonBuySelect OnClick");
		Assert.Equal("Select", game.Show(Planet + "1/ButtonBuySelect/Label"));
		// Reloading the scene rebuilds the shop, so Select after the reload must come from kept
		// state; the crystals are still the starting 5.
		Application.LoadLevel("Run");
		game.Do("wait 0.2", "send P/PanelLowButtons/AB/ButtonShop OnClick", "send P/PanelShop/ATL/PanelTabButtons/ButtonTab1 OnClick", "wait 0.2");
		Assert.Equal("Select", game.Show(Planet + "1/ButtonBuySelect/Label"));
		Assert.Equal("5", game.Show("P/PanelShop/AT/Golds/crystalsLabel"));
		// Selecting moves Selected from planet 0 to planet 1 and saves 1 under PlanetSelected.
		game.Do("send " + Planet + "1/ButtonBuySelect OnClick");
		Assert.Equal("Selected", game.Show(Planet + "1/ButtonBuySelect/Label"));
		Assert.Equal("Select", game.Show(Planet + "0/ButtonBuySelect/Label"));
		Assert.Equal(1, PlayerPrefs.GetInt("PlanetSelected"));
	}

	[Fact]
	public void M10_SettingsSetVolumesOrientationRecordsAchievementsAndAuthors()
	{
		Game game = Game.Start();
		// Two path prefixes, tab buttons and tab contents, each completed with a tab number.
		string tabs = "P/PanelSettings/ATL/PanelTabButtons/ButtonTab", tab = "P/PanelSettings/ACTabs/Tab";
		game.Do("send P/PanelLowButtons/AB/ButtonSettings OnClick");
		// The slider is set directly; the camera's music source then reads 0.075, so the volume is
		// the slider value scaled, not copied.
		Game.Get<UISlider>(tab + "0/SliderMusic").sliderValue = 0.5f;
		Assert.Equal(0.075f, Game.Get<AudioSource>("PlaceForCamera/Main Camera").volume, 4);
		// The sound button toggles: the first press mutes sound to 0, shows Mute and silences the
		// runner's and the UFO's sources; the second brings it back to 1.
		game.Do("send " + tab + "0/ButtonSound OnClick");
		Assert.Equal(0, Settings.volumeSound);
		Assert.True(game.Shown(tab + "0/ButtonSound/Mute"));
		Assert.Equal(0, Game.Get<AudioSource>("Animal").volume);
		Assert.Equal(0, Game.Get<AudioSource>("PlaceForCamera/Ufo").volume);
		game.Do("send " + tab + "0/ButtonSound OnClick");
		Assert.Equal(1, Settings.volumeSound);
		game.Do("send " + tabs + "2 OnClick");
		// The records tab lists 12 entries, the first titled Longest Run.
		Assert.Equal(12, Host.FindAny(Game.P + "/PanelSettings/ACTabs/Tab2/Slider/Grid").transform.childCount);
		Assert.Equal("Longest Run", game.Show(tab + "2/Slider/Grid/RecordEntry(Clone)/TitleLabel"));
		game.Do("send " + tabs + "3 OnClick");
		Transform grid = Host.FindAny(Game.P + "/PanelSettings/ACTabs/Tab3/Slider/Grid").transform;
		// One button per achievement; the first starts with an empty icon fill.
		Assert.Equal(Achievements.achivs.Length, grid.childCount);
		Assert.Equal("Collect 100 coins", game.Show(tab + "3/Slider/Grid/AchievementButton(Clone)/DescriptionLabel"));
		Assert.Equal(0, grid.GetChild(0).FindChild("IconImage").GetComponent<UISprite>().fillAmount);
		// Opening the authors tab and its video button opens a link and leaves questCompleted at
		// 1.
		Assert.Contains("Application.OpenURL: https://video.example", game.Do("send " + tabs + "4 OnClick", "send " + tab + "4/ButtonVideo OnClick"));
		Assert.Equal(1, Settings.questCompleted);
		// Ticking landscape saves "landscape", sets the screen orientation and leaves
		// Settings.orientation false.
		game.Do("send " + tabs + "1 OnClick", "send " + tab + "1/CheckboxLandscape OnClick");
		Assert.False(Settings.orientation);
		Assert.Equal("landscape", PlayerPrefs.GetString("ScreenOrientation"));
		Assert.Equal(ScreenOrientation.Landscape, Screen.orientation);
	}

	/// <summary>
	/// Path prefix of the quest chain's slots.
	/// </summary>
	const string Chain = "P/PanelQuest/AT/chainPanel/quest";

	[Fact]
	public void M11_QuestsSlideDown_AReachedQuestPays_ASkipPaysItsPrice()
	{
		Game game = Game.Start();
		// After 0.3 s the chain panel has slid down to y -820, and each slot shows its text with
		// what is left.
		game.Do("send P/PanelHome/ATL/ButtonQuests OnClick", "wait 0.3");
		Assert.Equal(-820, Host.FindAny(Game.P + "/PanelQuest/AT/chainPanel").transform.localPosition.y);
		Assert.Equal("Collect 100 coins. 100 left.", game.Show(Chain + "0/Label"));
		Assert.Equal("Look who made the game. 1 left.", game.Show(Chain + "2/Label"));
		Assert.Equal("Unlock Tiger!", game.Show(Chain + "3/Label"));
		// Skipping quest 0 with no coins opens the not-enough-coins panel; with 600 coins the skip
		// costs 500, leaving 100.
		game.Do("send " + Chain + "0/ButtonSkip OnClick");
		Assert.Equal(Settings.NotEnoughCoins, game.Show("P/PanelAskShop/AC/TextLabel"));
		Settings.ChangeCoins(600);
		game.Do("send " + Chain + "0/ButtonSkip OnClick", "wait 1");
		Assert.Equal(100, Settings.coins);
		// After the 1 s wait the skipped place is refilled, and slots 0 and 1 both show new
		// quests.
		Assert.Equal("Upgrade the Coin Magnet. 1 left.", game.Show(Chain + "0/Label"));
		Assert.Equal("Run 500 m. 500 left.", game.Show(Chain + "1/Label"));
		// Reaching the authors quest pays 1 crystal (5 to 6) and shows the completion popup after
		// 1 s.
		Quests.QEvent("look authors");
		game.Do("wait 1");
		Assert.Equal("You completed quest:\\nLook who made the game.", game.Show("P/PanelPopup/Anchor/Popup/Label"));
		Assert.Equal(6, Settings.crystals);
		// The go-to-animal button opens the team panel on the Tiger's page, priced 30.
		game.Do("send " + Chain + "3/ButtonGoToAnimal OnClick", "wait 0.3");
		Assert.True(game.Shown("P/PanelTeam"));
		Assert.Equal("30", game.Show("P/PanelTeam/AC/AnimalPlace/Buttons/ButtonBuy/PriceLabel"));
	}

	[Fact]
	public void M12_TutorialPagesFollowEachOther_TheLastClosesIt_EachOpeningStartsOnTheFirst()
	{
		Game game = Game.Start();
		// Going through twice proves that the second opening starts again on the first page.
		for (int i = 0; i < 2; i++)
		{
			game.Do("send P/PanelHome/ATL/ButtonHelp OnClick");
			Assert.True(game.Shown("P/PanelStudy/Texture1"));
			Assert.False(game.Shown("P/PanelStudy/Texture2"));
			game.Do("send P/PanelStudy/Texture1 OnClick");
			Assert.True(game.Shown("P/PanelStudy/Texture2"));
			Assert.False(game.Shown("P/PanelStudy/Texture1"));
			game.Do("send P/PanelStudy/Texture2 OnClick");
			Assert.False(game.Shown("P/PanelStudy"));
		}
	}

	[Fact]
	public void M13_TestButtonsAddCashAndDeleteTheSave()
	{
		Game game = Game.Start();
		// The test buttons add 10000 coins and 100 crystals.
		game.Do("send P/PanelHome/Test/ButtonAddCoins OnClick", "send P/PanelHome/Test/ButtonAddCrystals OnClick");
		Assert.Equal("10000", game.Show("P/PanelHome/ATR/coinsLabel"));
		Assert.Equal("105", game.Show("P/PanelHome/ATR/crystalsLabel"));
		// Deleting the save brings cash back to first-launch values and clears quest slot 2's
		// number.
		game.Do("send P/PanelHome/Test/ButtonDeletePrefs OnClick");
		Assert.Equal(0, Settings.coins);
		Assert.Equal(5, Settings.crystals);
		Assert.Equal(0, Quests.quests[2].number);
		// What the next launch reads back is what the slots hold.
		Quests.Save();
		// The default of 1 makes the check fail unless Save really wrote the 0.
		Assert.Equal(0, PlayerPrefs.GetInt("Quest1Number", 1));
	}

	[Fact]
	public void M14_LinksMailAndTheRateMePromptOnTheSecondRun()
	{
		Game game = Game.Start();
		// The letter button opens a mail with the subject starting "Check this cool game"; the
		// three UIRoot messages each open their link.
		string said = game.Do("send P/PanelHome/ABL/ButtonLetter OnClick", "send UIRoot OpenFacebook", "send UIRoot OpenVk", "send UIRoot OpenGarvoNex");
		Assert.Contains("Etcetera: mail to @gmail.com: Check this cool game", said);
		Assert.Contains("Application.OpenURL: " + Settings.FacebookLink, said);
		Assert.Contains("Application.OpenURL: " + Settings.VkLink, said);
		Assert.Contains("Application.OpenURL: " + Settings.GarvoNexLink, said);
		// A 2000 m run before the reload brings the rate prompt on the next launch; it sets
		// RateMeState to 1, so the launch after that shows none.
		Settings.distanceRun = 2000;
		Application.LoadLevel("Run");
		Assert.Contains("Etcetera: review prompt Rate me!", game.Do("wait 0.1"));
		Assert.Equal(1, PlayerPrefs.GetInt("RateMeState"));
		Application.LoadLevel("Run");
		Assert.DoesNotContain("review prompt", game.Do("wait 0.1"));
	}

	[Fact]
	public void M15_BackKeyAsksToQuitOnHomeAndGoesHomeElsewhere()
	{
		Game game = Game.Start();
		// Escape from the shop goes home, closes the shop and puts the shop icon sprite back.
		game.Do("send P/PanelLowButtons/AB/ButtonShop OnClick", "key escape");
		Assert.True(game.Shown("P/PanelHome"));
		Assert.False(game.Shown("P/PanelShop"));
		Assert.Equal("ShopIcon", Game.Get<UISlicedSprite>("P/PanelLowButtons/AB/ButtonShop/Icon").spriteName);
		// Escape on the home screen asks to quit; confirming calls Application.Quit and sets
		// Host.quit.
		game.Do("key escape");
		Assert.True(game.Shown("P/PanelQuitConfirm"));
		Assert.Contains("Application.Quit", game.Do("send P/PanelQuitConfirm/ButtonQuit OnClick"));
		Assert.True(Host.quit);
	}

	[Fact]
	public void M16_AnalyticsAndTheBannerAtHomeOnly_GameCenterHeldBack()
	{
		Game game = Game.Start();
		Assert.Contains("Flurry: start session", game.Output);
		// The banner is hidden away from home and shown again on return.
		Assert.Contains("AdMob: banner hidden", game.Do("send P/PanelLowButtons/AB/ButtonShop OnClick"));
		Assert.Contains("AdMob: banner shown", game.Do("key escape"));
		// 1000 coins buy the first magnet upgrade, which logs Buy_Upgrade_Magnet_1.
		Settings.ChangeCoins(1000);
		Assert.Contains("Flurry: event Buy_Upgrade_Magnet_1", game.Do("send P/PanelLowButtons/AB/ButtonShop OnClick", "send " + Row + "1 OnClick", "send " + Row + "1/ItemsForHide/ButtonBuy OnClick"));
		// Checking records after a 100 m run prints nothing from Game Center.
		Settings.distanceRun = 100;
		Settings.CheckForAllRecords();
		Assert.DoesNotContain("GameCenter", game.Output);
	}

	[Fact]
	public void M17_TipsComeInTurn()
	{
		Game.Start();
		// Six calls: the sixth equals the first, so the tips come round every five.
		string[] tips = { TipsManager.GetNextTip(), TipsManager.GetNextTip(), TipsManager.GetNextTip(), TipsManager.GetNextTip(), TipsManager.GetNextTip(), TipsManager.GetNextTip() };
		Assert.StartsWith("Run onto a jumper", tips[0]);
		Assert.StartsWith("Open Boxes", tips[3]);
		Assert.StartsWith("Press left or right", tips[4]);
		Assert.Equal(tips[0], tips[5]);
	}
}
