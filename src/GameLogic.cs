/*
 * Builds the endless track ahead of the hero and runs each run from start to end. The track has
 * two layers. Ground tiles come from PlaceNextLocation. Coins, barriers and bonuses come from
 * GenerateDiffs, which reads text scenarios row by row. Rivers from PlaceRiver and the MO
 * stretches from PlaceMO interrupt both layers and move their generation cursors, lastGen and
 * lastGenFood. Update compares the hero's z against these cursors every frame, and also picks up
 * or recycles spawned objects through the collectiblesOnLevel and listOfAllThings queues. Jetpack
 * and headstart flights pause scenario generation and lay coin lines until the flight distance is
 * reached. Crash, ActiveNewLife and EndLevel cover the lose / continue / reload cycle.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameLogic : MonoBehaviour
{
    [SerializeField] Transform hero;
    // 0 - Magnet
    // 1 - Jetpack
    // 4 - Box
    [SerializeField] Transform[] bonuses;

    Transform cam;

    /// <summary>
    /// Coin prefabs. Each spawn uses index numIn3, which ChangeNumIn3 cycles through the first one,
    /// two or three entries.
    /// </summary>
    public Transform[] coins;
    /// <summary>
    /// Index into coins for the next spawned coin. It stays 0 until isCoins123x rises above 1.
    /// </summary>
    int numIn3;
    /// <summary>
    /// Barrier sets indexed by scenario code. Index 0 is used for "s", 1 for "t" and "a", 2 for "r"
    /// and 3 for "^". BarriersForSetting picks barriersMain or barriersAlt per setting.
    /// </summary>
    [SerializeField] Transform[] barriersMain;
    [SerializeField] Transform[] barriersAlt;
    /// <summary>
    /// Setting-independent pieces. Index 0 is the jumper used by "j" codes and rivers, 1 is used
    /// for "i", 2 is the headstart ring, and 3 and 4 are river tiles.
    /// </summary>
    [SerializeField] Transform[] barriersBase;
    [SerializeField] Transform UFO;
    [SerializeField] Transform signStart, signFinish;

    /// <summary>
    /// Lane spacing. Lane or column k maps to x = wroad * (k - 2), so columns 1..3 sit at -3, 0 and
    /// 3.
    /// </summary>
    private float wroad = 3;
    /// <summary>
    /// Number of coin prefabs in rotation (1, 2 or 3). It rises once, in Update, when the hero
    /// passes the "MultCoins" bonus distance.
    /// </summary>
    private int isCoins123x = 1;
    /// <summary>
    /// When notGenFood is true, Update stops calling GenerateDiffs. Jetpacks, MO stretches and the
    /// finish set it.
    /// </summary>
    public bool ufo = false, notGenFood = false;
    bool notGenLoc = false;

    /// <summary>
    /// length is one ground tile along z. fLength is one scenario row, a fifth of a tile. lastGen
    /// is the z of the last placed tile. lastGenFood is the z up to which scenario content has been
    /// laid out.
    /// </summary>
    private float length = 20.46f, fLength, lastGen, lastGenFood;
    private int numbStartTiles = 6;
    /// <summary>
    /// numIn4 counts which quarter (0..3) of the current scenario comes next. A value of 4 makes
    /// GenerateDiffs pick a fresh scenario.
    /// </summary>
    private int oldRand = -1, numIn4 = 4;
    /// <summary>
    /// Degrees added per coin, so coins in a row spin out of phase.
    /// </summary>
    private float rotNextCoin = 36;
    /// <summary>
    /// Lanes 0..2 for jetpack coin lines and MO placement. prevRoad remembers the lane of the
    /// previous jetpack coin.
    /// </summary>
    private int road = 1, prevRoad = 1;
    /// <summary>
    /// lastJumperRoad is set by the "j" code, where it holds column 1..3, and by PlaceRiver.
    /// PlaceRiver reads it to choose lanes for the jumpers after a river.
    /// </summary>
    private int changesBeforeMOs = 2, lastJumperRoad = 0;
    /// <summary>
    /// Probability that an "r" or "s" cell becomes a falling obstacle, once the hero is past
    /// Settings.distanceMeteoriteAfter.
    /// </summary>
    private float chanceMeteorite2x = 0.25f, chanceMeteorite1x = 0.125f;
    public float lastRiver = 0;

    /// <summary>
    /// Spawned coins in spawn order. Only the first one or two entries are tested each frame, so
    /// the order must follow z.
    /// </summary>
    internal List<GameObject> collectiblesOnLevel;
    /// <summary>
    /// Spawned barriers and bonuses in spawn order. One entry is recycled per frame once the hero
    /// has passed it by more than 2 units.
    /// </summary>
    List<GameObject> listOfAllThings;
    /// <summary>
    /// Coin total of this run, handed to Settings.AddCoinsCollectedByAnimal in EndLevel.
    /// </summary>
    private int coinCollectedByCreature = 0;

    Character heroScript;
    CameraS camScript;
    NewMenu hudScript;
    RateMeManager rateManager;

    private string[] currScen;

    bool jetpack;
    float beforeJetpackSpeed;
    /// <summary>
    /// Coins left on the current jetpack lane before GenFoodForJetpack switches lanes, and how many
    /// have been laid so far.
    /// </summary>
    int jetpackCoinsCounter, jetpackCoinsAmount;

    List<GameObject> startTiles;
    /// <summary>
    /// Ground tile sets per setting, as returned by bundleWork. The setting index also selects fo1x
    /// and fo2x.
    /// </summary>
    List<Transform[]> locations;
    Transform[] fo1x, fo2x;
    int currentSetting;
    Transform[] currentLocations, currentBarriers;

    [SerializeField] Transform signFOPrefab, signROPrefab;
    bool placeCreatureForChange = false;

    float jetpackDistance = 0f;
    bool endRun = false;
    BundleWork bundleWork;
    /// <summary>
    /// Counts setting changes. ChangeSetting starts an MO stretch when it reaches changesBeforeMOs,
    /// then resets it to -1.
    /// </summary>
    int changeSettings;
    bool MOs = false;
    /// <summary>
    /// During an MO stretch, lastMOZ is the hero z that triggers the next PlaceMO and startMOZ is
    /// where the stretch began.
    /// </summary>
    float lastMOZ, startMOZ;
    [SerializeField] Transform runningObstacle;
    /// <summary>
    /// 0 lets a jb cell roll for the box. 1 means a box was placed ahead at boxPositionZ, and
    /// Update clears it once passed. 2 is set by ChangeBoxStatus, and nothing shown clears it.
    /// </summary>
    int boxStatus;
    float boxPositionZ;
    [SerializeField] int startSetting = 0;
    bool magnetOnLocation = false;
    bool alreadyInit;
    float headstartStartTime;
    /// <summary>
    /// Z of the next headstart ring, advanced by 540 / Settings.numberOfRings after each ring.
    /// </summary>
    float headstartDistance;
    int ringNumber;

    /// <summary>
    /// Continues used this run. It indexes Settings.NewLifePrice and NewLifeCurrencyUsusal and is
    /// capped at 4 in ActiveNewLife.
    /// </summary>
    public int newLifeNumber = 0;

    bool signAboutFOPlaced;
    bool firstLocationChanged = false;

    bool runStarted = false;

    void Awake()
    {
        FlurryManagerCR.startSession();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void Start()
    {
        // PlaceStartLocations may already have called Initialize, and alreadyInit prevents running
        // it twice.
        if (!alreadyInit) Initialize();

        Instantiate(signStart, signStart.position, signStart.rotation);

        // Coming back from a failed run or a new unlock opens the end menu once, then clears both
        // flags so a reload does not show it again.
        if (Settings.UnlockedNewAnimal || Settings.FailedLevel)
        {
            hudScript.ShowEndMenu();
            Settings.UnlockedNewAnimal = false;
            Settings.FailedLevel = false;
        }

        GameCenterManagerCR.Instance.AuthenticatePlayer();
    }

    void Initialize()
    {
        // Caches scene references, then registers one pool per prefab under its name. The pools
        // are looked up by name everywhere, so prefab names must be distinct.
        cam = Camera.mainCamera.transform;

        heroScript = hero.GetComponent<Character>();
        camScript = cam.GetComponent<CameraS>();
        hudScript = GameObject.Find("UIRoot").GetComponent<NewMenu>();
        bundleWork = GameObject.Find("Planets").GetComponent<BundleWork>();

        collectiblesOnLevel = new List<GameObject>();
        listOfAllThings = new List<GameObject>();
        startTiles = new List<GameObject>();

        // One tile holds five scenario rows: 20.46 / 5 = 4.092.
        fLength = length / 5f;

        foreach (Transform t in coins)
            Breed.Instance().Create(t.name, t.gameObject);

        foreach (Transform t in barriersMain)
            Breed.Instance().Create(t.name, t.gameObject);

        foreach (Transform t in barriersAlt)
            Breed.Instance().Create(t.name, t.gameObject);

        foreach (Transform t in barriersBase)
            Breed.Instance().Create(t.name, t.gameObject);

        // lastGen starts one tile behind 0, so the first PlaceNextLocation puts a tile at z = 0.
        lastGen = -length;
        lastGenFood = 50;

        locations = bundleWork.GetTiles(Settings.planetSelected);

        currentSetting = startSetting;
        currentLocations = locations[currentSetting];
        currentBarriers = BarriersForSetting(startSetting);

        fo1x = bundleWork.GetFallingObstacles(Settings.planetSelected, 1);
        fo2x = bundleWork.GetFallingObstacles(Settings.planetSelected, 2);

        rateManager = GameObject.Find("Plugins").GetComponent<RateMeManager>();

        ParseScenario.LoadScenarios();
        Quests.LoadsAll();
        Achievements.LoadsAll();
        Settings.GetLaunchPrefs();

        alreadyInit = true;

        // The review prompt only comes up while rateMeRunCount is below 2. The first pass only
        // counts the run and either clears the first-launch flag or shows the banner. The second
        // pass asks when rateMeState is 1, or when it is 0 and the last run's distance beat
        // PluginsInfo.rateMeFirstRun. Once the prompt is shown, the count reaches 2 and this block
        // stops running.
        if (Settings.rateMeRunCount < 2)
        {
            if (Settings.rateMeRunCount == 1)
            {
                if (Settings.rateMeState == 1)
                {
                    rateManager.AskForReview();
                    Settings.rateMeRunCount++;
                } 
                else if (Settings.rateMeState == 0 && Settings.distanceRun > PluginsInfo.rateMeFirstRun)
                {
                    rateManager.AskForReview();
                    Settings.rateMeRunCount++;
                }
            }
            else
            {
                Settings.rateMeRunCount++;
                
                if (Settings.firstLaunch) Settings.ChangeFirstLaunch();
                else AdMobManagerCR.Instance.ShowBanner();
            }
        }
    }

    void ShowAd()
    {
        AdMobManagerCR.Instance.ShowBanner();
    }

    void Update()
    {
        // Nothing spawns or collects until StartRun sets runStarted.
        if (runStarted)
        {
            if (jetpack)
            {
                // Plain jetpack flight. While the coin line is still short of jetpackDistance,
                // coins keep being laid within four tiles of the hero. Once the hero passes the
                // target, flight ends and scenario content resumes.
                if (Settings.headstart == 0)
                {
                    if (lastGenFood + 3 < jetpackDistance)
                    {
                        if (hero.position.z > lastGenFood - 4 * length)
                            GenFoodForJetpack(lastGenFood, false);
                    }
                    else if (hero.position.z > jetpackDistance)
                    {
                        if (!MOs)
                        {
                            notGenFood = false;
                            // Snaps lastGenFood down to a tile boundary and leaves 2.5 tiles
                            // clear. For example, 530 becomes 511.5, then 511.5 + 51.15 = 562.65.
                            // This is skipped during an MO stretch, which keeps scenario
                            // generation paused.
                            lastGenFood -= lastGenFood % length;
                            lastGenFood += 2.5f * length;
                        }
                        jetpack = false;
                        Character.CharSpeed = beforeJetpackSpeed;
                        heroScript.JetpackOff();
                    }
                }
                else
                {
                    // Headstart flight. Settings.headstartDist is scaled by the time since
                    // headstart began. Only headstart mode 1 lays coins, up to z = 600.
                    if (Settings.headstart == 2 && Settings.animalToCollect != -1)
                        Settings.headstartDist = PlanetSettings.GetValueCollect("distance") / 2f * ((Time.time - headstartStartTime) / (Settings.animalToCollect + 1f));
                    else
                        Settings.headstartDist = jetpackDistance * ((Time.time - headstartStartTime) / (Settings.headstart == 2 ? 3f : 25f));
                        
                    if (Settings.headstart == 1 && lastGenFood + 3 < 600)
                    {
                        if (hero.position.z > lastGenFood - 4 * length)
                            GenFoodForJetpack(lastGenFood, true);
                    }

                    if (Character.Z > jetpackDistance)
                    {
                        jetpack = false;
                        Character.CharSpeed = beforeJetpackSpeed;
                        notGenFood = false;
                        // Re-bases lastGenFood on the hero's current z, because headstart may have
                        // skipped far ahead of the old cursor.
                        lastGenFood = hero.position.z - lastGenFood % length;
                        lastGenFood += 2.5f * length;
                        heroScript.JetpackOff();
                    }
                }
            }
            if (endRun)
            {
                if (hero.position.z > lastGenFood)
                    PlaceUFOAtTheEnd();
            }
            // Scenario content and ground tiles are each kept five tiles (102.3 units) ahead of
            // the hero.
            if (!notGenFood && hero.position.z > lastGenFood - 5 * length)
                GenerateDiffs(lastGenFood);
            if (!notGenLoc && hero.position.z > lastGen - 5 * length)
                PlaceNextLocation();
            // ufo is public and is not set anywhere shown. When true and the hero passes
            // lastGenFood, it clears itself and restarts scenario generation with a fresh
            // scenario.
            if (ufo && hero.position.z > lastGenFood)
            {
                ufo = false;
                numIn4 = 4;
                notGenFood = false;
            }
            // Spins this object 150° per second. Its y rotation is the base angle given to newly
            // spawned coins.
            transform.Rotate(new Vector3(0, 150 * Time.deltaTime, 0), Space.World);
            
            // Opens a 5-unit window, from 30 to 25 before the collect distance. GenerateDiffs
            // places the finish the next time it starts a scenario.
            if (Character.Z >= PlanetSettings.GetValueCollect("distance") - 30 && Character.Z < PlanetSettings.GetValueCollect("distance") - 25)
                placeCreatureForChange = true;

            // The coin mix switches once, from a single prefab to two, or three if Coins3x is
            // unlocked.
            if (isCoins123x == 1 && Character.Z > Settings.GetBonusValue("MultCoins"))
                if (!Settings.isCoins3xUnlocked) isCoins123x = 2;
                else isCoins123x = 3;

            if (MOs)
                if (hero.position.z > lastMOZ) PlaceMO();

            if (boxStatus == 1 && hero.position.z > boxPositionZ) boxStatus = 0;

            if (!signAboutFOPlaced && Character.Z > Settings.distanceMeteoriteAfter - 80f)
                PlaceSignAboutFO();

            if (collectiblesOnLevel.Count > 0)
                TryToTakeOrDeleteCoins();
            if (listOfAllThings.Count > 0)
                TryToDeleteThings();
        }
    }

    /// <summary>
    /// Only the first coin is tested fully. If it is not taken, the second is also tested, because
    /// two coins can sit in range at once. Null entries left by destroyed objects are dropped one
    /// per frame.
    /// </summary>
    void TryToTakeOrDeleteCoins()
    {
        GameObject coin = collectiblesOnLevel[0];

        if (coin != null)
        {
            if (!TryToTakeCoin(coin))
            {
                if (collectiblesOnLevel.Count > 1)
                {
                    GameObject coin2 = collectiblesOnLevel[1];
                    if (coin2 != null) TryToTakeCoin(coin2);
                    else collectiblesOnLevel.RemoveAt(1);
                }
                TryToDeleteCoin(coin);
            }
        }
        else
            collectiblesOnLevel.RemoveAt(0);
    }

    bool TryToTakeCoin(GameObject coin)
    {
        Vector3 posCoin = coin.transform.position;
        Vector3 posHero = hero.position;

        // Pickup box around the hero: dz in (-2, 2.5), dx in (-1, 1) and dy in (-1.5, 1.5).
        if (posCoin.z - posHero.z < 2.5 && posCoin.z - posHero.z > -2f && posCoin.x - posHero.x < 1f && posCoin.x - posHero.x > -1f && posCoin.y - posHero.y < 1.5 && posCoin.y - posHero.y > -1.5)
        {
            heroScript.TakeSomething(0);
            Add(UtilsCR.GetOnlyName(coin.name));
            collectiblesOnLevel.Remove(coin);
            UtilsCR.DestroyObj(coin);
            return true;
        }
        return false;
    }

    void TryToDeleteCoin(GameObject coin)
    {
        // The coin is recycled once the hero is more than 2 units past it. Until then it stays at
        // the queue head.
        if (hero.position.z - coin.transform.position.z > 2f)
        {
            collectiblesOnLevel.Remove(coin);
            UtilsCR.DestroyObj(coin);
        }
    }

    void TryToDeleteThings()
    {
        GameObject obj = listOfAllThings[0];

        if (obj != null)
        {
            // This test uses Character.realZ, not hero.position. A bonus recycled this way counts
            // as skipped for quests, except one named "GoldQuest".
            if (Character.realZ - obj.transform.position.z > 2f)
            {
                if (obj.tag == "bonus" && obj.name != "GoldQuest") Quests.QEvent("diff skipbonusinrow");
                
                UtilsCR.DestroyThing(obj);
                listOfAllThings.RemoveAt(0);
            }
        }
        else
            listOfAllThings.RemoveAt(0);
    }

    public void ChangeBoxStatus()
    {
        boxStatus = 2;
    }

    /// <summary>
    /// Lays five coins in the obstacle's lane, well before it. For i = 5..1, z = len - 80 - i *
    /// 3.092, which spans from len - 95.46 to len - 83.09.
    /// </summary>
    void PlaceCoinsBeforeMO(float len, float roadX)
    {
        float startLen = len - 80;
        for (int i = 5; i > 0; i--)
        {
            Transform coin = Breed.Instance().Get(coins[numIn3].name).Spawn(new Vector3(roadX, coins[numIn3].position.y, startLen - i * (fLength - 1f)), Quaternion.Euler(0f, 180f, 0f)).transform;
            collectiblesOnLevel.Add(coin.gameObject);
            coin.GetChild(0).rotation = Quaternion.Euler(0f, transform.rotation.y + rotNextCoin * (i % 5), 0f);
            ChangeNumIn3();
        }
    }

    public void Add(string objName, float dist = 0)
    {
        switch (objName)
        {
            case "Coin":
            case "Coin2x":
            case "Coin3x":
            case "BigCoin":
                // Coin values: Coin 1, Coin2x 2, Coin3x 3, and BigCoin the "BigCoin" bonus value.
                // Under magnet with special ability (0,1), the three small coins count double, so
                // a Coin2x gives 4.
                int cc = objName == "Coin" ? 1 : (objName == "Coin2x" ? 2 : (objName == "Coin3x" ? 3 : (int)Settings.GetBonusValue("BigCoin")));
                if (Settings.magneted && Settings.IsSpecialAbility(0, 1) && objName != "BigCoin") cc *= 2;
                Quests.QEvent("take coin", cc);
                Quests.QEvent("earn coin", cc);
                Settings.IncreaseTotalRecordsProgress("TotalGolds", cc);
                Achievements.AEvent("collect coin", 1, cc);
                Settings.coinsRun += cc;
                coinCollectedByCreature += cc;
                hudScript.AssignCoins(Settings.coinsRun);
                break;
            case "Jetpack":
                JetpackOn();
                Character.CharSpeed = 30f;
                // The flight target is 30 units per unit of the "Jetpack" bonus value ahead of the
                // hero, matching the speed of 30 set above.
                jetpackDistance = hero.position.z + 30f * Settings.GetBonusValue("Jetpack");
                
                foreach (var c in collectiblesOnLevel)
                    Destroy(c);
                collectiblesOnLevel.Clear();

                // Picking up a jetpack wipes every coin and every "bonus"-tagged thing ahead. The
                // list is rebuilt with only the non-bonus entries, in their original order.
                if (listOfAllThings.Count > 0)
                {
                    GameObject[] thingss = listOfAllThings.ToArray();
                    listOfAllThings.Clear();
                    for (int i = 0; i < thingss.Length; i++)
                    {
                        if (thingss[i] && thingss[i].tag == "bonus")
                        {
                            Destroy(thingss[i]);
                            thingss[i] = null;
                        }
                        else
                            listOfAllThings.Add(thingss[i]);
                    }
                }
                break;
            case "Headstart":
                // Headstart clears the whole track ahead. Flight speed is 100 in mode 2 and 30
                // otherwise. The flight ends at the caller's dist, and rings are spaced 540 /
                // numberOfRings apart.
                GameObject[] things = listOfAllThings.ToArray();

                foreach (GameObject thing in things)
                      UtilsCR.DestroyThing(thing, true);
                listOfAllThings.Clear();
                
                things = collectiblesOnLevel.ToArray();
                
                foreach (GameObject thing in things)
                      UtilsCR.DestroyObj(thing);
                collectiblesOnLevel.Clear();

                JetpackOn();
                Character.CharSpeed = Settings.headstart == 2 ? 100f : 30f;
                headstartStartTime = Time.time;
                headstartDistance = 540f / Settings.numberOfRings;
                jetpackDistance = dist;
                break;
        }
    }

    /// <summary>
    /// Must run before the speed is changed, because beforeJetpackSpeed is what Update restores.
    /// Range(3, 21) gives 3..20 coins per lane. numIn4 = 4 makes the first scenario after flight a
    /// fresh one.
    /// </summary>
    void JetpackOn()
    {
        beforeJetpackSpeed = Character.CharSpeed;
        jetpack = true;
        jetpackCoinsAmount = UnityEngine.Random.Range(3, 21);
        jetpackCoinsCounter = 0;
        lastGenFood = hero.position.z + length;
        notGenFood = true;
        numIn4 = 4;
    }

    void GenerateDiffs(float z)
    {
        // A magnet placed earlier gets one roll for a three-lane coin field instead of the next
        // scenario quarter. GenerateCoinsForMagnet clears the flag whether or not it wins.
        if (magnetOnLocation)
        {
            if (GenerateCoinsForMagnet(lastGenFood))
            {
                numIn4 = 4;
                return;
            }
        }

        string prev = System.String.Empty;

        // Each call covers one tile. The next call starts from z + length.
        lastGenFood = z + length;

        if (numIn4 >= 4)
        {
            // The finish takes priority over a new scenario. It stops generation, sets endRun for
            // Update, places the character four tiles ahead with the finish sign beside it, and
            // halts the UFO's new flights.
            if (placeCreatureForChange)
            {
                notGenFood = true;
                endRun = true;
                heroScript.PlaceCharacter(z + 4f * length);
                placeCreatureForChange = false;
                Transform ufo = GameObject.Find("Ufo").transform;
                ufo.GetComponent<Ufo>().StopNewFly();
                Instantiate(signFinish, new Vector3(-3f, 0f, z + 4 * length), Quaternion.Euler(270, 180, 0));
                return;
            }

            string[] scens = ParseScenario.Sceneries;
            int curSc = 0;

            // Until the first river has been placed, once z passes changeFirstLocationDistance,
            // only the first amountOfRiverSceneries scenarios may be picked.
            if (firstLocationChanged || z < Settings.changeFirstLocationDistance)
                curSc = UnityEngine.Random.Range(0, scens.Length);
            else
                curSc = UnityEngine.Random.Range(0, Settings.amountOfRiverSceneries);
            
            // Each non-empty line is one row: its number followed by three column codes. Lines
            // containing "//" are skipped below.
            currScen = scens[curSc].Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            numIn4 = 0;
        }

        float currZ = 0;
        int j = 0;

        foreach (string next in currScen)
        {
            if (!next.Contains("//"))
            {
                string[] m = next.Split(' ');
                j = int.Parse(m[0]);
                // Keeps only rows whose z falls within quarter numIn4. Quarter 0 takes rows 1..5
                // (4.092..20.46) and quarter 1 takes rows 6..10, because of the +1 margin.
                if (fLength * j > length * numIn4 + 1 && fLength * j < length * (numIn4 + 1) + 1)
                {
                    // Chunk numIn4 starts at z, so row j lands at z + fLength*j minus
                    // the length already covered by earlier chunks.
                    currZ = z + fLength * j - numIn4 * length;
                    Transform t = null;
                    // Row rotation is offset by the row's position within its group of five.
                    float rot = transform.rotation.eulerAngles.y + rotNextCoin * (j % 5);
                    // Columns 1..3 map to the three lanes. Wide codes skip columns: "r" with i++,
                    // and "t", "^" and "a" with i = 4.
                    for (int i = 1; i < 4; i++)
                    {
                        switch (m[i])
                        {
                            case "0":
                                break;
                            case "1":
                                t = Breed.Instance().Get(coins[numIn3].name).Spawn(new Vector3(wroad * (i - 2), coins[numIn3].position.y, currZ), Quaternion.Euler(0f, 180f, 0f)).transform;
                                collectiblesOnLevel.Add(t.gameObject);
                                t.GetChild(0).rotation = Quaternion.Euler(0f, rot, 0f);
                                ChangeNumIn3();
                                break;
                            case "2":
                                if (Settings.IsSpecialAbility(0, 5))
                                {
                                    t = Breed.Instance().Get(coins[numIn3].name).Spawn(new Vector3(wroad * (i - 2), coins[numIn3].position.y, currZ), Quaternion.Euler(0f, 180f, 0f)).transform;
                                    collectiblesOnLevel.Add(t.gameObject);
                                    t.GetChild(0).rotation = Quaternion.Euler(0f, rot, 0f);
                                    ChangeNumIn3();
                                }
                                break;
                            // Places a coin, plus a second one half a lane right ("1-") or left
                            // ("-1") and half a row further ahead.
                            case "1-":
                            case "-1":
                                t = Breed.Instance().Get(coins[numIn3].name).Spawn(new Vector3(wroad * (i - 2), coins[numIn3].position.y, currZ), Quaternion.Euler(0f, 180f, 0f)).transform;
                                collectiblesOnLevel.Add(t.gameObject);
                                t.GetChild(0).rotation = Quaternion.Euler(0f, rot, 0f);
                                ChangeNumIn3();
                                t = Breed.Instance().Get(coins[numIn3].name).Spawn(new Vector3(wroad * (i - 2) + wroad / 2f * (m[i] == "1-" ? 1 : -1), coins[numIn3].position.y, currZ + fLength / 2f), Quaternion.Euler(0f, 180f, 0f)).transform;
                                collectiblesOnLevel.Add(t.gameObject);
                                t.GetChild(0).rotation = Quaternion.Euler(0f, rot, 0f);
                                ChangeNumIn3();
                                break;
                            case "2-":
                            case "-2":
                                if (Settings.IsSpecialAbility(0, 5))
                                {
                                    t = Breed.Instance().Get(coins[numIn3].name).Spawn(new Vector3(wroad * (i - 2), coins[numIn3].position.y, currZ), Quaternion.Euler(0f, 180f, 0f)).transform;
                                    collectiblesOnLevel.Add(t.gameObject);
                                    t.GetChild(0).rotation = Quaternion.Euler(0f, rot, 0f);
                                    ChangeNumIn3();
                                    t = Breed.Instance().Get(coins[numIn3].name).Spawn(new Vector3(wroad * (i - 2) + wroad / 2f * (m[i] == "2-" ? 1 : -1), coins[numIn3].position.y, currZ + fLength / 2f), Quaternion.Euler(0f, 180f, 0f)).transform;
                                    collectiblesOnLevel.Add(t.gameObject);
                                    t.GetChild(0).rotation = Quaternion.Euler(0f, rot, 0f);
                                    ChangeNumIn3();
                                }
                                break;
                            // A single-lane barrier. Past Settings.distanceMeteoriteAfter it
                            // becomes a fo1x prefab for this setting with probability 0.125,
                            // unless none exists. Main barriers get a random yaw.
                            case "s":
                                if (fo1x[currentSetting] == null || Character.Z < Settings.distanceMeteoriteAfter || UnityEngine.Random.value > chanceMeteorite1x)
                                    listOfAllThings.Add(Breed.Instance().Get(currentBarriers[0].name).Spawn(new Vector3(wroad * (i - 2), currentBarriers[0].position.y, currZ), currentBarriers == barriersMain ? Quaternion.Euler(currentBarriers[0].rotation.eulerAngles.x, UnityEngine.Random.Range(0, 360), 0) : Quaternion.identity));
                                else
                                    listOfAllThings.Add(((Transform)Instantiate(fo1x[currentSetting], new Vector3(wroad * (i - 2), fo1x[currentSetting].position.y, currZ), Quaternion.Euler(fo1x[currentSetting].rotation.eulerAngles.x, UnityEngine.Random.Range(0, 360), 0))).gameObject);
                                break;
                            case "t":
                                listOfAllThings.Add(Breed.Instance().Get(currentBarriers[1].name).Spawn(new Vector3(0f, currentBarriers[1].position.y, currZ), currentBarriers[1].rotation));
                                i = 4;
                                break;
                            // A barrier spanning columns i and i+1, centred between them at x =
                            // ±1.5. The column-2 case is mirrored in x and its child renamed
                            // "Right2". The falling variant is never used right after a row
                            // containing "j".
                            case "r":
                                if (fo2x[currentSetting] == null || Character.Z < Settings.distanceMeteoriteAfter || prev.Contains("j") || UnityEngine.Random.value > chanceMeteorite2x)
                                {
                                    GameObject curRoad = Breed.Instance().Get(currentBarriers[2].name).Spawn(new Vector3(i == 1 ? -wroad / 2f : wroad / 2f, currentBarriers[2].position.y, currZ), currentBarriers[2].rotation);
                                    
                                    if (i == 2)
                                        curRoad.transform.localScale = new Vector3(-1, 1, 1);

                                    curRoad.transform.GetChild(0).name = i == 1 ? "Left2" : "Right2";
                                    
                                    listOfAllThings.Add(curRoad);
                                }
                                else
                                    listOfAllThings.Add(((Transform)Instantiate(fo2x[currentSetting], new Vector3(i == 1 ? -wroad / 2f : wroad / 2f, fo2x[currentSetting].position.y, currZ), fo2x[currentSetting].rotation)).gameObject);
                                i++;
                                break;
                            // Jumper. lastJumperRoad keeps the column number (1..3), which
                            // PlaceRiver later reads.
                            case "j":
                                listOfAllThings.Add(Breed.Instance().Get(barriersBase[0].name).Spawn(new Vector3(wroad * (i - 2), barriersBase[0].position.y, currZ), barriersBase[0].rotation));
                                lastJumperRoad = i;
                                break;
                            case "j1":
                                listOfAllThings.Add(Breed.Instance().Get(barriersBase[0].name).Spawn(new Vector3(wroad * (i - 2), barriersBase[0].position.y, currZ), barriersBase[0].rotation));
                                PlaceCoinArc(wroad * (i - 2), currZ, rot);
                                break;
                            case "j2":
                                listOfAllThings.Add(Breed.Instance().Get(barriersBase[0].name).Spawn(new Vector3(wroad * (i - 2), barriersBase[0].position.y, currZ), barriersBase[0].rotation));
                                if (Settings.IsSpecialAbility(0, 5))
                                    PlaceCoinArc(wroad * (i - 2), currZ, rot);
                                break;
                            // Jumper with a bonus floating 5.5 ahead at y = 2.7. With probability
                            // chanceBonusReplacedByCoins, a coin arc replaces the bonus.
                            case "jb":
                                if (UnityEngine.Random.value > Settings.chanceBonusReplacedByCoins)
                                {
                                    // The box (bonuses[4]) can appear only while boxStatus is 0,
                                    // with probability 0.08. Otherwise a bonus is drawn from the
                                    // table.
                                    if (boxStatus != 0 || (boxStatus == 0 && UnityEngine.Random.value > 0.08f))
                                    {
                                        float[] chances = Settings.ChancesBonuses;
                                        float chance = UnityEngine.Random.value;

                                        for (int u = 0; u < chances.Length; u++)
                                        {
                                            // ChancesBonuses is cumulative: bonus u wins for
                                            // chance in [chances[u-1], chances[u]), and the last
                                            // threshold of 1 is inclusive. With {0.3, 0.6, 1}, a
                                            // chance of 0.45 picks u = 1. The intervals do not
                                            // overlap, so at most one bonus is placed.
                                            if (chance >= (u == 0 ? 0 : chances[u - 1]) && (chances[u] != 1 ? chance < chances[u] : chance <= chances[u]))
                                            {
                                                // A jetpack whose flight would pass the collect
                                                // distance is swapped for the fake jetpack,
                                                // bonuses[1], so the flight cannot carry the hero
                                                // past the finish.
                                                if (Settings.Bonuses[u] == "Jetpack" && PlanetSettings.GetValueCollect("distance") > 0 && currZ + 5.5f > PlanetSettings.GetValueCollect("distance") - Settings.GetBonusValue("Jetpack")) //fake bonus jetpack
                                                    listOfAllThings.Add(((Transform)Instantiate(bonuses[1], new Vector3(wroad * (i - 2), 2.7f, currZ + 5.5f), bonuses[u].rotation)).gameObject);
                                                else
                                                {
                                                    listOfAllThings.Add(((Transform)Instantiate(bonuses[u], new Vector3(wroad * (i - 2), 2.7f, currZ + 5.5f), bonuses[u].rotation)).gameObject);
                                                    // Arms GenerateCoinsForMagnet for the next
                                                    // GenerateDiffs call.
                                                    if (u == 0) magnetOnLocation = true;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        listOfAllThings.Add(((Transform)Instantiate(bonuses[4], new Vector3(wroad * (i - 2), 2.7f, currZ + 5.5f), bonuses[4].rotation)).gameObject);
                                        boxStatus = 1;
                                        boxPositionZ = currZ + 5.5f;
                                    }
                                }
                                else
                                    PlaceCoinArc(wroad * (i - 2), currZ, rot);

                                listOfAllThings.Add(Breed.Instance().Get(barriersBase[0].name).Spawn(new Vector3(wroad * (i - 2), barriersBase[0].position.y, currZ), barriersBase[0].rotation));

                                break;
                            case "i":
                                listOfAllThings.Add(Breed.Instance().Get(barriersBase[1].name).Spawn(new Vector3(wroad * (i - 2), barriersBase[1].position.y, currZ), barriersBase[1].rotation));
                                break;
                            case "^":
                                listOfAllThings.Add(Breed.Instance().Get(currentBarriers[3].name).Spawn(new Vector3(0f, currentBarriers[3].position.y, currZ), currentBarriers[3].rotation));
                                i = 4;
                                break;
                            case "a":
                                // A river cell becomes a river only when the last river is more
                                // than changeLocationMinDistance behind. Otherwise it falls back
                                // to the full-width barrier.
                                if (currZ - lastRiver > Settings.changeLocationMinDistance)
                                    PlaceRiver(currZ, false);
                                else
                                    listOfAllThings.Add(Breed.Instance().Get(currentBarriers[1].name).Spawn(new Vector3(0f, currentBarriers[1].position.y, currZ), currentBarriers[1].rotation));
                                i = 4;
                                break;
                        }
                    }
                }
            }
            prev = next;
            // Row 20 is the last row of a quarter pass. Reaching it advances numIn4 and stops
            // reading further lines.
            if (j == 20)
            {
                numIn4++;
                return;
            }
        }
    }

    void PlaceCoinArc(float x, float z, float coinRotation)
    {
        for (float d = 1; d < 6; d++)
        {
            // Five coins spaced 2 units apart, forming a jump arc of heights 1.1, 2, 2.5, 2, 1.1.
            Transform coin = Breed.Instance().Get(coins[numIn3].name).Spawn(new Vector3(x, d == 1 || d == 5 ? 1.1f : (d == 2 || d == 4 ? 2f : 2.5f), z + 2f * d), Quaternion.Euler(0f, 180f, 0f)).transform;
            collectiblesOnLevel.Add(coin.gameObject);
            coin.GetChild(0).rotation = Quaternion.Euler(0f, coinRotation + d * rotNextCoin, 0f);
            ChangeNumIn3();
        }
    }

    void GenStartFood()
    {
        int seconds = 5;
        // Starts content at the last tile boundary within five seconds of travel, minus half a
        // tile. At speed 20: 100 - 18.16 - 10.23 = 71.61.
        GenerateDiffs(seconds * Character.CharSpeed - seconds * Character.CharSpeed % length - length / 2f);
    }

    void GenFoodForJetpack(float len, bool headstart)
    {
        // Jetpack coins are 3 units apart. lastGenFood moves by exactly 3 per call.
        lastGenFood = len + 3;

        Transform coin = null;

        // During a successful headstart, a ring with a coin inside replaces the ordinary coin
        // whenever the ring target has been reached. After the last ring, a box follows.
        if (headstart && Settings.ringSuccess)
        {
            float h = 540f / Settings.numberOfRings;
            if (headstartDistance < lastGenFood)
            {
                Instantiate(barriersBase[2], new Vector3(wroad * (road - 1), 3f, lastGenFood), Quaternion.identity);
                headstartDistance = lastGenFood + h;
                ringNumber++;
                coin = Breed.Instance().Get(coins[numIn3].name).Spawn(new Vector3(wroad * (road - 1), coins[numIn3].position.y + 2.5f, lastGenFood), Quaternion.Euler(coins[numIn3].rotation.eulerAngles.x, coins[numIn3].rotation.eulerAngles.y, 0f)).transform;
                collectiblesOnLevel.Add(coin.gameObject);
                ChangeNumIn3();
                prevRoad = road;

                if (ringNumber == Settings.numberOfRings)
                {
                    Instantiate(bonuses[4], new Vector3(wroad * (road - 1), 3.5f, lastGenFood), bonuses[4].rotation);
                    Settings.ringSuccess = false;
                }
                
                return;
            }
        }

        if (jetpackCoinsCounter == jetpackCoinsAmount)
        {
            jetpackCoinsAmount = UnityEngine.Random.Range(3, 21);
            jetpackCoinsCounter = 0;
            // Lane switch: from a side lane to the middle, or from the middle to a random side. A
            // bridging coin goes halfway between the two lanes, 1.5 ahead. For example, prevRoad 2
            // and road 1 give 3 + 0 == wroad, so x = 1.5.
            road = prevRoad == 0 || prevRoad == 2 ? 1 : (UnityEngine.Random.Range(0, 2) == 0 ? 0 : 2);
            coin = Breed.Instance().Get(coins[numIn3].name).Spawn(new Vector3(wroad * (road - 1) + wroad * (prevRoad - 1) == wroad ? wroad / 2f : -(wroad / 2f), coins[numIn3].position.y + 2.5f, len + 1.5f), Quaternion.Euler(0f, 180f, 0f)).transform;
            collectiblesOnLevel.Add(coin.gameObject);
            coin.GetChild(0).rotation = Quaternion.Euler(0f, transform.rotation.y, 0f);
            ChangeNumIn3();
        }
        else
            jetpackCoinsCounter++;

        coin = Breed.Instance().Get(coins[numIn3].name).Spawn(new Vector3(wroad * (road - 1), coins[numIn3].position.y + 2.5f, lastGenFood), Quaternion.Euler(coins[numIn3].rotation.eulerAngles.x, coins[numIn3].rotation.eulerAngles.y, 0f)).transform;
        collectiblesOnLevel.Add(coin.gameObject);
        ChangeNumIn3();
        prevRoad = road;
    }

    Transform InstUFO()
    {
        heroScript.Move();
        return (Transform)Instantiate(UFO, new Vector3(-7, 5, cam.position.z + 15f), UFO.rotation);
    }

    void ChangeSetting()
    {
        // Picks any setting, possibly the current one. Every changesBeforeMOs changes, an MO
        // stretch begins. It uses startMOZ from lastGen before PlaceRiver resets it, and puts a
        // sign 45 units before the river.
        currentSetting = UnityEngine.Random.Range(0, locations.Count);

        currentLocations = locations[currentSetting];
        currentBarriers = BarriersForSetting(currentSetting);
        changeSettings++;

        if (changeSettings >= changesBeforeMOs)
        {
            // Reset to -1, not 0, so after the first stretch three more changes are needed to
            // reach 2.
            changeSettings = -1;
            notGenFood = true;
            MOs = true;
            startMOZ = lastGen;
            Instantiate(signROPrefab, new Vector3(signROPrefab.position.x, signROPrefab.position.y, lastRiver - 45f), signROPrefab.rotation);
        }
    }

    Transform[] BarriersForSetting(int numbOfSetting)
    {
        // Setting 4 always uses barriersAlt, settings 2 and 3 use it half the time, and all others
        // use barriersMain.
        if (numbOfSetting == 4 || ((numbOfSetting == 2 || numbOfSetting == 3) && UnityEngine.Random.value < 0.5f))
            return barriersAlt;
        return barriersMain;
    }

    void ChangeNumIn3()
    {
        // Cycles 0↔1 with two coin types, or 0→1→2→0 with three.
        if (isCoins123x == 2) numIn3 = numIn3 == 0 ? 1 : 0;
        else if (isCoins123x == 3) numIn3 = numIn3 == 0 ? 1 : (numIn3 == 1 ? 2 : 0);
    }

    public void Crash()
    {
        camScript.PlayAnimation("CameraCrashStopNew", true);
        camScript.SwitchShaderManager();

        // The first continue is free with special ability (0,4). Otherwise the panel appears only
        // if the player holds enough of the currency for this continue. Either way the choice
        // waits 2 seconds for the crash camera.
        if (newLifeNumber == 0 && Settings.IsSpecialAbility(0, 4))
            Invoke("ShowNewLifePanel", 2f);
        else if ((Settings.NewLifeCurrencyUsusal[newLifeNumber] ? Settings.coins : Settings.crystals) >= Settings.NewLifePrice[newLifeNumber])
            Invoke("ShowNewLifePanel", 2f);
        else
            Invoke("EndLevel", 2f);
    }

    public void RestartLevel()
    {
        // Empties every pool created in Initialize, plus the location pools, before the scene
        // reloads.
        bundleWork.ClearBreedLocations();

        foreach (Transform t in coins)
            Breed.Instance().Get(t.name).Clear();

        foreach (Transform t in barriersMain)
            Breed.Instance().Get(t.name).Clear();

        foreach (Transform t in barriersAlt)
            Breed.Instance().Get(t.name).Clear();

        foreach (Transform t in barriersBase)
            Breed.Instance().Get(t.name).Clear();

        GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    void ShowNewLifePanel()
    {
        // Freezes the game while the panel is open. EndLevel sets timeScale back to 1.
        Time.timeScale = 0;
        hudScript.ChangePanel("newlife");
    }

    public void EndLevel()
    {
        // Commits the run's coins and progress and saves it, resets run-wide statics such as
        // Character.Z and headstartDist, then reloads the "Run" scene.
        heroScript.EndLevel();
        hudScript.ChangePanel("loading");
        Settings.ChangeCoins(Settings.coinsRun);
        Settings.AddCoinsCollectedByAnimal(coinCollectedByCreature);
        Achievements.AEvent("collect point", 2, Settings.pointsRun % 100);
        Achievements.SaveOftenProgress();
        Quests.QEvent("take point", Settings.pointsRun % 100);
        Quests.ClearInonerunProgress();
        Quests.Save();
        Settings.distanceRun = (int)Character.Z;
        Settings.magneted = false;
        Settings.FailedLevel = true;
        Settings.pause = false;
        Settings.SaveAllTotalRecords();
        Settings.headstartDist = 0f;
        Character.Z = 0f;
        Settings.CheckForFavoriteAnimal();
        RestartLevel();
        Time.timeScale = 1f;
        Achievements.AEvent("run times", 11);
        Application.LoadLevel("Run");
    }

    public void ActiveNewLife()
    {
        // The charge mirrors the checks in Crash, so the free first continue costs nothing.
        if (newLifeNumber != 0 || !Settings.IsSpecialAbility(0, 4))
        {
            if (Settings.NewLifeCurrencyUsusal[newLifeNumber])
                Settings.ChangeCoins(-Settings.NewLifePrice[newLifeNumber]);
            else
                Settings.ChangeCrystals(-Settings.NewLifePrice[newLifeNumber]);
        }

        if (newLifeNumber < 4)
            newLifeNumber++;

        // Everything ahead is removed, and numIn4 = 4 makes the next GenerateDiffs start a new
        // scenario.
        if (listOfAllThings.Count > 0)
        {
            GameObject[] thingss = listOfAllThings.ToArray();

            foreach (GameObject thing in thingss)
                UtilsCR.DestroyThing(thing, true);
            listOfAllThings.Clear();
        }

        if (collectiblesOnLevel.Count > 0)
        {
            GameObject[] thingss = collectiblesOnLevel.ToArray();

            foreach (GameObject thing in thingss)
                UtilsCR.DestroyObj(thing);
            collectiblesOnLevel.Clear();
        }

        numIn4 = 4;
        Quests.QEvent("use newlife");
    }

    void PlaceNextLocation()
    {
        lastGen += length;

        int ran = 1;
        // Draws from indices 0..Length-2 and rerolls once on a repeat. If it still repeats, it
        // steps to a neighbouring index, so two identical tiles never follow each other. With a
        // single tile, index 0 is used.
        if (currentLocations.Length > 1)
        {
            ran = UnityEngine.Random.Range(0, currentLocations.Length - 1);
            if (ran == oldRand)
                ran = UnityEngine.Random.Range(0, currentLocations.Length - 1);
            if (ran == oldRand)
                ran = (oldRand < currentLocations.Length - 1) ? oldRand + 1 : oldRand - 1;
        }
        else
            ran = 0;

        oldRand = ran;

        Breed.Instance().Get(currentLocations[ran].name).Spawn(new Vector3(0f, 0f, lastGen), Quaternion.Euler(-90f, 180f, 0f));
    }

    public void PlaceStartLocations()
    {
        if (!alreadyInit) Initialize();

        if (startTiles.Count > 0)
        {
            foreach (GameObject tile in startTiles)
                UtilsCR.DestroyObj(tile);
            startTiles.Clear();
        }

        lastGen = -length;
        // Rebuilds the opening stretch from z = 0, with 4 tiles if Settings.orientation is true
        // and 6 otherwise. Start tiles are drawn from indices 1..Length-1.
        int numb = Settings.orientation ? 4 : numbStartTiles;
        for (int i = 0; i < numb; i++)
        {
            lastGen += length;
            int ran = UnityEngine.Random.Range(1, currentLocations.Length);

            if (ran == oldRand)
                ran = UnityEngine.Random.Range(1, currentLocations.Length);
            if (ran == oldRand)
                ran = (oldRand < currentLocations.Length - 1) ? oldRand + 1 : oldRand - 1;
            
            oldRand = ran;

            startTiles.Add(Breed.Instance().Get(currentLocations[ran].name).Spawn(new Vector3(0f, 0f, lastGen), Quaternion.Euler(-90f, 180f, 0f)));
        }
    }

    void PlaceRiver(float len, bool withJumper)
    {
        // On planet 0 in setting 4, an end tile is inserted first. It pushes the river and the
        // last placed thing a quarter tile further.
        if (Settings.planetSelected == 0 && currentSetting == 4)
        {
            Instantiate(bundleWork.GetEndTile(), new Vector3(0f, 0f, len + length / 4f), Quaternion.Euler(-90f, 0f, 0f));
            len += length / 4f;
            if (listOfAllThings.Count > 0)
            {
                Vector3 pos = listOfAllThings[listOfAllThings.Count - 1].transform.position;
                pos.z += length / 4f;
                listOfAllThings[listOfAllThings.Count - 1].transform.position = pos;
            }
        }
        // lastRiver marks two tiles past the river start. GenerateDiffs and PlaceSignAboutFO
        // measure from it.
        lastRiver = len + 2 * length;
        float mult = 12f;
        if (withJumper)
        {
            // Range(1, 3) gives lane 1 or 2, so the run-up jumper sits at x = -3 or 0. Without a
            // jumper, the last list entry is dropped from the queue.
            lastJumperRoad = UnityEngine.Random.Range(1, 3);
            listOfAllThings.Add(Breed.Instance().Get(barriersBase[0].name).Spawn(new Vector3(wroad * (lastJumperRoad - 2), barriersBase[0].position.y, len + length - 2f * mult), barriersBase[0].rotation));
        }
        else if (listOfAllThings.Count > 0)
            listOfAllThings.RemoveAt(listOfAllThings.Count - 1);
        // The first river always uses barriersBase[3]. Later rivers pick barriersBase[3] or [4].
        if (firstLocationChanged)
        {
            int ran = UnityEngine.Random.Range(3, 5);
            Breed.Instance().Get(barriersBase[ran].name).Spawn(new Vector3(0f, barriersBase[ran].position.y, len + length), barriersBase[ran].rotation);
        }

        else
        {
            Breed.Instance().Get(barriersBase[3].name).Spawn(new Vector3(0f, barriersBase[3].position.y, len + length), barriersBase[3].rotation);
            firstLocationChanged = true;
        }

        // Three jumper rows follow, at len + 8, len + 20 and len + 32 (mult = 12). Their lanes are
        // staggered from lastJumperRoad.
        if (lastJumperRoad == 2)
        {
            listOfAllThings.Add(Breed.Instance().Get(barriersBase[0].name).Spawn(new Vector3(wroad, barriersBase[0].position.y, len + mult - 4f), barriersBase[0].rotation));
            listOfAllThings.Add(Breed.Instance().Get(barriersBase[0].name).Spawn(new Vector3(-wroad, barriersBase[0].position.y, len + mult - 4f), barriersBase[0].rotation));
        }
        else
        {
            listOfAllThings.Add(Breed.Instance().Get(barriersBase[0].name).Spawn(new Vector3(0f, barriersBase[0].position.y, len + mult - 4f), barriersBase[0].rotation));
        }

        listOfAllThings.Add(Breed.Instance().Get(barriersBase[0].name).Spawn(new Vector3(lastJumperRoad == 1 ? wroad : (lastJumperRoad == 2 ? 0 : -wroad), barriersBase[0].position.y, len + mult * 2f - 4f), barriersBase[0].rotation));
        if (lastJumperRoad != 2)
        {
            listOfAllThings.Add(Breed.Instance().Get(barriersBase[0].name).Spawn(new Vector3(0f, barriersBase[0].position.y, len + mult * 3f - 4f), barriersBase[0].rotation));
        }
        else
        {
            listOfAllThings.Add(Breed.Instance().Get(barriersBase[0].name).Spawn(new Vector3(UnityEngine.Random.value <= .5f ? -wroad : wroad, barriersBase[0].position.y, len + mult * 3f - 4f), barriersBase[0].rotation));
        }
        ChangeSetting();
        // Moves both cursors past the river. For len = 400: lastGen = 430.69, lastGenFood = 461.38
        // and lastMOZ = 420.46.
        lastGen = len + 1.5f * length;
        lastGenFood = len + 3f * length;
        lastMOZ = len + length;
        
        if (Settings.planetSelected == 0 && currentSetting == 4)
            Instantiate(bundleWork.GetEndTile(), new Vector3(0f, 0f, lastGen), Quaternion.Euler(-90f, 180f, 0f));
    }

    bool GenerateCoinsForMagnet(float len)
    {
        magnetOnLocation = false;
        // With probability Chance3RoadsCoins, lays 10 rows of three coins, one row every 4.092
        // units. It then pushes lastGenFood two tiles ahead.
        if (UnityEngine.Random.value < Settings.Chance3RoadsCoins)
        {
            Transform coin = null;
            for (int i = 0; i < 10; i++)
            {
                len += fLength;
                float rot = transform.rotation.y + i * rotNextCoin;
                for (int u = 0; u < 3; u++)
                {
                    coin = Breed.Instance().Get(coins[numIn3].name).Spawn(new Vector3(wroad * (u - 1), coins[numIn3].position.y, len), Quaternion.Euler(0f, 180f, 0f)).transform;
                    coin.GetChild(0).rotation = Quaternion.Euler(0f, rot, 0f);
                    collectiblesOnLevel.Add(coin.gameObject);
                    ChangeNumIn3();
                }
            }
            lastGenFood += 2f * length;
            return true;
        }
        return false;
    }

    public void PlaceBoxForOpen()
    {
        Settings.boxOpened = true;
        Transform box = (Transform)Instantiate(bonuses[4], Vector3.zero, Quaternion.identity);
        box.localScale = 0.5f * Vector3.one;
        hudScript.ShowBox(box);
        Settings.ChangeItemAmount("Box", -1);
    }

    void PlaceMO()
    {
        // An MO stretch lasts 300 units from startMOZ. Every 30 units of hero travel, a placement
        // is made 150 ahead.
        if (hero.position.z < startMOZ + 300)
        {
            float zToPlace = hero.position.z + 150f;
            // 9 in 10 placements put one obstacle in a random lane, with coins in that lane.
            // Otherwise two lanes are blocked and the coins mark the free one.
            if (UnityEngine.Random.Range(1, 11) != 5)
            {
                road = UnityEngine.Random.Range(0, 3);
                listOfAllThings.Add(((Transform)Instantiate(runningObstacle, new Vector3(wroad * (road - 1), 0f, zToPlace), Quaternion.Euler(0f, 180f, 0f))).gameObject);
                PlaceCoinsBeforeMO(zToPlace, wroad * (road - 1));
            }
            else
            {
                int ran = UnityEngine.Random.Range(1, 4);
                int road2 = 0;
                int road3 = 1;
                
                switch (ran)
                {
                    case 1:
                        road = 0;
                        road2 = 1;
                        road3 = 2;
                        break;
                    case 2:
                        road = 1;
                        road2 = 0;
                        road3 = 2;
                        break;
                    case 3:
                        road = 2;
                        road2 = 0;
                        road3 = 1;
                        break;
                }

                PlaceCoinsBeforeMO(zToPlace, wroad * (road - 1));

                listOfAllThings.Add(((Transform)Instantiate(runningObstacle, new Vector3(wroad * (road2 - 1), 0f, zToPlace), Quaternion.Euler(0f, 180f, 0f))).gameObject);
                listOfAllThings.Add(((Transform)Instantiate(runningObstacle, new Vector3(wroad * (road3 - 1), 0f, zToPlace), Quaternion.Euler(0f, 180f, 0f))).gameObject);
            }
            lastMOZ = hero.position.z + 30f;
        }
        else
        {
            // Closing the stretch places a river with a jumper half a tile past the last tile, and
            // restarts scenario content.
            PlaceRiver(lastGen + length / 2f, true);
            MOs = false;
            notGenFood = false;
        }
    }

    void PlaceUFOAtTheEnd()
    {
        endRun = false;
        // Detaches the UFO and sends it to the collected animal, once the hero passes the finish
        // cursor.
        Transform ufo = GameObject.Find("Ufo").transform;
        ufo.localPosition = Vector3.zero;
        ufo.parent = null;
        ufo.GetComponent<Ufo>().FlyToCollectedAnimal();
        heroScript.isUfo(true);
    }

    void PlaceSignAboutFO()
    {
        float z = Character.Z + 70f;
        // The sign goes 70 ahead. If a river starts more than 45 beyond that point, the sign moves
        // to 10 past lastRiver instead.
        if (lastRiver - z > 45f) z = lastRiver + 10f;
        Instantiate(signFOPrefab, new Vector3(signFOPrefab.position.x, signFOPrefab.position.y, z), signFOPrefab.rotation);
        signAboutFOPlaced = true;
    }

    public void StartRun()
    {
        runStarted = true;
        AdMobManagerCR.Instance.HideBanner();
    }

    /// <summary>
    /// Saves records and quests on quit or scene teardown. The quit path also ends the session and
    /// updates the first-launch flag.
    /// </summary>
    void OnApplicationQuit()
    {
        Settings.SaveAllTotalRecords();
        FlurryManagerCR.endAndroidSession();
        Quests.Save();
        Settings.ChangeFirstLaunch();
    }

    void OnDestroy()
    {
        Settings.SaveAllTotalRecords();
        Quests.Save();
    }
}
