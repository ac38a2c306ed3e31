/*
 * xUnit tests that drive a live game through the Game harness. Each test starts a fresh game with
 * Game.Start, begins a run with StartRun, then sends scripted commands through Do, either "send
 * path Message" or "wait seconds". Each check reads back Settings, Character, PlayerPrefs or a UI
 * label found by its path. Most tests call Game.Ghost or Game.ClearTrack and then place named
 * items with Game.Ahead. Private lists and flags of the level logic are read by field name through
 * Game.Field.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RunTests
{
	[Fact]
	public void R1_TheRunStartsAfterTheTutorial_TrackIsLaidAndTheLabelsFollow()
	{
		Game game = Game.Start();
		// The run button first shows the study panel; StartRun is still needed before the run
		// begins.
		game.Do("send P/PanelLowButtons/ButtonRun OnClick");
		Assert.True(game.Shown("P/PanelStudy"));
		game.StartRun();
		Assert.True(Settings.runStarted);
		// Speed starts at 12. At roughly 12 units a second, two seconds cover about 24, inside the
		// 20 to 28 window, and the speed has risen by then.
		Assert.InRange(Character.CharSpeed, 12, 12.1f);
		game.Do("wait 2");
		Assert.InRange(Game.Runner.position.z, 20, 28);
		Assert.True(Character.CharSpeed > 12);
		// The label has its trailing "m" stripped. Its value may trail the runner's Z by up to 2
		// but never pass it.
		Assert.InRange(int.Parse(game.Show("P/PanelRun/ATR/LabelDistance").TrimEnd('m')), (int)Character.Z - 2, (int)Character.Z);
		Assert.NotEmpty((List<GameObject>)Game.Field(Game.Logic, "collectiblesOnLevel"));
		Assert.NotEmpty((List<GameObject>)Game.Field(Game.Logic, "listOfAllThings"));
		Assert.NotNull(Host.FindAny("Tile0101_0(Clone)"));
		Assert.True(Game.Get<UISlider>("P/PanelRun/ATL/ProgressBarDistance").sliderValue > 0);
		Assert.Equal("5000", game.Show("P/PanelRun/ATL/ProgressBarDistance/end"));
	}

	[Fact]
	public void R2_EachPressMovesOneLane_ASecondPressIsQueued()
	{
		Game game = Game.Start();
		game.StartRun();
		Game.Ghost();
		game.Do("wait 1", "send UIRoot/Camera/leftright/ButtonLeft OnPress true", "wait 0.5");
		// One left press moves one lane, from 0 to -3. A second left press from -3 has no lane to
		// reach and leaves x unchanged.
		Assert.Equal(-3, Game.Runner.position.x);
		game.Do("send UIRoot/Camera/leftright/ButtonLeft OnPress true", "wait 0.5");
		Assert.Equal(-3, Game.Runner.position.x);
		// Two right presses sent back to back carry the runner two lanes, from -3 to 3. The second
		// press is therefore held until the first move ends, not dropped.
		game.Do("send UIRoot/Camera/leftright/ButtonRight OnPress true", "send UIRoot/Camera/leftright/ButtonRight OnPress true", "wait 0.5");
		Assert.Equal(3, Game.Runner.position.x);
	}

	[Fact]
	public void R3_ACoinInTheRunnersLaneIsTaken()
	{
		Game game = Game.Start();
		game.StartRun();
		Game.Ghost();
		game.Do("wait 1");
		var coins = (List<GameObject>)Game.Field(Game.Logic, "collectiblesOnLevel");
		GameObject coin = coins[0];
		// Puts the runner in the coin's lane 3 units short of it. At about 12 units a second, 0.3
		// s covers about 3.6 units, enough to reach it.
		Game.Runner.position = new Vector3(coin.transform.position.x, 0, coin.transform.position.z - 3);
		game.Do("wait 0.3");
		Assert.False(coin.activeSelf);
		Assert.Equal("1", game.Show("P/PanelRun/ATR/LabelCoins"));
		// The single coin also counts toward the first quest, the first achievement and the
		// running total in RecordsTotal[1].
		Assert.Equal(1, Quests.quests[0].progress);
		Assert.Equal(1, Achievements.achivs[0].progress);
		Assert.Equal(1, Settings.RecordsTotal[1]);
	}

	[Fact]
	public void R4_BonusesMet_MagnetJetpackShieldBigCoinBox()
	{
		Game game = Game.Start();
		game.StartRun();
		Game.ClearTrack();
		game.Do("wait 1");
		Game.Ahead("Magnet", 2, 0.5f);
		game.Do("wait 0.3");
		Assert.True(Settings.magneted);
		Transform icons = Host.FindAny(Game.P + "/PanelRun/AR/PlaceForIcons").transform;
		// The active bonus appears as the first child of PlaceForIcons, with the sprite named
		// after the bonus.
		Assert.Equal("Magnet", icons.GetChild(0).FindChild("Icon").GetComponent<UISlicedSprite>().spriteName);
		game.Do("wait 1");
		// The icon's slider drains while the magnet lasts. About 1.3 s in it sits between 0.6 and
		// 0.85, and after about 5.3 s the magnet is off.
		Assert.InRange(icons.GetChild(0).GetComponent<UISlider>().sliderValue, 0.6f, 0.85f);
		game.Do("wait 4");
		Assert.False(Settings.magneted);

		Game.Ahead("BigCoin", 2, 0.5f);
		game.Do("wait 0.3");
		// One big coin is worth 25 run coins.
		Assert.Equal(25, Settings.coinsRun);
		Game.Ahead("Box", 2, 0.5f);
		game.Do("wait 0.3");
		Assert.Equal(1, Settings.GetItemAmount("Box"));

		Game.Ahead("Shield", 2, 0.5f);
		game.Do("wait 0.3");
		Game.Ahead("Stone", 2);
		game.Do("wait 0.3");
		// With the shield taken, hitting a Stone neither crashes the runner nor drops its speed
		// below 10.
		Assert.False(Game.Crashed);
		Assert.True(Character.CharSpeed > 10);

		Game.Ahead("Jetpack", 2, 0.5f);
		game.Do("wait 0.3");
		Assert.True(Settings.jetpacked);
		// The jetpack lifts the runner to height 2.5 and holds speed near 30. It spawns coins
		// above height 3, and after six more seconds the runner is back on the ground.
		Assert.Equal(2.5f, Game.Runner.position.y);
		Assert.InRange(Character.CharSpeed, 30, 30.1f);
		var coins = (List<GameObject>)Game.Field(Game.Logic, "collectiblesOnLevel");
		Assert.Contains(coins, c => c.transform.position.y > 3);
		game.Do("wait 6");
		Assert.False(Settings.jetpacked);
		Assert.Equal(0, Game.Runner.position.y);
	}

	[Fact]
	public void R5_JumpersCarryOverLowBarriers_SlidersUnderHighOnes()
	{
		Game game = Game.Start();
		game.StartRun();
		Game.ClearTrack();
		game.Do("wait 1");
		// The jumper comes before the low barrier, so the runner is already airborne when it
		// reaches the barrier.
		Game.Ahead("Jumper", 2);
		Game.Ahead("Barrier3", 6);
		game.Do("wait 0.3");
		Assert.True(Game.Runner.position.y > 0);
		game.Do("wait 1.5");
		Assert.False(Game.Crashed);
		Assert.Equal(0, Game.Runner.position.y);
		Game.Ahead("Slider", 2);
		Game.Ahead("upBarrier", 6);
		game.Do("wait 1");
		Assert.False(Game.Crashed);
		game.Do("wait 1");
		// Without a slider in front, an upBarrier crashes the runner.
		Game.Ahead("upBarrier", 3);
		game.Do("wait 0.5");
		Assert.True(Game.Crashed);
	}

	[Fact]
	public void R6_ACrashEndsTheRunOrOffersANewLifeWhenItCanBePaid()
	{
		Game game = Game.Start();
		game.StartRun();
		Game.ClearTrack();
		Game.Ahead("Stone", 2);
		game.Do("wait 0.5");
		Assert.True(Game.Crashed);
		Assert.Equal(0, Character.CharSpeed);
		// With no coins to pay for a new life, the end menu appears about 1.7 s after the crash
		// and the run flag is cleared.
		game.Do("wait 1.7");
		Assert.True(game.Shown("P/PanelEndMenu"));
		Assert.False(Settings.runStarted);

		// Gives 2500 coins against the 2000 price, so buying a life leaves 500.
		Settings.ChangeCoins(2500);
		game.StartRun();
		Game.ClearTrack();
		game.Do("wait 1");
		Game.Ahead("Rock", 2);
		game.Do("wait 2.2");
		Assert.True(game.Shown("P/PanelNewLife"));
		Assert.Equal("2000", game.Show("P/PanelNewLife/AC/PriceLabel"));
		// The game is frozen while the new-life offer is shown.
		Assert.Equal(0, Time.timeScale);
		game.Do("send P/PanelNewLife/AC/ButtonNewLife OnClick", "wait 0.5");
		Assert.Equal(500, Settings.coins);
		Assert.False(Game.Crashed);
		Assert.True(Character.CharSpeed > 10);
		Assert.False(game.Shown("P/PanelNewLife"));
		// newLifeNumber counts the lives bought in this run.
		Assert.Equal(1, Game.Logic.newLifeNumber);
	}

	[Fact]
	public void R6_TheBunnysFirstNewLifeIsFree()
	{
		Game game = Game.Start();
		// Unlocks and selects animal (0, 4) through its preference key. Its first new life is
		// free, so coins stay at 0.
		PlayerPrefs.SetInt("IsAnimal0004Unlocked", 1);
		Settings.SelectAnimal(0, 4);
		game.StartRun();
		Game.ClearTrack();
		Game.Ahead("Stone", 2);
		game.Do("wait 2.5");
		Assert.Equal(Settings.NewLifeTextFree, game.Show("P/PanelNewLife/AC/TextLabel"));
		game.Do("send P/PanelNewLife/AC/ButtonNewLife OnClick", "wait 0.5");
		Assert.Equal(0, Settings.coins);
		Assert.False(Game.Crashed);
	}

	[Fact]
	public void R7_TheEndOfTheRunSavesItAndTheReloadedSceneShowsIt()
	{
		Game game = Game.Start();
		Settings.ChangeCoins(2000);
		game.StartRun();
		Game.ClearTrack();
		game.Do("wait 3");
		((List<GameObject>)Game.Field(Game.Logic, "collectiblesOnLevel")).Add(Game.Ahead("Coin", 2, 0.7f));
		game.Do("wait 0.5");
		Game.Ahead("Stone", 2);
		game.Do("wait 2.5", "send P/PanelNewLife/AC/ButtonEnd OnClick", "wait 0.1");
		Assert.True(game.Shown("P/PanelEndMenu"));
		Assert.Equal("End of the run", game.Show("P/PanelEndMenu/AC/TitleLabel"));
		int distance = Settings.Records[0];
		// About four seconds of running puts the distance between 40 and 60.
		Assert.InRange(distance, 40, 60);
		Assert.Equal(distance + " M", game.Show("P/PanelEndMenu/AC/Scores/Distance/Label"));
		Assert.Equal("1", game.Show("P/PanelEndMenu/AC/Scores/Golds/Label"));
		// Points are the distance plus 10 for the one coin. The coin total is 2000 plus the 1
		// collected, 2001.
		Assert.Equal(distance + 10 + " points", game.Show("P/PanelEndMenu/AC/Scores/Points/Label"));
		Assert.Equal("2001", game.Show("P/PanelEndMenu/ATR/coinsLabel"));
		Assert.Equal(distance, PlayerPrefs.GetInt("MaxRunnedDistance"));
		Assert.Equal(1, PlayerPrefs.GetInt("TotalRuns"));
		Assert.Equal(1, PlayerPrefs.GetInt("Quest0Progress"));
	}

	[Fact]
	public void R8_PauseFreezesTheRunAndResumesAfterACountdown_AsOftenAsThePlayerLikes()
	{
		Game game = Game.Start();
		game.StartRun();
		Game.ClearTrack();
		game.Do("wait 1");
		// Two rounds show that pausing and resuming can be repeated.
		for (int i = 0; i < 2; i++)
		{
			game.Do("send P/PanelRun/ATL/ButtonPause OnClick");
			float z = Game.Runner.position.z;
			Assert.True(game.Shown("P/PanelRun/ATL/MenuPause"));
			game.Do("wait 1");
			Assert.Equal(z, Game.Runner.position.z);
			game.Do("send P/PanelRun/ATL/MenuPause/ButtonResume OnClick");
			// The countdown starts at "3..." and shows "2..." after about a second.
			Assert.Equal("3...", game.Show("P/PanelRun/ATL/MenuPause/Countdown"));
			game.Do("wait 1.1");
			Assert.Equal("2...", game.Show("P/PanelRun/ATL/MenuPause/Countdown"));
			game.Do("wait 2");
			Assert.False(Settings.pause);
			Assert.False(game.Shown("P/PanelRun/ATL/MenuPause"));
			Assert.True(Game.Runner.position.z > z);
		}

		// SwitchPause is a second pause path. It shows PanelPause and sets the time scale to 0,
		// and its countdown label is empty once play resumes.
		game.Do("send UIRoot SwitchPause");
		Assert.True(game.Shown("P/PanelPause"));
		Assert.Equal(0, Time.timeScale);
		game.Do("send UIRoot SwitchPause");
		Assert.Equal("3...", game.Show("P/PanelRun/AC/PauseCountdown"));
		game.Do("wait 2.1");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("", game.Show("P/PanelRun/AC/PauseCountdown"));
	}

	[Fact]
	public void R9_AHeadstartFliesTheItemsDistance()
	{
		Game game = Game.Start();
		Settings.ChangeItemAmount("BigStart", 1);
		game.StartRun();
		string icon = "P/PanelRun/AR/PlaceForIcons/ItemIcon(Clone)";
		Assert.Equal("1", game.Show(icon + "/Amount"));
		// Using the one BigStart starts the headstart, lifts the runner to height 2.5 and sets the
		// item count to 0.
		game.Do("wait 1.2", "send " + icon + " OnClick", "wait 0.5");
		Assert.Equal(1, Settings.headstart);
		Assert.Equal(0, Settings.GetItemAmount("BigStart"));
		Assert.Equal(2.5f, Game.Runner.position.y);
		// Polls in 0.033 s steps, up to 90 times, about three seconds, for the first ring. It then
		// steers one lane toward the ring if the ring is not in the centre lane.
		for (int i = 0; i < 90 && Host.FindAny("Ring(Clone)") == null; i++) game.Do("wait 0.033");
		float x = Host.FindAny("Ring(Clone)").transform.position.x;
		if (x != 0) game.Do("send UIRoot/Camera/leftright/Button" + (x < 0 ? "Left" : "Right") + " OnPress true");
		game.Do("wait 3");
		Assert.True(Game.Get<AudioSource>("Animal/Sounds/Ring").isPlaying);
		game.Do("wait 10");
		Assert.Equal(1, Settings.headstart);
		game.Do("wait 8");
		Assert.Equal(0, Settings.headstart);
		// The headstart is still on about 13.7 s after activation and off by about 21.7 s, having
		// carried the runner past 2500.
		Assert.True(Character.Z > 2500);
	}

	/// <summary>
	/// Waits in one-second steps, at most 120 times. The final assert makes a condition that never
	/// holds fail the test.
	/// </summary>
	static void Until(Game game, System.Func<bool> reached)
	{
		for (int i = 0; i < 120 && !reached(); i++) game.Do("wait 1");
		Assert.True(reached());
	}

	[Fact]
	public void R10_RiversChangeTheZone_RunningObstaclesMeteoritesAndTheUfoFollow_TheUfoEndsTheLevel()
	{
		Game game = Game.Start();
		game.StartRun();
		Game.Ghost();
		game.Do("wait 1");
		Game.Skip(450);
		Until(game, () => Game.Logic.lastRiver > 450);
		// After the first river, the logic's changeSettings field holds 1.
		Assert.Equal(1, Game.Field(Game.Logic, "changeSettings"));
		Assert.True(Host.FindAny("RiverTile(Clone)") != null || Host.FindAny("RiverCaveTile_01(Clone)") != null);
		Until(game, () => Host.FindAny("Mammoth(Clone)") != null);
		Assert.NotNull(Host.FindAny("signROPrefab(Clone)"));
		Transform mammoth = Host.FindAny("Mammoth(Clone)").transform;
		float z = mammoth.position.z;
		game.Do("wait 0.5");
		// The mammoth runs toward the runner, so its z falls.
		Assert.True(mammoth.position.z < z);

		Game.Skip(2050);
		Until(game, () => Host.FindAny("Meteorite1x(Clone)") != null || Host.FindAny("Meteorite2x(Clone)") != null);
		Assert.NotNull(Host.FindAny("signFOPrefab(Clone)"));

		Game.Skip(4750);
		// The tiger unlock sets UnlockedNewAnimal, shows a Tiger under CollectedAnimal/Holder and
		// moves animalToCollect to 2. The level then ends with the new-animal title and the team
		// panel.
		Until(game, () => PlanetSettings.GetAnimalUnlock(0, 1));
		Assert.True(Settings.UnlockedNewAnimal);
		Assert.Equal("Tiger(Clone)", Host.FindAny("CollectedAnimal/Holder").transform.GetChild(0).name);
		Assert.Equal(2, Settings.animalToCollect);
		Until(game, () => game.Shown("P/PanelEndMenu"));
		Assert.Equal("You have unlocked new animal!!!", game.Show("P/PanelEndMenu/AC/TitleLabel"));
		Assert.True(game.Shown("P/PanelEndMenu/AC/ButtonsNewAnimal"));
		Assert.True(game.Shown("P/PanelTeam"));
	}
}
