/*
 * Builds the game's one scene from code as a tree of named placeholder objects carrying the game's
 * components, and fills the serialized fields the scripts read. Build makes the plugin managers,
 * the menus under UIRoot, the runner, the planet assets, the camera and the game logic, then fills
 * NewMenu with the runner and the menu prefabs. Every object comes from Go, which reuses an
 * existing child along a slash path before making one, so later calls can add to branches built
 * earlier. Objects handed to Prefab go to Host.Prefab and come back as transforms for prefab
 * fields, and many panels are deactivated once filled.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the "Run" scene as Unity would load it: every object the scripts find by name, path or
/// child index, and every prefab and serialized field they read, as blank placeholders with the
/// game's scripts attached. Prefabs are kept out of the scene until instantiated.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Path from the scene root to the portrait transform that BuildMenus fills; it must match the
	/// names given there.
	/// </summary>
	public const string P = "UIRoot/Camera/portrait";

	/// <summary>
	/// BuildMenus comes first because its root carries the NewMenu filled at the end. The runner
	/// must exist before the camera and the game logic, since both take its transform.
	/// </summary>
	public static void Build(string level)
	{
		// The plugin managers share one root. AdMobManagerCR, for one, sets its static Instance in
		// Awake, so it needs a live object here.
		GameObject plugins = Go(null, "Plugins");
		Add<IAPManagerCR>(plugins); Add<RateMeManager>(plugins); Add<GameCenterManagerCR>(plugins);
		Add<EtceteraMyManager>(plugins); Add<AdMobManagerCR>(plugins);
		Add<StoreKitEventListener>(plugins); Add<StoreKitGManager>(plugins);

		GameObject uiRoot = BuildMenus();
		GameObject animal = BuildRunner();
		BuildPlanets();
		BuildCamera(animal);
		BuildGameLogic(animal);

		NewMenu menu = uiRoot.GetComponent<NewMenu>();
		// Set finds fields by name at run time, so a renamed field makes this line throw rather
		// than fail to compile.
		Set(menu, "hero", animal.transform);
		Set(menu, "bonusIcon", BonusIcon());
		Set(menu, "itemIcon", ItemIcon());
		Set(menu, "achievementButton", AchievementEntry());
		Set(menu, "recordEntryButton", RecordEntry());
		menu.buyMoneyPrefab = BuyMoneyEntry();
		// Points at the Slider that BuildShop made under shop tab Panel2; renaming either side
		// leaves this null.
		menu.buyMoneyRoot = uiRoot.transform.FindChild("Camera/portrait/PanelShop/ACTabs/Panel2/Slider");

		GameObject ufo = Go(null, "Ufo");
		Add<Ufo>(ufo); Add<AudioSource>(ufo); Add<Animation>(ufo);
		Go(ufo.transform, "Beam").SetActive(false);
		// CollectedAnimal/Holder gets the same lift clip as the runner's PlaceForAnimal, so both
		// rise alike when UFOTakeAnimal plays.
		Lift(Add<Animation>(Go(Go(null, "CollectedAnimal").transform, "Holder")));
		Go(null, "PlaceForBox");
		GameObject loading = Go(null, "LoadingScreen");
		Add<GUITexture>(Go(loading.transform, "LoadingScreen1024")).enabled = false;
		Add<GUITexture>(Go(loading.transform, "LoadingScreen768")).enabled = false;
	}

	// ---- menus --------------------------------------------------------------------------------

	static GameObject BuildMenus()
	{
		GameObject uiRoot = Go(null, "UIRoot");
		// Far below the track, so that the menus' colliders never meet the runner's.
		uiRoot.transform.position = new Vector3(0, -1000, 0);
		Add<NewMenu>(uiRoot); Add<AudioSource>(uiRoot);
		GameObject uiCamera = Go(uiRoot.transform, "Camera");
		Add<Camera>(uiCamera); Add<UIViewport>(uiCamera);
		GameObject leftright = Go(uiCamera.transform, "leftright");
		Add<PressScreen>(Go(leftright.transform, "ButtonLeft"));
		Add<PressScreen>(Go(leftright.transform, "ButtonRight"));
		// Hiding the parent after building its children hides both touch buttons while their own
		// active flags stay set.
		leftright.SetActive(false);
		// Every panel below hangs from this transform, the one P names.
		Transform p = Go(uiCamera.transform, "portrait").transform;
		Add<UIPanel>(p.gameObject);

		// home
		Labels(p, "PanelHome/ATR/coinsLabel", "PanelHome/ATR/crystalsLabel");
		Go(p, "PanelHome/AR/PlaceForIcons");
		Add<ShowQuests>(Go(p, "PanelHome/ATL/ButtonQuests"));
		Add<ShowStudy>(Go(p, "PanelHome/ATL/ButtonHelp"));
		Add<AddManyCoins>(Go(p, "PanelHome/Test/ButtonAddCoins"));
		Add<AddManyCrystals>(Go(p, "PanelHome/Test/ButtonAddCrystals"));
		Add<DeletePrefs>(Go(p, "PanelHome/Test/ButtonDeletePrefs"));
		Add<LetterToFriend>(Go(p, "PanelHome/ABL/ButtonLetter"));

		// team
		Transform place = Go(p, "PanelTeam/AC/AnimalPlace").transform;
		Labels(place, "AnimalCollected");
		foreach (string button in new[] { "Buy", "Select", "Run" })
		{
			GameObject b = Go(place, "Buttons/Button" + button);
			Add<BuyOrSelectAnimal>(b);
			// Labels returns the label of its last path, here the only one, so its text can be set
			// in place.
			Labels(b.transform, "Label").text = button;
		}
		// ButtonBuy already exists from the loop, so Go finds it and only PriceLabel is new.
		Labels(place, "Buttons/ButtonBuy/PriceLabel");
		// One portrait button per name in PlanetSettings.animals0, from Button0 upward;
		// BuildPlanets walks the same array.
		for (int i = 0; i < PlanetSettings.animals0.Length; i++)
		{
			GameObject b = Go(p, "PanelTeam/AC/8Buttons/Button" + i);
			Add<ShowCreature>(b);
			Add<UISprite>(Go(b.transform, "AnimalPic"));
		}
		Add<AnimalInTeam>(Go(p, "PanelTeam/AC/AnimalTouch"));
		Labels(p, "PanelTeam/AT/Text/AnimalText");
		Go(p, "PanelTeam/ATL/PanelTabButtons");
		Go(p, "PanelTeam").SetActive(false);

		BuildShop(p);
		BuildSettings(p);

		// low buttons
		foreach (string panel in new[] { "Team", "Shop", "Settings" })
		{
			GameObject b = Go(p, "PanelLowButtons/AB/Button" + panel);
			Add<SwitchPanel>(b);
			Add<UISlicedSprite>(Go(b.transform, "Icon")).spriteName = panel + "Icon";
		}
		GameObject run = Go(p, "PanelLowButtons/ButtonRun");
		// The low Run button carries the same BuyOrSelectAnimal as the team panel's Run button.
		Add<BuyOrSelectAnimal>(run);
		Labels(run.transform, "Label").text = "Run";

		// end of the run
		Labels(p, "PanelEndMenu/AC/Scores/Points/Label", "PanelEndMenu/AC/Scores/Golds/Label", "PanelEndMenu/AC/Scores/Distance/Label",
			"PanelEndMenu/AC/TitleLabel", "PanelEndMenu/ATR/coinsLabel", "PanelEndMenu/ATR/crystalsLabel");
		Go(p, "PanelEndMenu/AC/AnimalPlace");
		Go(p, "PanelEndMenu/AC/ButtonsNewAnimal").SetActive(false);
		Go(p, "PanelEndMenu/AC/ButtonsOldAnimal").SetActive(false);
		Go(p, "PanelEndMenu").SetActive(false);

		// quests
		PanelQuestManager quests = Add<PanelQuestManager>(Go(p, "PanelQuest/AT/chainPanel"));
		// The quest card is built as a prefab and handed to the manager's questPrefab field, not
		// placed in the panel.
		Set(quests, "questPrefab", QuestCard());
		// Add returns the new component, so the object it sits on can be hidden in the same line.
		Add<ShowQuests>(Go(p, "PanelQuest/ATL/ButtonQuest")).gameObject.SetActive(false);
		Add<ShowQuests>(Go(p, "PanelQuest/ACBack/PanelQuestBackground")).gameObject.SetActive(false);

		// new life, loading, quit, shop question, tutorial, no network, popup
		Add<UISprite>(Go(p, "PanelNewLife/AC/CurrencyIcon"));
		Labels(p, "PanelNewLife/AC/TextLabel", "PanelNewLife/AC/PriceLabel", "PanelNewLife/ATR/TotalCoinsLabel");
		Add<NewLife>(Go(p, "PanelNewLife/AC/ButtonNewLife"));
		Add<LoadLevel>(Go(p, "PanelNewLife/AC/ButtonEnd"));
		Go(p, "PanelNewLife").SetActive(false);
		Go(p, "PanelLoading").SetActive(false);
		Add<QuitGame>(Go(p, "PanelQuitConfirm/ButtonQuit"));
		Go(p, "PanelQuitConfirm").SetActive(false);
		Go(p, "PanelAskShop/AC/1btn");
		Add<GoToShop>(Go(p, "PanelAskShop/AC/2btn/ButtonShop"));
		Labels(p, "PanelAskShop/AC/TextLabel");
		Go(p, "PanelAskShop").SetActive(false);
		for (int i = 1; i <= 2; i++)
		{
			GameObject page = Go(p, "PanelStudy/Texture" + i);
			Add<Study>(page);
			// Only the first study page starts shown, and the whole panel is hidden below.
			page.SetActive(i == 1);
		}
		Go(p, "PanelStudy").SetActive(false);
		Labels(p, "PanelNoNetwork/AC/TextLabel");
		Go(p, "PanelNoNetwork").SetActive(false);
		Labels(p, "PanelPopup/Anchor/Popup/Label");
		Go(p, "PanelPause").SetActive(false);
		Labels(p, "ButtonBox/AC/Label").text = "Open the Box!";
		Go(p, "ButtonBox").SetActive(false);

		// the run
		Transform bar = Add<UISlider>(Go(p, "PanelRun/ATL/ProgressBarDistance")).transform;
		Labels(bar, "end");
		Add<UISlicedSprite>(Go(bar, "animalRun"));
		Add<UISlicedSprite>(Go(bar, "animalCollecting"));
		Add<Pause>(Go(p, "PanelRun/ATL/ButtonPause"));
		Add<Pause>(Go(p, "PanelRun/ATL/MenuPause/ButtonResume"));
		Labels(p, "PanelRun/ATL/MenuPause/Countdown");
		Go(p, "PanelRun/ATL/MenuPause").SetActive(false);
		Labels(p, "PanelRun/ATR/LabelDistance", "PanelRun/ATR/LabelCoins", "PanelRun/AC/StartText", "PanelRun/AC/PauseCountdown");
		// FadeOutText goes on the same object as the FadeText label, found through the return
		// value of Labels.
		Add<FadeOutText>(Labels(p, "PanelRun/AC/FadeText").gameObject);
		Go(p, "PanelRun/AR/PlaceForIcons");
		Go(p, "PanelRun").SetActive(false);
		return uiRoot;
	}

	/// <summary>
	/// Fills the three shop tabs: Panel0 holds eight buy rows, Panel1 one card per planet, and
	/// Panel2's slider is left empty for NewMenu's buyMoneyRoot.
	/// </summary>
	static void BuildShop(Transform p)
	{
		Labels(p, "PanelShop/AT/Golds/coinsLabel", "PanelShop/AT/Golds/crystalsLabel", "PanelShop/goldQuestLabel");
		for (int i = 0; i < 3; i++)
		{
			Tab(p, "PanelShop", i);
			Go(p, "PanelShop/ACTabs/Panel" + i + "/Slider").AddComponent<UIDraggablePanel>();
			Add<UIScrollBar>(Go(p, "PanelShop/ACTabs/Panel" + i + "/ScrollBar"));
		}
		// five upgrades, then the three items
		for (int i = 1; i <= 8; i++)
		{
			GameObject row = Go(p, "PanelShop/ACTabs/Panel0/Slider/Item" + i);
			// Rows stack 150 units apart: Item1 sits at 0, Item2 at -150 and Item8 at -1050.
			row.transform.localPosition = new Vector3(0, -150 * (i - 1), 0);
			ShopButton button = Add<ShopButton>(row);
			Set(button, "lastButton", i == 8);
			BoxCollider box = Add<BoxCollider>(row);
			// Centred 75 below with a height of 150, the collider spans from the row's origin down
			// to -150, so each row's area ends where the next row begins. The background is scaled
			// to the same 600 by 150.
			box.center = new Vector3(0, -75, 0);
			box.size = new Vector3(600, 150, 1);
			Go(row.transform, "Background").transform.localScale = new Vector3(600, 150, 1);
			Labels(row.transform, "ItemsForHide/Description", "ItemName", "Price");
			if (i <= 5) Add<BuyUpgrade>(Go(row.transform, "ItemsForHide/ButtonBuy"));
			else Add<BuyItem>(Go(row.transform, "ItemsForHide/ButtonBuy"));
			// The buy controls are built first and then hidden together under ItemsForHide.
			Go(row.transform, "ItemsForHide").SetActive(false);
			Add<UISprite>(Go(row.transform, "ItemIcon"));
			Add<UISprite>(Go(row.transform, "CurrencyIcon"));
			if (i <= 5) Add<UISlider>(Go(row.transform, "ProgressBar"));
			else Labels(row.transform, "ItemCount");
		}
		// One card per Settings.planetCount, named from Planet0 upward.
		for (int i = 0; i < Settings.planetCount; i++)
		{
			GameObject card = Go(p, "PanelShop/ACTabs/Panel1/Slider/Planet" + i);
			Add<ChangePlanet>(card);
			Go(card.transform, "Background");
			Add<MovePlanet>(Go(card.transform, "Icon"));
			Add<BuyOrSelectPlanet>(Go(card.transform, "ButtonBuySelect"));
			Add<UISlicedSprite>(Go(card.transform, "ButtonBuySelect/Background"));
			Labels(card.transform, "ButtonBuySelect/Label");
		}
		Go(p, "PanelShop").SetActive(false);
	}

	/// <summary>
	/// Fills five settings tabs: sound, orientation, two grids, and a page with a video button and
	/// a screenshot.
	/// </summary>
	static void BuildSettings(Transform p)
	{
		for (int i = 0; i < 5; i++) Tab(p, "PanelSettings", i);
		Transform sound = Go(p, "PanelSettings/ACTabs/Tab0").transform;
		foreach (string kind in new[] { "Music", "Sound" })
		{
			GameObject button = Go(sound, "Button" + kind);
			Add<Sounds>(button);
			Go(button.transform, "Mute");
			// The slider's eventReceiver is the matching button, so the slider's events go to the
			// object carrying Sounds.
			Add<UISlider>(Go(sound, "Slider" + kind)).eventReceiver = button;
		}
		foreach (string orientation in new[] { "Portrait", "Landscape" })
		{
			GameObject box = Go(p, "PanelSettings/ACTabs/Tab1/Checkbox" + orientation);
			Add<UICheckbox>(box);
			Add<CheckboxScript>(box);
			Go(box.transform, "BackOn");
			Go(box.transform, "BackOff");
		}
		Add<UIGrid>(Go(p, "PanelSettings/ACTabs/Tab2/Slider/Grid"));
		Add<UIScrollBar>(Go(p, "PanelSettings/ACTabs/Tab2/ScrollBar"));
		Add<UIGrid>(Go(p, "PanelSettings/ACTabs/Tab3/Slider/Grid"));
		Set(Add<OpenVideo>(Go(p, "PanelSettings/ACTabs/Tab4/ButtonVideo")), "videoLink", "https://video.example/studio-trailer");
		Add<UITiledSprite>(Go(p, "PanelSettings/ACTabs/Tab4/Background"));
		GameObject shot = Go(p, "PanelSettings/ACTabs/Tab4/Screens/Grid/Shot1");
		Add<UISlicedSprite>(Go(shot.transform, "Back"));
		Add<Fullscreen>(shot);
		Go(p, "PanelSettings/ACTabs/Tab4/PlaceForScreenshot");
		Go(p, "PanelSettings").SetActive(false);
	}

	/// <summary>
	/// Makes a tab button and its content object. Shop contents are named PanelN and settings
	/// contents TabN, so Tab(p, "PanelSettings", 3) makes PanelSettings/ACTabs/Tab3.
	/// </summary>
	static void Tab(Transform p, string panel, int i)
	{
		GameObject button = Go(p, panel + "/ATL/PanelTabButtons/ButtonTab" + i);
		Add<SwitchTab>(button);
		Go(button.transform, "TabsTopLine");
		Go(p, panel + "/ACTabs/" + (panel == "PanelShop" ? "Panel" : "Tab") + i);
	}

	/// <summary>
	/// This builder and the ones below make a root object, fill it and pass it to Prefab, returning
	/// its transform for a prefab field.
	/// </summary>
	static Transform BonusIcon()
	{
		GameObject icon = Go(null, "BonusIcon");
		Add<UISlider>(icon); Add<IconMove>(icon);
		Add<UISlicedSprite>(Go(icon.transform, "Icon"));
		return Prefab(icon);
	}

	static Transform ItemIcon()
	{
		GameObject icon = Go(null, "ItemIcon");
		Add<IconMove>(icon); Add<Headstart>(icon); Add<BoxCollider>(icon);
		Add<UISlicedSprite>(Go(icon.transform, "Icon"));
		Labels(icon.transform, "Amount");
		return Prefab(icon);
	}

	static Transform AchievementEntry()
	{
		GameObject entry = Go(null, "AchievementButton");
		Add<AchievementButton>(entry);
		Labels(entry.transform, "DescriptionLabel");
		Add<UISprite>(Go(entry.transform, "IconImage"));
		return Prefab(entry);
	}

	static Transform RecordEntry()
	{
		GameObject entry = Go(null, "RecordEntry");
		Go(entry.transform, "GCLogo").SetActive(false);
		Labels(entry.transform, "TitleLabel", "BodyLabel");
		return Prefab(entry);
	}

	static Transform BuyMoneyEntry()
	{
		GameObject entry = Go(null, "BuyMoneyButton");
		Go(entry.transform, "Background");
		Add<UISprite>(Go(entry.transform, "CurrencyIcon"));
		Add<UISprite>(Go(entry.transform, "IconImage"));
		Labels(entry.transform, "MoneyLabel", "ButtonBuy/Label");
		Add<Purchase>(Go(entry.transform, "ButtonBuy"));
		return Prefab(entry);
	}

	static Transform QuestCard()
	{
		GameObject card = Go(null, "Quest");
		Add<Quest>(card);
		Labels(card.transform, "Label", "ButtonSkip/priceSkipLabel", "goldQuestAwardLabel", "goldAwardLabel");
		Add<SkipQuest>(Go(card.transform, "ButtonSkip"));
		Add<UISlicedSprite>(Go(card.transform, "ButtonSkip/currencySkipIcon"));
		Add<UISlicedSprite>(Go(card.transform, "ButtonSkip/Background"));
		Go(card.transform, "goldAwardIcon");
		Go(card.transform, "goldQuestAwardIcon");
		Add<GoToAnimal>(Go(card.transform, "ButtonGoToAnimal"));
		Add<UISprite>(Go(card.transform, "ButtonGoToAnimal/AnimalPic"));
		return Prefab(card);
	}

	// ---- the runner, the camera, the track --------------------------------------------------------

	static GameObject BuildRunner()
	{
		GameObject animal = Go(null, "Animal");
		Character character = Add<Character>(animal);
		Add<AudioSource>(animal);
		BoxCollider body = Add<BoxCollider>(animal);
		// With the default size of 1, a centre 0.5 up makes the body span y 0 to 1 from the
		// runner's origin.
		body.center = new Vector3(0, 0.5f, 0);
		foreach (string part in new[] { "flash", "Shadow", "Jetpack", "Magnet" }) Add<Renderer>(Go(animal.transform, part));
		foreach (string sound in new[] { "Bonus", "Coin", "Slide", "Jetpack", "Jump", "Ring", "StartFinish" })
			Add<AudioSource>(Go(animal.transform, "Sounds/" + sound));
		for (int i = 0; i < 5; i++)
		{
			// Five particle sets each for the jetpack and the magnet, all starting hidden.
			Go(animal.transform, "Particles/Jetpack/" + i + "/Particles").SetActive(false);
			Go(animal.transform, "Particles/Magnet/" + i + "/Particles").SetActive(false);
		}
		Lift(Add<Animation>(Go(animal.transform, "PlaceForAnimal")));
		character.sounds = new AudioClip[6];
		for (int i = 0; i < 6; i++) character.sounds[i] = new AudioClip { name = "Sound" + i };
		character.particlesShieldNew = new GameObject[5];
		// The shield particles are prefabs, stored as GameObjects rather than transforms.
		for (int i = 0; i < 5; i++) character.particlesShieldNew[i] = Prefab(Go(null, "ShieldParticles" + i)).gameObject;
		return animal;
	}

	/// <summary>The UFO's beam lifts the animal out of sight, above the 4.3 that Ufo waits for.</summary>
	static void Lift(Animation clips)
	{
		// The indexer makes the state on first use. With a length of 2 and a move of 5 up,
		// Animation.Advance raises the object 2.5 units a second until it reaches +5 at two
		// seconds, then drops the clip.
		clips["UFOTakeAnimal"].length = 2;
		clips["UFOTakeAnimal"].move = new Vector3(0, 5, 0);
	}

	static void BuildCamera(GameObject animal)
	{
		GameObject place = Go(null, "PlaceForCamera");
		Add<MovePlaceForCamera>(place);
		GameObject cam = Go(place.transform, "Main Camera");
		// The tag lets Camera.main find this camera. The UI camera under UIRoot has no tag, so
		// Camera.main does not return it.
		cam.tag = "MainCamera";
		Add<Camera>(cam);
		CameraS follow = Add<CameraS>(cam);
		follow.hero = animal.transform;
		follow.loopClip = new AudioClip { name = "MusicLoop" };
		Add<ShaderManager>(cam).mats = new[] { new Material { name = "Track" }, new Material { name = "Creature" } };
		Add<ChangePosition>(cam); Add<Animation>(cam); Add<AudioSource>(cam);
		Add<AudioSource>(Go(cam.transform, "SoundUfoToLeft"));
		Add<AudioSource>(Go(cam.transform, "SoundUfoToRight"));
	}

	/// <summary>
	/// Bone paths made under each animal prefab, with row i for animals0[i]. BuildPlanets indexes
	/// this by that array, so that array may hold at most six names.
	/// </summary>
	static readonly string[][] Rigs =
	{
		new[] { "CATRigHub001/CATRigSpine1/S0/S1/S2/JetBone", "CATRigHub001/CATRigSpine1/S0/S1/S2/CATRigRArmCollarbone/A0/B0/C0/D0/MagnetBone 1" },
		new[] { "CATRigHub001/CATRigSpine1/S0/S1/S2/JetBone", "CATRigHub001/CATRigSpine1/S0/S1/S2/CATRigRArmCollarbone/A0/B0/C0/D0" },
		new[] { "CATRigHub001/CATRigSpine/S0/JetBone", "CATRigHub001/CATRigSpine/S0/CATRigRArmCollarbone/A0/B0/C0" },
		new[] { "CATRigPelvis/CATRigSpine1/CATRigSpine2/S0/S1/JetBone", "CATRigPelvis/CATRigSpine1/CATRigSpine2/S0/S1/CATRigRArmCollarbone/A0/B0/C0" },
		new[] { "CATRigHub001/CATRigSpine1/S0/S1/JetBone", "CATRigHub001/CATRigSpine1/S0/S1/CATRigRArmCollarbone/A0/B0/C0" },
		new[] { "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/JetBone" },
	};

	static void BuildPlanets()
	{
		GameObject planets = Go(null, "Planets");
		Planets portraits = Add<Planets>(planets);
		portraits.portraits1 = Add<UIAtlas>(Go(planets.transform, "Portraits1"));
		portraits.portraits2 = Add<UIAtlas>(Go(planets.transform, "Portraits2"));
		portraits.planet0 = Go(planets.transform, "PlanetIcon0").transform;
		portraits.planet1 = Go(planets.transform, "PlanetIcon1").transform;
		BundleWork bundles = Add<BundleWork>(planets);
		Add<AssetContainerCreatures>(planets); Add<AssetContainerSettings>(planets);

		var animals = new GameObject[PlanetSettings.animals0.Length];
		for (int i = 0; i < animals.Length; i++)
		{
			GameObject a = Go(null, PlanetSettings.animals0[i]);
			Animation clips = Add<Animation>(a);
			// Nonzero lengths make slide and jump end after one second and aidle after two; a
			// length of 0 would play until replaced.
			clips["slide"].length = 1;
			clips["jump"].length = 1;
			clips["aidle"].length = 2;
			Add<Renderer>(Go(a.transform, "Animal"));
			foreach (string bone in Rigs[i]) Go(a.transform, bone);
			animals[i] = Prefab(a).gameObject;
		}
		Set(bundles, "animals1", animals);
		// Five sets of two tiles: set 3 gives Tile0103_0 and Tile0103_1 in the field tiles0103.
		for (int set = 1; set <= 5; set++)
		{
			var tiles = new Transform[2];
			for (int i = 0; i < 2; i++)
			{
				GameObject tile = Go(null, "Tile010" + set + "_" + i);
				Add<LocDelete>(tile); Add<Renderer>(tile);
				tiles[i] = Prefab(tile);
			}
			Set(bundles, "tiles010" + set, tiles);
		}
		// Repeat puts the same prefab in all five slots, so every falling obstacle of one size
		// comes from one prefab.
		Set(bundles, "fallingObstacles1x01", Repeat(Meteorite("Meteorite1x"), 5));
		Set(bundles, "fallingObstacles2x01", Repeat(Meteorite("Meteorite2x"), 5));
		Set(bundles, "endTile0105", Prefab(Go(null, "EndTile0105")));
	}

	static Transform Meteorite(string name)
	{
		GameObject m = Go(null, name);
		Add<Meteorite>(m); Add<AudioSource>(m);
		GameObject stone = Go(m.transform, "MeteoriteStone");
		stone.tag = "obstacle";
		stone.transform.localPosition = new Vector3(0, 20, 0);
		// Width 5 for names containing 2x, matching the two-lane barrier's 5, and 2 for the rest.
		Add<BoxCollider>(stone).size = new Vector3(name.Contains("2x") ? 5 : 2, 1, 2);
		stone.SetActive(false);
		Go(m.transform, "MeteoriteShadow");
		Go(m.transform, "Particles/Tail");
		return Prefab(m);
	}

	/// <summary>
	/// Returns one reference n times, not copies; an n of 0 gives an empty array.
	/// </summary>
	static Transform[] Repeat(Transform t, int n)
	{
		var all = new Transform[n];
		for (int i = 0; i < n; i++) all[i] = t;
		return all;
	}

	static void BuildGameLogic(GameObject animal)
	{
		GameObject logic = Go(null, "GameLogic");
		GameLogic game = Add<GameLogic>(logic);
		Add<Quests>(logic); Add<Achievements>(logic); Add<UtilsCR>(logic);
		Set(game, "hero", animal.transform);
		var coins = new Transform[3];
		string[] coinNames = { "Coin", "Coin2x", "Coin3x" };
		for (int i = 0; i < 3; i++)
		{
			GameObject coin = Go(null, coinNames[i]);
			coin.transform.position = new Vector3(0, 0.7f, 0);
			Add<MagnetedFly>(coin);
			Go(coin.transform, "Model");
			coins[i] = Prefab(coin);
		}
		game.coins = coins;
		// Obstacle widths count lanes of 2.5: Stone gets a 2.5-wide box, Barrier3 7.5 and Barrier2
		// 5. barriersAlt keeps the same widths in the same order.
		Set(game, "barriersMain", new[] { Obstacle("Stone", 1), Obstacle("Barrier3", 3), TwoLanes("Barrier2"), Obstacle("upBarrier", 3) });
		Set(game, "barriersAlt", new[] { Obstacle("Rock", 1), Obstacle("Log", 3), TwoLanes("Barrier2Alt"), Obstacle("Barrier3Up", 3) });
		Set(game, "barriersBase", new[] { Pad("Jumper", "jumper"), Pad("Slider", "slider"), Ring(), River("RiverTile"), River("RiverCaveTile_01") });
		Transform[] bonuses = new Transform[5];
		string[] bonusNames = { "Magnet", "BigCoin", "Jetpack", "Shield", "Box" };
		for (int i = 0; i < 5; i++)
		{
			// The runner meets the bonus itself; its model's Bonus removes it once out of sight.
			GameObject bonus = Go(null, bonusNames[i]);
			// The tag and the collider go on the bonus root, while Bonus sits on a child model of
			// the same name.
			bonus.tag = "bonus";
			Add<BoxCollider>(bonus);
			GameObject model = Go(bonus.transform, bonusNames[i]);
			Add<Renderer>(model); Add<Bonus>(model);
			Go(model.transform, "Model");
			bonuses[i] = Prefab(bonus);
		}
		Set(game, "bonuses", bonuses);
		Set(game, "UFO", Prefab(Go(null, "UfoModel")));
		foreach (string sign in new[] { "signStart", "signFinish", "signFOPrefab", "signROPrefab" })
		{
			GameObject s = Go(null, sign);
			Add<ThingToDelete>(s); Add<Renderer>(s);
			// Each sign's field has the same name as its object, so one string serves both.
			Set(game, sign, Prefab(s));
		}
		GameObject mammoth = Go(null, "Mammoth");
		mammoth.tag = "obstacle";
		Add<MORun>(mammoth);
		// The mammoth's box keeps its centre at the origin, so it spans y -1 to 1.
		Add<BoxCollider>(mammoth).size = new Vector3(1.5f, 2, 2);
		Set(game, "runningObstacle", Prefab(mammoth));
	}

	/// <summary>
	/// Width counts lanes, and the box is width times 2.5 wide, so 3 gives 7.5. Raised 0.5 with a
	/// height of 1, the box spans y 0 to 1.
	/// </summary>
	static Transform Obstacle(string name, float width)
	{
		GameObject o = Go(null, name);
		o.tag = "obstacle";
		BoxCollider box = Add<BoxCollider>(o);
		box.center = new Vector3(0, 0.5f, 0);
		box.size = new Vector3(width * 2.5f, 1, 2);
		return Prefab(o);
	}

	static Transform TwoLanes(string name)
	{
		GameObject o = Go(null, name);
		// One part over two lanes; GameLogic names it Left2 or Right2 by the side it covers.
		GameObject side = Go(o.transform, "Left2");
		side.tag = "obstacle";
		Add<Renderer>(side); Add<ThingToDelete>(side);
		BoxCollider box = Add<BoxCollider>(side);
		box.center = new Vector3(0, 0.5f, 0);
		box.size = new Vector3(5, 1, 2);
		return Prefab(o);
	}

	static Transform Pad(string name, string tag)
	{
		GameObject o = Go(null, name);
		o.tag = tag;
		// Pads tag their root with the given tag and keep the default 1-unit box, raised to span y
		// 0 to 1.
		Add<BoxCollider>(o).center = new Vector3(0, 0.5f, 0);
		return Prefab(o);
	}

	static Transform Ring()
	{
		GameObject o = Go(null, "Ring");
		// The hit area is the child named true, a 2 by 2 by 1 box tagged ring; the frame's
		// renderer is separate.
		GameObject hit = Go(o.transform, "true");
		hit.tag = "ring";
		Add<BoxCollider>(hit).size = new Vector3(2, 2, 1);
		GameObject frame = Go(o.transform, "Frame/RingRenderer");
		Add<Renderer>(frame); Add<ThingToDelete>(frame);
		return Prefab(o);
	}

	/// <summary>
	/// The water lies at the start of the tile, where the jump from the row before it carries the
	/// runner over it.
	/// </summary>
	static Transform River(string name)
	{
		GameObject o = Go(null, name);
		GameObject water = Go(o.transform, "River");
		water.tag = "obstacle";
		// Placed 17 back and 0.4 down, the 9 by 5 box spans z -19.5 to -14.5 and x -4.5 to 4.5,
		// wider than three lanes of 2.5.
		water.transform.localPosition = new Vector3(0, -0.4f, -17);
		Add<BoxCollider>(water).size = new Vector3(9, 1, 5);
		// Only the cave tile gets a visible model, a child with the tile's own name.
		if (name == "RiverCaveTile_01")
		{
			GameObject shown = Go(o.transform, name);
			Add<Renderer>(shown); Add<ThingToDelete>(shown);
		}
		return Prefab(o);
	}

	// ---- helpers ------------------------------------------------------------------------------

	/// <summary>Finds or makes each object along the path; with no parent the first is a root.</summary>
	static GameObject Go(Transform parent, string path)
	{
		// With no parent nothing is searched, so each Go(null, ...) makes a new root even when one
		// of that name exists; below a parent, existing children are reused.
		foreach (string part in path.Split('/'))
		{
			Transform next = parent == null ? null : parent.FindChild(part);
			if (next == null)
			{
				next = new GameObject(part).transform;
				if (parent != null)
				{
					next.parent = parent;
					// A new child starts at its parent's origin with unit scale, so positions that
					// callers set are relative to the parent.
					next.localPosition = Vector3.zero;
					next.localScale = Vector3.one;
				}
			}
			parent = next;
		}
		return parent.gameObject;
	}

	static T Add<T>(GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

	/// <summary>
	/// Adds a UILabel at each path, making missing objects on the way, and returns the last one, or
	/// null for no paths.
	/// </summary>
	static UILabel Labels(Transform parent, params string[] paths)
	{
		UILabel label = null;
		foreach (string path in paths) label = Add<UILabel>(Go(parent, path));
		return label;
	}

	/// <summary>
	/// Returns the transform because most prefab fields hold transforms; callers needing the object
	/// use .gameObject.
	/// </summary>
	static Transform Prefab(GameObject go)
	{
		Host.Prefab(go);
		return go.transform;
	}

	/// <summary>Sets a serialized field, private ones too, as Unity's loader does.</summary>
	static void Set(object target, string field, object value)
	{
		// Private fields declared on base classes are not found with these flags. A missing name
		// gives null and then a NullReferenceException, and a value of the wrong type gives an
		// ArgumentException.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}
}
