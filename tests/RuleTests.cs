/*
 * Checks the rules below the menus: pooling, quest and achievement bookkeeping, the runner's lanes
 * and collisions, coin pickup, new-life prices, scenario rows laid as track, and the records list.
 * Most facts start a run and clear the laid track with Game.ClearTrack, so only what Game.Ahead
 * lays in front of the runner is met, then move time on with wait commands. Game.Ghost is used
 * where the runner must pass things untouched.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void Pools_TakeBackATileLeftBehindTheCamera_AndSkipWhatWasDestroyed()
	{
		Game game = Game.Start();
		// A tile spawned at z 40 and moved back to -40, behind the camera, is deactivated within a
		// frame, and the next spawn hands the same object back at the new position.
		Breed.Pool tiles = Breed.Instance().Get("Tile0101_0");
		GameObject tile = tiles.Spawn(new Vector3(0, 0, 40), Quaternion.identity);
		game.Do("wait 0.1");
		tile.transform.position = new Vector3(0, 0, -40);
		game.Do("wait 0.1");
		Assert.False(tile.activeSelf);
		Assert.Same(tile, tiles.Spawn(new Vector3(0, 0, 60), Quaternion.identity));
		Assert.True(tile.activeSelf);
		Assert.Equal(new Vector3(0, 0, 60), tile.transform.position);

		Breed.Pool pool = Breed.Instance().Get("Jumper");
		GameObject jumper = pool.Spawn(new Vector3(3, 0, 40), Quaternion.identity);
		Assert.Equal("Jumper(Clone)", jumper.name);
		// DestroyThing alone leaves a pooled jumper active; with true it deactivates it for reuse.
		UtilsCR.DestroyThing(jumper);
		Assert.True(jumper.activeSelf);
		UtilsCR.DestroyThing(jumper, true);
		Assert.False(jumper.activeSelf);
		UtilsCR.DestroyObj(pool.Spawn(Vector3.zero, Quaternion.identity));
		// After Object.Destroy the pool must skip the dead entry: the next spawn is a live object
		// other than the destroyed one, and Assert.True relies on Unity's object-to-bool
		// conversion.
		Object.Destroy(jumper);
		game.Do("wait 0.1");
		GameObject fresh = pool.Spawn(Vector3.zero, Quaternion.identity);
		Assert.True(fresh);
		Assert.NotSame(jumper, fresh);
	}

	[Fact]
	public void Quests_AwardsAndSkipPricesComeFromTheFile_ASkipInCrystalsTakesCrystals()
	{
		Game game = Game.Start();
		// Each award and skip pair holds one real value and -1 for the other currency: quest 2
		// pays 1 crystal and its skip costs 100 coins.
		Assert.Equal(-1, Quests.quests[2].goldAward);
		Assert.Equal(1, Quests.quests[2].goldQuestAward);
		Assert.Equal(100, Quests.quests[2].goldSkip);
		Assert.Equal(-1, Quests.quests[2].goldQuestSkip);
		// Completing the authors quest brings the magnet upgrade quest into slot 2, skippable for
		// 3 crystals.
		Quests.QEvent("look authors");
		Assert.Equal("upgrade magnet", Quests.quests[2].qEvent);
		Assert.Equal(3, Quests.quests[2].goldQuestSkip);
		Assert.Equal(-1, Quests.quests[2].goldSkip);
		game.Do("send P/PanelHome/ATL/ButtonQuests OnClick", "wait 0.3");
		// The skip shows the crystal icon and leaves 6 - 3 crystals: 5 at start, 1 for the authors
		// quest, 3 paid.
		Assert.Equal("GoldQuest", Game.Get<UISlicedSprite>("P/PanelQuest/AT/chainPanel/quest2/ButtonSkip/currencySkipIcon").spriteName);
		game.Do("send P/PanelQuest/AT/chainPanel/quest2/ButtonSkip OnClick", "wait 1");
		Assert.Equal(6 - 3, Settings.crystals);
		Assert.Equal(0, Settings.coins);
		Assert.Equal("use box", Quests.quests[0].qEvent);
	}

	[Fact]
	public void Quests_AnUpgradeAlreadyReachedCompletesAtOnce_ThenThePoolGivesEventsNoSlotHolds()
	{
		Game.Start();
		// The magnet is upgraded before any quest asks for it, so the upgrade quest that takes
		// slot 2 is already met and completes at once.
		Settings.ChangeCoins(1000);
		Settings.IncreaseBonusLevel("Magnet");
		Quests.QEvent("look authors");
		Assert.Equal("use box", Quests.quests[2].qEvent);
		Assert.Equal(2, Settings.questCompleted);
		// 5 starting crystals, plus 1 for the authors quest, plus 2 for the upgrade quest.
		Assert.Equal(5 + 1 + 2, Settings.crystals);
		// Thirty forced completions of slot 1 check that a new quest never repeats an event
		// already held by another slot.
		for (int i = 0; i < 30; i++)
		{
			Quests.Complete(1, true);
			Assert.Equal(3, new HashSet<string> { Quests.quests[0].qEvent, Quests.quests[1].qEvent, Quests.quests[2].qEvent }.Count);
		}
		Assert.Equal(1, Quests.quests[1].type);
	}

	[Fact]
	public void Quests_InOneRunProgressStartsOverEachRun_ABonusRunPastCountsOnceAsSkipped_ATakenOneStartsOver()
	{
		Game game = Game.Start();
		// Slot 0 becomes a one-run distance quest, and slot 1 a quest on bonuses skipped in a row,
		// goal 3.
		Quests.quests[0].text = "run distance 2000 inonerun";
		Quests.quests[0].qEvent = "run distance";
		Quests.quests[1].text = "diff skipbonusinrow 3";
		Quests.quests[1].qEvent = "diff skipbonusinrow";
		game.StartRun();
		Game.ClearTrack();
		game.Do("wait 1.1");
		var things = (List<GameObject>)Game.Field(Game.Logic, "listOfAllThings");
		// After 1.1 s the run is going; a magnet and a box are laid 3 units to the side, so the
		// runner passes both without taking them.
		GameObject listed = Game.Ahead("Magnet", 5, 0.5f), unlisted = Game.Ahead("Box", 5, 0.5f);
		listed.transform.position += new Vector3(3, 0, 0);
		unlisted.transform.position += new Vector3(3, 0, 0);
		// Only the magnet is added to listOfAllThings; the box is not, and it is gone once passed,
		// while slot 1 reaches 2.
		things.Add(listed);
		game.Do("wait 2");
		Assert.False(unlisted);
		Assert.Equal(2, Quests.quests[1].progress);
		// ClearInonerunProgress drops the one-run quest's 50 m to 0 and leaves the bonus-skip
		// count at 2.
		Quests.QEvent("run distance", 50);
		Quests.ClearInonerunProgress();
		Assert.Equal(0, Quests.quests[0].progress);
		Assert.Equal(2, Quests.quests[1].progress);
		// A big coin laid in the runner's own lane is run into, which sets slot 1 back to 0.
		things.Add(Game.Ahead("BigCoin", 3, 0.5f));
		game.Do("wait 2");
		Assert.Equal(0, Quests.quests[1].progress);
	}

	[Fact]
	public void Achievements_CountByType_CompleteOnScoreOrOnTheirUnlock()
	{
		Game.Start();
		// Coin events of 60 and 40 reach the first coin achievement's 100 and save its complete
		// flag; the next one is not yet complete.
		Achievements.AEvent("collect coin", 1, 60);
		Achievements.AEvent("collect coin", 1, 40);
		Assert.True(Achievements.achivs[0].complete);
		Assert.False(Achievements.achivs[1].complete);
		Assert.Equal(1, PlayerPrefs.GetInt("Achievement collect coin 100 Complete"));
		Achievements.AEvent("collect coin", 1, 50);
		// SaveOftenProgress is called before the coin total of 150 is read under type 1; the
		// magnet progress of type 3 is found saved without that call.
		Achievements.SaveOftenProgress();
		Assert.Equal(150, PlayerPrefs.GetInt("Achievement 1 Progress"));
		Achievements.AEvent("collect magnet", 3, 4);
		Assert.Equal(4, PlayerPrefs.GetInt("Achievement 3 Progress"));
		// Type 101 with 1 completes achievement 13 but not 14; unlocking animal0005 with type 103
		// completes 16 but not 15.
		Achievements.AEvent("upgrade allbonuses", 101, 1);
		Assert.True(Achievements.achivs[13].complete);
		Assert.False(Achievements.achivs[14].complete);
		Achievements.AEvent("unlock animal0005", 103);
		Assert.False(Achievements.achivs[15].complete);
		Assert.True(Achievements.achivs[16].complete);
	}

	[Fact]
	public void Runner_SpeedIsClampedButCanStop_LanesEndAtTheSides()
	{
		// The setter clamps to 10..50 but lets 0 through, so the runner can stop; Game.Start
		// afterwards puts the static back.
		Character.CharSpeed = 5;
		Assert.Equal(10, Character.CharSpeed);
		Character.CharSpeed = 60;
		Assert.Equal(50, Character.CharSpeed);
		Character.CharSpeed = 0;
		Assert.Equal(0, Character.CharSpeed);

		Game game = Game.Start();
		game.StartRun();
		Game.Ghost();
		// A left press in the first half second of the run leaves the runner at x 0.
		game.Do("send UIRoot/Camera/leftright/ButtonLeft OnPress true", "wait 0.5");
		Assert.Equal(0, Game.Runner.position.x);
		// After 0.6 s more, two left presses take the runner only to -3, the side lane, and a
		// right then a left press ends there again.
		game.Do("wait 0.6", "send UIRoot/Camera/leftright/ButtonLeft OnPress true", "send UIRoot/Camera/leftright/ButtonLeft OnPress true", "wait 0.5");
		Assert.Equal(-3, Game.Runner.position.x);
		game.Do("send UIRoot/Camera/leftright/ButtonRight OnPress true", "send UIRoot/Camera/leftright/ButtonLeft OnPress true", "wait 0.5");
		Assert.Equal(-3, Game.Runner.position.x);
	}

	[Fact]
	public void Runner_ASideTouchIsForgiven_AShieldTakesOneHit_ThenTouchesCrash()
	{
		Game game = Game.Start();
		game.StartRun();
		Game.ClearTrack();
		game.Do("wait 1.1");
		// A rock half a lane to the left is clipped while moving left; the side touch is forgiven
		// and the move to -3 completes.
		Game.Ahead("Rock", 3).transform.position += new Vector3(-1.5f, 0, 0);
		game.Do("send UIRoot/Camera/leftright/ButtonLeft OnPress true", "wait 0.4");
		Assert.False(Game.Crashed);
		Assert.Equal(-3, Game.Runner.position.x);
		// A shield taken first absorbs the next stone met head on.
		Game.Ahead("Shield", 2, 0.5f);
		game.Do("wait 0.3");
		Game.Ahead("Stone", 2);
		game.Do("wait 0.3");
		Assert.False(Game.Crashed);
		// With the shield used up, a rock half a lane to the right clipped while moving right
		// crashes the runner.
		Game.Ahead("Rock", 3).transform.position += new Vector3(1.5f, 0, 0);
		game.Do("send UIRoot/Camera/leftright/ButtonRight OnPress true", "wait 0.4");
		Assert.True(Game.Crashed);
	}

	[Fact]
	public void Runner_ATwoLaneBarrierForgivesATouchFromItsSide_HeadOnItCrashes()
	{
		Game game = Game.Start();
		Quests.quests[0].qEvent = "death bar2";
		game.StartRun();
		Game.ClearTrack();
		// The runner moves to x 3 first; the two-lane barrier shifted 4.5 left is touched from its
		// side on the move to 0, which is forgiven.
		game.Do("wait 1.1", "send UIRoot/Camera/leftright/ButtonRight OnPress true", "wait 0.4");
		Game.Ahead("Barrier2", 3).transform.position += new Vector3(-4.5f, 0, 0);
		game.Do("send UIRoot/Camera/leftright/ButtonLeft OnPress true", "wait 0.4");
		Assert.False(Game.Crashed);
		Assert.Equal(0, Game.Runner.position.x);
		// A second barrier 1.5 to the right, with its first child named Right2, is met head on and
		// crashes, counting one for the bar2 death quest.
		GameObject right = Game.Ahead("Barrier2", 3);
		right.transform.position += new Vector3(1.5f, 0, 0);
		right.transform.GetChild(0).name = "Right2";
		game.Do("wait 0.4");
		Assert.True(Game.Crashed);
		Assert.Equal(1, Quests.quests[0].progress);
	}

	[Fact]
	public void Runner_MissingTheJumperDrownsInTheRiver_EvenWithAShield()
	{
		Game game = Game.Start();
		game.StartRun();
		Game.ClearTrack();
		game.Do("wait 1.1");
		Game.Ahead("Shield", 2, 0.5f);
		game.Do("wait 0.3");
		// A river tile laid 20 ahead with no jumper drowns the runner despite the shield and
		// completes achievement 10.
		Game.Ahead("RiverTile", 20);
		game.Do("wait 1");
		Assert.True(Game.Crashed);
		Assert.True(Achievements.achivs[10].complete);
	}

	[Fact]
	public void Coins_AreTakenInsideTheWindowOnly_AndDroppedWhenPassed()
	{
		Game game = Game.Start();
		game.StartRun();
		Game.ClearTrack();
		game.Do("wait 1.1");
		var coins = (List<GameObject>)Game.Field(Game.Logic, "collectiblesOnLevel");
		// One coin 1.2 off the lane at height 0.7, one in the lane at 1.9 and one at 1.4; after
		// 1.5 s all are passed, the list is empty and exactly one coin was counted.
		GameObject wide = Game.Ahead("Coin", 4, 0.7f), high = Game.Ahead("Coin", 8, 1.9f), near = Game.Ahead("Coin", 12, 1.4f);
		wide.transform.position += new Vector3(1.2f, 0, 0);
		coins.AddRange(new[] { wide, high, near });
		game.Do("wait 1.5");
		Assert.False(near.activeSelf);
		Assert.False(wide.activeSelf);
		Assert.Empty(coins);
		Assert.Equal(1, Settings.coinsRun);
	}

	[Fact]
	public void NewLives_CostMoreEachTime_TheFifthInCrystals()
	{
		Game game = Game.Start();
		Settings.ChangeCrystals(10);
		game.StartRun();
		Game.ClearTrack();
		// A newLifeNumber of 4 makes the next life the fifth, priced in crystals: 3 of the 15,
		// leaving 12.
		Game.Logic.newLifeNumber = 4;
		game.Do("wait 1");
		// A stone 2 ahead crashes the runner, and 2.5 s later the new-life panel is up.
		Game.Ahead("Stone", 2);
		game.Do("wait 2.5");
		Assert.Equal("3", game.Show("P/PanelNewLife/AC/PriceLabel"));
		Assert.Equal("GoldQuest", Game.Get<UISprite>("P/PanelNewLife/AC/CurrencyIcon").spriteName);
		game.Do("send P/PanelNewLife/AC/ButtonNewLife OnClick");
		Assert.Equal(12, Settings.crystals);
		Assert.Equal(4, Game.Logic.newLifeNumber);
	}

	[Fact]
	public void Track_ScenarioRowsBecomeCoinsAndObstaclesOnTheirLanes()
	{
		Game game = Game.Start();
		game.StartRun();
		Game.Ghost();
		Game.ClearTrack();
		// Each row is a distance then three lane cells; rows 1 and 6 lie 5 apart, so the stone
		// lies 5 × 4.092 units beyond the first coin.
		ParseScenario.Sceneries = new[] { "// test\n1 1 0 -1\n6 0 s 0\n11 r 0 0\n15 0 0 i\n20 t 0 0" };
		// Generation is switched back on, numIn4 is set to 4, magnets are off and lastGenFood is
		// 10 ahead, so the scenario is laid within 0.2 s.
		Game.Logic.notGenFood = false;
		Game.SetField(Game.Logic, "numIn4", 4);
		Game.SetField(Game.Logic, "magnetOnLocation", false);
		Game.SetField(Game.Logic, "lastGenFood", Game.Runner.position.z + 10);
		game.Do("wait 0.2");
		var coins = (List<GameObject>)Game.Field(Game.Logic, "collectiblesOnLevel");
		var things = (List<GameObject>)Game.Field(Game.Logic, "listOfAllThings");
		Assert.Equal(new[] { -3f, 3f, 1.5f }, coins.GetRange(0, 3).ConvertAll(c => c.transform.position.x).ToArray());
		Assert.Equal(coins[0].transform.position.z + 4.092f * 5, things[0].transform.position.z, 2);
		Assert.Equal("Stone(Clone)", things[0].name);
		Assert.Equal(0, things[0].transform.position.x);
		// The r cell gives a two-lane barrier whose child is Left2 at x -1.5, the s cell a stone
		// in the middle, the i cell a Slider at 3 and the t cell a Barrier3.
		Assert.Equal("Left2", things[1].transform.GetChild(0).name);
		Assert.Equal(-1.5f, things[1].transform.position.x);
		Assert.Equal("Slider(Clone)", things[2].name);
		Assert.Equal(3, things[2].transform.position.x);
		Assert.Equal("Barrier3(Clone)", things[3].name);

		// A river row met with nothing tracked, as after a headstart or a new life, lays the river.
		Game.ClearTrack();
		ParseScenario.Sceneries = new[] { "// river\n2 a 0 0\n20 0 0 0" };
		Game.Logic.notGenFood = false;
		// A lastRiver of -1000 leaves no river tracked; the a row then lays the river past the
		// runner, and only jumpers are listed.
		Game.Logic.lastRiver = -1000;
		Game.SetField(Game.Logic, "numIn4", 4);
		Game.SetField(Game.Logic, "lastGenFood", Game.Runner.position.z + 10);
		game.Do("wait 0.2");
		Assert.True(Game.Logic.lastRiver > Game.Runner.position.z);
		Assert.NotEmpty(things);
		Assert.All(things, t => Assert.Equal("Jumper(Clone)", t.name));
	}

	[Fact]
	public void Records_ListRunsAndTotals_TheFavouriteAnimalByName()
	{
		Game game = Game.Start();
		// A 321 m run becomes the first record; Game Center's logo shows on row 1 but not row 4,
		// the favourite animal row reads Gorilla and row 11 is Boxes Opened.
		Settings.distanceRun = 321;
		Settings.CheckForAllRecords();
		Settings.CheckForFavoriteAnimal();
		game.Do("send P/PanelLowButtons/AB/ButtonSettings OnClick", "send P/PanelSettings/ATL/PanelTabButtons/ButtonTab2 OnClick");
		Transform grid = Host.FindAny(Game.P + "/PanelSettings/ACTabs/Tab2/Slider/Grid").transform;
		string Body(int i) { return grid.GetChild(i).FindChild("BodyLabel").GetComponent<UILabel>().text; }
		string Title(int i) { return grid.GetChild(i).FindChild("TitleLabel").GetComponent<UILabel>().text; }
		Assert.Equal("321", Body(0));
		Assert.Equal("Total Distance", Title(1));
		Assert.True(grid.GetChild(1).FindChild("GCLogo").gameObject.activeSelf);
		Assert.False(grid.GetChild(4).FindChild("GCLogo").gameObject.activeSelf);
		Assert.Equal("Favorite Animal", Title(6));
		Assert.Equal("Gorilla", Body(6));
		Assert.Equal("Boxes Opened", Title(11));
	}
}
