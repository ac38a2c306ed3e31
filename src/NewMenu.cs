/*
 * Runs the game's menu screens and its in-run display from one MonoBehaviour, reached through the
 * static Instance. Initialize finds GameLogic, the camera script, planets and every panel
 * transform, and the other methods depend on those links. ChangePanel and ChangeTab keep the
 * navigation state in currPanelName, currTab, currPanel, currTabPanel and currSlider, and the
 * team, shop, settings and record helpers read that state to find their buttons. Update branches
 * on runStarted: during a run it refreshes distance and points, animates the start text and runs
 * the pause countdown; otherwise it rotates and animates the team-panel animal and handles Escape.
 * Purchases, box rewards, quests and records go through the static Settings, PlanetSettings,
 * Quests and Achievements classes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class NewMenu : MonoBehaviour {
    /// <summary>
    /// Set at the start of Initialize, so it stays null until Start or ShowEndMenu has run on this
    /// object.
    /// </summary>
    public static NewMenu Instance;
    
    private Transform landscape;        // link to landscape menu
    private Transform portrait;         // link to portrait menu
    private UIPanel portraitPanel;      // to move menu up/down
    
    private Transform panelHome;        // link to home panel
    private Transform panelRun;         // link to running panel
    private Transform panelTeam;        // link to team panel
    private Transform panelShop;        // link to shop panel
    private Transform panelSettings;    // link to settings panel    
    private Transform panelLowButtons;  // link to low buttons panel
    private Transform panelEndMenu;     // link to end menu panel
    private Transform animalPlace;      // current animal place
    private Transform panelQuest;       // quests panel
    private Transform panel8Buttons;    // panel with choice of animal
    private Transform panelLeftRight;   // panel with moving buttons
    private Transform panelNewLife;     // panel with buy newlife
    private Transform panelLoading;     // panel with loading...
    private Transform panelQuitConfirm; // panel with quit confirm
    private Transform panelAskShop;     // panel with buy stuff
    private Transform panelStudy;       // panel with appearance study
    
    private UILabel animalCollectedText;    // label with animals collected
    
    // quest complete popup
    private Transform popup;
    private UILabel popupText;
    /// <summary>
    /// Holds only full panels; the overlay names end, newlife, askshop and study leave it
    /// unchanged, so Escape handling and the banner rule still see the panel underneath.
    /// </summary>
    private string currPanelName = "home"; // current panel
    /// <summary>
    /// On the team panel this also serves as the planet number passed to bundleWork and
    /// PlanetSettings lookups.
    /// </summary>
    private int currTab = 1;               // current tab
    /// <summary>
    /// Tint for locked animals, used on team grid portraits and on the stage model's Animal child.
    /// </summary>
    private Color lockColor = new Color(0.2f,0.13f,0.13f); // color for lock animal
    /// <summary>
    /// MoveStartText grows the label scale from begScale toward endScale at 50 units per second, so
    /// phase 0 lasts about (77 - 1) / 50 ≈ 1.5 s.
    /// </summary>
    private float endScale = 77;   // final scale for startText
    private float begScale = 1;    // start scale for startText
    private float currScale = 1;   // current scale for startText
    /// <summary>
    /// Weight of a coin in run points: 430 m with 7 coins gives 430 + 10 * 7 = 500 points in
    /// Update.
    /// </summary>
    private int coinsMult = 10;
    
    private Transform buttonBox;   // link to box button   
    
    private GameObject pauseMenu;         // link to pause menu
    private GameObject panelNoNetwork;    // link to panel
    
    private Transform placeForBox;     // link to place where to put a box   
    /// <summary>
    /// Used as a first-in, first-out queue: InformCompletedQuest appends, and MoveQuestPopup shows
    /// and removes index 0, one quest per popup cycle.
    /// </summary>
    private List<string> questList;    // quests which are completed
    private bool questComplete;        // if at least 1 quest is completed
    private float begPopupTime;        // time when popup is showed
    /// <summary>
    /// 0 = pick the next quest, 1 = slide in, 2 = hold, 3 = slide out; MoveQuestPopup advances it
    /// and wraps back to 0.
    /// </summary>
    private int wherePopup;            // in what phase popup is

    //END MENU PANEL LINKS
    private UILabel endDistance;
    private UILabel endCoins; 
    private UILabel endPoints;
    private UILabel endTitle;       
    
    //GAME
    private GameObject[] animals;      // Animals on current planet
    /// <summary>
    /// Initialize overwrites this with the inverse of the saved setting, so its first
    /// ChangeOrientation call passes the change check and binds every panel link.
    /// </summary>
    private bool orient=true;          // portrait or landscape
    private Transform currentAnimal;   // animal placed on stage
    private Transform animalInEndMenu; // animal placed on stage in endmenu
    private bool slide=false;          // sliding animal in team menu
    private bool animalInTeamTouched;  // animal in team touched for rotation
    private float startRotationY;      // start rotation animal in team menu
    private float startTouchCoordX;    // coord x after touch animal in team menu
    private Transform currPanel;         // link to current panel
    private Transform currTabPanel;      // link to current tab panel
    private Transform currSlider;        // link to current slider
    private int currentAnimalNumber;
    private bool playAnimalAnimation;  // if current animal can play random animation
    
    private Planets planets;           // link to planets
    private BundleWork bundleWork;     // link to bundleWork
    private bool endPanelOn = false;   // if end panel on
    /// <summary>
    /// -1 means the level has no distance goal: AssignMaxValues then hides the progress bar and
    /// AssignDistance leaves the slider alone.
    /// </summary>
    private int distanceToRun = -1;    // distance to run on current level
    
    // RUN
    [SerializeField]
    private Transform hero;            // link to hero
    private UISlider distPB;           // link to ProgressBar
    private UILabel coins;             // link to coin label
    private UILabel distance;          // link to distance label    
    /// <summary>
    /// Written by AssignCoins and read by Update's points formula.
    /// </summary>
    private int coinsValue = 0;        // coins has collected
    private Transform lab;             // link to text in the begining of run
    private bool isText = false;       // if text is under movement
    /// <summary>
    /// 0 = growing, 1 = holding, 2 = rising and fading; MoveStartText returns it to 0 when the
    /// label is cleared.
    /// </summary>
    private int phase = 0;             // phase of text movement
    private float begTime = 0;         // time when text movement started
    [SerializeField]
    private Transform bonusIcon;      // link to bonus icon object
    [SerializeField]
    private Transform itemIcon;        // link to item icon object
    [SerializeField]
    private Transform achievementButton; // link to achievement object
    [SerializeField]
    private Transform recordEntryButton; // link to record object
    
    /// <summary>
    /// icons and iconNames are parallel lists: one index refers to an icon object and its sprite
    /// name, so ShowIcon, RemoveIcon and RemoveStartIcons always change both together.
    /// </summary>
    private List<GameObject> icons;    // list of icons to be shown
    private List<string> iconNames;    // list of icons names to be shown
    private Transform placeForItemIcon;// parent for item icon
    public bool iconsMoveUp = false;   // if need to show up icons
    /// <summary>
    /// Indexed by item number (0 or 1) rather than by display slot.
    /// </summary>
    private GameObject[] iconsInMenu;  // icons that should be shown in main menu

    private UILabel coinsHomeLabel;    // link to coins Label in home menu
    private UILabel crystalsHomeLabel; // link to crystals Label in home menu
    private UILabel coinsShopLabel;    // link to coins Label in shop menu
    private UILabel crystalsShopLabel; // link to crystals Label in shop menu
    
    // link to logicScript
    private int points = 0;              // points collected
    private float timeUpdate = 0;         // time for updating points and distance on bar (for more perfomance)
    private GameLogic MainLink;        // link to mainLink
    private CameraS camScript;         // link to camScript
    
    private bool init = false;           // if initialized (yes it's a stupid name)
    private bool pauseOff = false;       // if pause just turned off
    private UILabel pauseCountdownLabel; // countdown before start
    /// <summary>
    /// Counts 3, 2, 1 on screen; PauseCountdown decrements it and puts it back to 3 once it reaches
    /// 0.
    /// </summary>
    private int pauseCountdownNum = 3;   // number of countdowns
    private float pauseDuration = 2;     // sec, pause duration
    /// <summary>
    /// Taken from realtimeSinceStartup because timeScale is still 0 while the countdown runs.
    /// </summary>
    private float startTime = 0;         // start time when pause left
    
    /// <summary>
    /// Together with delayAidle and newDelaySet, this times the random idle animation in
    /// PlayAidleAnimationIfNeed.
    /// </summary>
    private float lastAidleTime = 0;     // last time aidle animation played
    private float delayAidle = 3;        // sec, delay between playing aidle animation
    private bool newDelaySet = false;    // if new delay set
    private bool boxOpened;              // if box was opened
    private bool runStarted = false;     // if running started
    
    private AudioSource audBuy;          // link to audio play
    private Character charScript;        // link to character script, to change particles for jetpack, magnet and shield
    private bool questsOnScreen = false; // if quest window on screen
    
    // SHOP
    public Transform buyMoneyRoot;       // link to buy Money root of panel
    public Transform buyMoneyPrefab;     // link to the prefab
    /// <summary>
    /// Makes FillBuyMoneyButtons run only once, so the product buttons are not duplicated on later
    /// visits to the shop.
    /// </summary>
    private bool buyMoneyFilled = false; // if buy money panel has already been filled
      
    void Awake() {
    }
    /// <summary>
    /// ShowEndMenu can run Initialize before Start, so the init flag keeps the links from being
    /// looked up twice; the cash labels and the pending box check run on every Start.
    /// </summary>
    void Start () {
        if(!init) {
            Initialize();
        }  
        UpdateCashLabels();
        ShowBoxToOpen();
    }
    
    void Initialize() {
        // filling all links in Start()
        Instance = this;

        // Preferences load first because Settings.orientation, planetSelected and firstLaunch are
        // read further down in this setup.
        Settings.GetValuesFromPrefs();
        // MainLink and camScript must be set before ChangeOrientation, which reaches
        // ChangePanel("home") → MainLink.PlaceStartLocations and also calls
        // camScript.ChangePosition.
        MainLink = GameObject.Find("GameLogic").GetComponent<GameLogic>();     
        camScript = Camera.mainCamera.GetComponent<CameraS>(); 
        // portrait binding
        portrait=transform.GetChild(0).FindChild("portrait");        
        portraitPanel = portrait.GetComponent<UIPanel>();
        // landscape binding
        landscape=portrait;        
        // iconsInMenu
        iconsInMenu = new GameObject[4];
        //generic links
        panelLeftRight = transform.GetChild(0).FindChild("leftright");
        // Example: with Settings.orientation true, orient becomes false and
        // ChangeOrientation(true) is called; the two differ, so the binding branch runs.
        orient = !Settings.orientation;
        ChangeOrientation(!orient);

        // links initialized now; put current panel
        currPanel = panelHome;

        planets = GameObject.Find("Planets").GetComponent<Planets>();
        bundleWork = planets.gameObject.GetComponent<BundleWork>();

        // Can only be looked up after ChangeOrientation has bound panelRun; ShowIcon parents
        // run-time icons here.
        placeForItemIcon = panelRun.FindChild("AR/PlaceForIcons");
        icons = new List<GameObject>();
        iconNames = new List<string>();

        questList = new List<string>();

        placeForBox = GameObject.Find("PlaceForBox").transform;
        // Loads the prefab list for the selected planet, which PlaceAnimal indexes with its animal
        // number.
        animals = bundleWork.GetAnimals(Settings.planetSelected);
        audBuy = gameObject.GetComponent<AudioSource>();
        charScript = GameObject.Find("Animal").GetComponent<Character>();

        init = true;
    }
    
	void Update () {
        if(runStarted) { 
            // Distance, points and quest steps refresh at most once per 0.1 s of scaled time, so
            // they stop while timeScale is 0.
            if(Time.time - timeUpdate > 0.1f) {
                // distance needed for level;
                AssignDistance((int)Character.Z);
                // whole points calculated by PointSystem
                int newPoints = (int)Character.Z + coinsMult * coinsValue;
                Settings.pointsRun = newPoints;
                // Quest and achievement events fire in steps of 100 points. For example, with
                // points at 300 and newPoints at 457, one event fires and points becomes 400. A
                // jump of several hundred still counts as a single step.
                if(newPoints > points + 100) {
                    Quests.QEvent("take point", 100);
                    Achievements.AEvent("collect point", 2, 100);
                    points = newPoints - newPoints % 100;
                }
                timeUpdate = Time.time;
            }
            if(isText) {// move startText
                MoveStartText();
            }
            // pauseOff is raised by SwitchPause when leaving pause; the countdown clears it
            // through PauseOn(false).
            if(pauseOff) {
                PauseCountdown();
            }
        }        
        else {   // if menu paused
            // slide is true only while the team panel is open; the model turns 1 degree per pixel
            // of drag, so a touch starting at 180° and moved 40 px right gives 140°.
            if(slide) {  // right animal move
                if(currentAnimal && animalInTeamTouched) {
                    currentAnimal.rotation = Quaternion.Euler(0, startRotationY - (Input.mousePosition.x - startTouchCoordX), 0);
                }
            }
            // Only starts the random idle when the "aidle" clip is not already playing, so one
            // cycle finishes before the next is timed.
            if(playAnimalAnimation) {
                if(currentAnimal && !currentAnimal.animation.IsPlaying("aidle"))
                {
                  PlayAidleAnimationIfNeed();
                }
            }
            // Escape is handled only outside a run.
            if(Input.GetKeyDown(KeyCode.Escape)) {
                PressEscapeKey();
            }
        }
        // Runs in both states; after the queue empties it keeps running until phase 0 of
        // MoveQuestPopup clears questComplete.
        if(questComplete || questList.Count > 0) {
            MoveQuestPopup();
        }        
    }

    // Change panel in dependence panel string
    public void ChangePanel(string panel) {
        // The banner hides when leaving home for any panel except study, and shows again on
        // returning home unless this is the first launch.
        if(currPanelName == "home" && panel != "home" && panel != "study") {
            AdMobManagerCR.Instance.HideBanner();
        }
        else if(panel == "home" && !Settings.firstLaunch) {
            AdMobManagerCR.Instance.ShowBanner();
        }
        // Overlay panels open on top of the current panel without replacing it as the navigation
        // state.
        if(panel != "end" && panel != "newlife" && panel != "askshop" && panel != "study") {
            currPanelName = panel;
        }
        switch(panel) {
            case "home": /* panelHome */
                // Stage models from the team panel and the end menu are destroyed, so no 3D animal
                // stays in front of the home screen.
                if(currentAnimal) {  // destroy animal for start run if needed
                    Destroy(currentAnimal.gameObject);
                }  
                if(animalInEndMenu) {
                    Destroy(animalInEndMenu.gameObject);
                }
                MainLink.PlaceStartLocations();
                UpdateCashLabels();
                slide = false;
                panelHome.gameObject.SetActive(true);
                panelTeam.gameObject.SetActive(false);
                panelShop.gameObject.SetActive(false);
                panelSettings.gameObject.SetActive(false);
                panelLowButtons.gameObject.SetActive(true);
                panelEndMenu.gameObject.SetActive(false);
                panelQuest.gameObject.SetActive(true);
                panelLeftRight.gameObject.SetActive(false);
                panelNewLife.gameObject.SetActive(false);
                currPanel = panelHome;
                // Rebuilds the item icons, because the counts may have changed in the shop or from
                // a box.
                ShowIconsInMainMenu();
                portraitPanel.Refresh();
            break;
            case "team": /* panelTeam */
                // Turns on drag rotation in Update.
                slide = true;
                panelHome.gameObject.SetActive(false);
                panelTeam.gameObject.SetActive(true);
                panelShop.gameObject.SetActive(false);
                panelSettings.gameObject.SetActive(false);
                currPanel = panelTeam;
                // ChangeTab on the team panel already places animal 0 of that planet; the lines
                // below then replace it.
                ChangeTab(Settings.planetSelected);
                
                // Coming from the end menu, the newly unlocked animal is shown; otherwise the last
                // viewed animal number is shown again.
                if(animalInEndMenu) {
                    Destroy(animalInEndMenu.gameObject);
                    PlaceAnimal(Settings.animalUnlocked);
                }
                else {
                    PlaceAnimal(currentAnimalNumber);
                }
                portraitPanel.Refresh();
            break;
            case "settings":
                if(currentAnimal) {  // destroy animal for start run if needed
                    Destroy(currentAnimal.gameObject);
                }  
                slide = false;
                panelSettings.gameObject.SetActive(true);
                panelHome.gameObject.SetActive(false);
                panelTeam.gameObject.SetActive(false);
                panelShop.gameObject.SetActive(false);
                currPanel = panelSettings;
                ChangeTab(0);
                portraitPanel.Refresh();
            break;
            case "shop":
                if(currentAnimal) {  // destroy animal for start run if needed
                    Destroy(currentAnimal.gameObject);
                }  
                UpdateCashLabels();
                slide = false;
                panelHome.gameObject.SetActive(false);
                panelShop.gameObject.SetActive(true);
                panelTeam.gameObject.SetActive(false);
                panelSettings.gameObject.SetActive(false);
                currPanel = panelShop;
                ChangeTab(0);
                portraitPanel.Refresh();
                // Product buttons are created the first time the shop opens.
                if(!buyMoneyFilled) {
                    FillBuyMoneyButtons();
                }
            break;
            case "run":  // panelRun
                // currPanelName is already "run" at this point, so the study case sets timeScale
                // to 0; run setup continues below, and CloseStudyPanel restores timeScale to 1.
                if(Settings.needToShowStudy) 
                    ChangePanel("study");
                    
                runStarted = true;
                if(currentAnimal) {  // destroy animal for start run if needed
                    Destroy(currentAnimal.gameObject);
                }   
                if(animalInEndMenu) {
                    Destroy(animalInEndMenu.gameObject);
                }
                // Sets the distance goal and the start text from the planet's "distance" collect
                // value.
                AssignSomeStartValues();
                panelTeam.gameObject.SetActive(false);
                panelEndMenu.gameObject.SetActive(false);
                panelHome.gameObject.SetActive(false);
                panelRun.gameObject.SetActive(true);
                panelLowButtons.gameObject.SetActive(false);
                panelQuest.gameObject.SetActive(true);
                currPanel = panelRun;
                panelLeftRight.gameObject.SetActive(true);
            break;
            case "end":  // panelEndMenu
                panelNewLife.gameObject.SetActive(false);
                panelEndMenu.gameObject.SetActive(true);
            break;
            case "newlife":  // endMenu
                // Filled before being shown, so the price matches MainLink.newLifeNumber.
                FillNewLifePanel();
                panelNewLife.gameObject.SetActive(true);
            break;
            case "loading":  // resetting current scene with new one from MainLink
                // Hides the run and new-life panels behind the loading screen.
                panelLoading.gameObject.SetActive(true);
                panelRun.gameObject.SetActive(false);
                panelNewLife.gameObject.SetActive(false);
            break;
            case "quit":  // quit confirm panel
                panelQuitConfirm.gameObject.SetActive(true);
            break;
            case "askshop":  // buy immediately panel
                panelAskShop.gameObject.SetActive(true);
            break;
            case "study":  // appearance study panel
                panelStudy.gameObject.SetActive(true);
                // The game is frozen only when study opens over a run; opened from home, it leaves
                // timeScale alone.
                if(currPanelName == "run") {
                    Time.timeScale = 0;
                }
            break;
        }
    }
    
    // enable and disable tabs
    public void ChangeTab(int tab) {
        // Tab 0 also resets the tab button lines: ButtonTab0 gets ActiveLine(false) and every
        // other button except "background" gets true; other tab numbers leave the lines as they
        // are.
        if(tab == 0) {
            Transform panelTabButtons = currPanel.FindChild("ATL/PanelTabButtons");
            foreach(Transform child in panelTabButtons) {
                if(child.name != "background") {
                    child.GetComponent<SwitchTab>().ActiveLine(child.name != ("ButtonTab" + tab));
                }
            }
        }
        
        currTab = tab;
        // The team panel has no ACTabs children to switch; its tab number selects a planet
        // instead.
        if(currPanelName != "team") {
            Transform tabs = currPanel.FindChild("ACTabs");        
            foreach(Transform childTab in tabs) {
                // Tab panels are matched by a name that contains the tab number as text, and all
                // others are hidden.
                if(childTab.name.Contains(tab.ToString())) {
                    childTab.gameObject.SetActive(true);
                    currTabPanel = childTab;
                    // The shop keeps the slider of the visible tab, which ResetButtonsPosition and
                    // MoveOtherButton then move.
                    if(currPanelName == "shop") {                       
                        currSlider = childTab.FindChild("Slider");
                        UpdateCashLabels();
                    }
                }
                else {
                    childTab.gameObject.SetActive(false);
                } 
            }       
        }
        switch(currPanelName) {
            case "team":
                // Loads the planet's animals, resets to its first animal and repaints the grid
                // portraits for that planet.
                animals = bundleWork.GetAnimals(tab);
                currentAnimalNumber = 0;
                PlaceAnimal(0);
                FillTeamButtons();
                break;
            case "shop":
                ResetButtonsPosition(tab);
                break;
            case "settings":
                if(tab == 2)
                {
                    // The records list is rebuilt on every visit so it shows current Settings
                    // values.
                    Transform recordsGrid = currTabPanel.FindChild("Slider/Grid");
                    if(recordsGrid.GetChildCount() > 0)
                    {
                        foreach(Transform child in recordsGrid) {
                            Destroy(child.gameObject);
                            if(recordsGrid.GetChildCount() == 0) {
                                break;
                            }
                        }
                    }
                    // The first four rows are records 0 and 1, each as a per-run and a total entry
                    // with the GCLogo shown; after them come the other per-run records from index
                    // 2, then the other totals, all without the logo.
                    int ind = 0;
                    PlaceRecordEntry(0, ind++, recordsGrid, false, true);
                    PlaceRecordEntry(0, ind++, recordsGrid, true, true);
                    PlaceRecordEntry(1, ind++, recordsGrid, false, true);
                    PlaceRecordEntry(1, ind++, recordsGrid, true, true);
                    for(int i = 2; i < Settings.Records.Length; i++) {
                        PlaceRecordEntry(i, ind++, recordsGrid, false, false);
                    }
                    for(int i = 2; i < Settings.RecordsTotal.Length; i++) {
                        PlaceRecordEntry(i, ind++, recordsGrid, true, false);
                    }
                    // Requests a grid layout and moves the scroll bar back to 0, forcing an update
                    // before and after the change.
                    recordsGrid.GetComponent<UIGrid>().repositionNow = true;
                    currTabPanel.FindChild("ScrollBar").GetComponent<UIScrollBar>().ForceUpdate();
                    currTabPanel.FindChild("ScrollBar").GetComponent<UIScrollBar>().scrollValue = 0;
                    currTabPanel.FindChild("ScrollBar").GetComponent<UIScrollBar>().ForceUpdate();
                }
                else if(tab == 3)
                {
                    currSlider = currTabPanel.FindChild("Slider");
                    // The achievement list is rebuilt only when Settings flags it as out of date.
                    if(Settings.needUpdateAchievement)
                        FillAchievementList();
                }
                else if(tab == 4) {
                    Quests.QEvent("look authors", 1);
                }
                break;
        }
    }
    // choice animal in team panel
    void FillTeamButtons() {
        // One button per child of the 8Buttons panel, looked up by index as Button0, Button1 and
        // so on.
        for(int i=0, chCount = panel8Buttons.GetChildCount(); i<chCount; i++) {
            FillTeamButton(i);
        }
    }
    
    /// <summary>
    /// Sets the portrait atlas and sprite for animal number on the current planet, and tints it
    /// lockColor if still locked or white if unlocked.
    /// </summary>
    void FillTeamButton(int number) {
        Transform button = panel8Buttons.FindChild("Button" + number);
        UISprite sprTeam = button.FindChild("AnimalPic").GetComponent<UISprite>();
        sprTeam.atlas = planets.GetAnimalsPortraitsAtlas(currTab);
        sprTeam.spriteName = PlanetSettings.GetAnimalName(currTab, number);
        if(!PlanetSettings.GetAnimalUnlock(currTab, number)) {
            sprTeam.color = lockColor;
        }
        else {
            sprTeam.color = Color.white;
        }
    }

    /// <summary>
    /// Instantiates one record row under the grid at zero local position and unit scale; total
    /// picks RecordsTotal and RecordsTotalTexts instead of Records and RecordsTexts.
    /// </summary>
    void PlaceRecordEntry(int numberInRecords, int numberInList, Transform parentOfRecord, bool total, bool gamecenter) {
        Transform recordButton = (Transform)Object.Instantiate(recordEntryButton, Vector3.zero, Quaternion.identity);
        if(gamecenter) {
            recordButton.FindChild("GCLogo").gameObject.SetActive(true);            
        }
        recordButton.parent = parentOfRecord;
        recordButton.localPosition = Vector3.zero;
        recordButton.localScale = Vector3.one;
        recordButton.FindChild("TitleLabel").GetComponent<UILabel>().text = (total ? Settings.RecordsTotalTexts[numberInRecords] : Settings.RecordsTexts[numberInRecords]);
        // List row 6 shows the favourite animal's name in place of a number; with at least five
        // per-run records that row is Records index 4.
        if(numberInList != 6) {
            recordButton.FindChild("BodyLabel").GetComponent<UILabel>().text = (total ? Settings.RecordsTotal[numberInRecords].ToString() : Settings.Records[numberInRecords].ToString());
        }
        else {
            recordButton.FindChild("BodyLabel").GetComponent<UILabel>().text = PlanetSettings.GetAnimalNameByAnimalString(Settings.FavoriteAnimal);
        }
    }
    
    // placing current big animal
    public void PlaceAnimal(int cr) {
        // Replaces the stage animal with prefab cr of the current planet's list, then sets its
        // layer, scale, position, lock tint, description text and the action button.
        currentAnimalNumber = cr;
        if(currentAnimal) {  // destroy last animal if exist
            Destroy(currentAnimal.gameObject);
        }
        // Spawned rotated 180° around Y; TouchAnimalInTeam later reads this angle as the start of
        // a drag.
        currentAnimal = ((GameObject)Object.Instantiate(animals[cr], Vector3.zero, Quaternion.Euler(0,180,0))).transform;
        currentAnimal.animation.Play("idle");
        
        // change layer
        currentAnimal.gameObject.layer = 8;
        foreach(Transform child in currentAnimal) {
            child.gameObject.layer = 8;
        }
        // change size
        if(UtilsCR.GetOnlyName(currentAnimal.name)!="Robot") {
            currentAnimal.localScale = 0.4f*animals[cr].transform.localScale;
        }
        else {
            currentAnimal.localScale = 0.6f*animals[cr].transform.localScale;
        }

        // change parent
        currentAnimal.parent = animalPlace;

        // fit in position
        currentAnimal.localPosition = Vector3.zero;
        
        // fit z position
        Vector3 position = animalPlace.position;
        // World z is forced to -0.6 after parenting, while x and y come from animalPlace.
        position.z = -0.6f;
        currentAnimal.position = position;
        
        // change text
        animalCollectedText.text = PlayerPrefs.GetInt("GoldCollectedBy" + PlanetSettings.GetAnimalName(currTab, cr), 0).ToString();
        
        if(!PlanetSettings.GetAnimalUnlock(currTab, cr)) {
            currentAnimal.FindChild("Animal").renderer.material.color = lockColor;
        }
        
        panelTeam.FindChild("AT/Text/AnimalText").GetComponent<UILabel>().text = PlanetSettings.GetAnimalDescription(currTab, currentAnimalNumber);
        
        playAnimalAnimation = (cr <= 100);
        
        // Locked shows Buy; unlocked but not the selected planet and animal shows Select; the
        // selected animal shows Run.
        if(!PlanetSettings.GetAnimalUnlock(currTab, cr)) {
            ChangeButtonInTeamPanel("Buy");
        }
        else if(Settings.planetAnimalSelected != currTab || Settings.animalSelected != cr) {
            ChangeButtonInTeamPanel("Select");
        }
        else {
            ChangeButtonInTeamPanel("Run");
        }
    }
    
    public void ChangeButtonInTeamPanel (string btnName) {
        // Exactly the button named "Button" + btnName is turned on and all the others are turned
        // off.
        btnName = "Button" + btnName;
        Transform buttons = animalPlace.FindChild("Buttons");
        foreach(Transform button in buttons) {
            if(button.name == btnName) {
                if(!button.gameObject.activeSelf)
                    button.gameObject.SetActive(true);
            }
            else if(button.gameObject.activeSelf) {
                button.gameObject.SetActive(false);
            }
            // The buy price label is refreshed on every call, even while that button is hidden.
            if(button.name == "ButtonBuy") {
                UILabel label = button.FindChild("PriceLabel").GetComponent<UILabel>();
                int textPrice = PlanetSettings.GetValue(currTab, currentAnimalNumber, "animal price");
                label.text = textPrice.ToString();
            }
        }
    }
    
    public void PlaceAnimalInEndMenu() {  // new animal after leveling
        // A run that unlocked an animal shows that animal from the current planet; otherwise the
        // selected animal from its own planet is shown.
        int planetNumber = Settings.UnlockedNewAnimal ? Settings.planetSelected : Settings.planetAnimalSelected;
        int animalNumber = Settings.UnlockedNewAnimal ? Settings.animalUnlocked : Settings.animalSelected;
        animalInEndMenu = ((GameObject)Object.Instantiate(bundleWork.GetAnimal(planetNumber, animalNumber), 
            Vector3.zero, Quaternion.identity)).transform;
        if(UtilsCR.GetOnlyName(animalInEndMenu.name)!="Robot") {
            // Uses an absolute uniform scale, 0.3 or 0.5 for "Robot", not one relative to the
            // prefab's scale.
            animalInEndMenu.localScale = 0.3f * Vector3.one;
        }
        else {
            animalInEndMenu.localScale = 0.5f * Vector3.one;
        }
        animalInEndMenu.rotation = Quaternion.Euler(0, 180, 0);
        // Placed under AC/AnimalPlace of the end menu panel and drawn on layer 8, like the team
        // stage animal.
        Transform animalPlace0 = panelEndMenu.FindChild("AC/AnimalPlace");
        animalInEndMenu.parent = animalPlace0;
        animalInEndMenu.localPosition = Vector3.zero;
        animalInEndMenu.animation.Play("idle");
        
        // change layer
        animalInEndMenu.gameObject.layer = 8;
        foreach(Transform child in animalInEndMenu) {
            child.gameObject.layer = 8;
        } 
    }
    
    // true - portrait; false - landscape
    public void ChangeOrientation(bool portr) {
        // Does nothing if the requested orientation is already current; otherwise it flips the
        // screen and looks up every panel link again under the root.
        if(orient != portr) {
            portrait.gameObject.SetActive(portr);
            orient = portr;

            Transform root = portr ? portrait : landscape;
            Screen.orientation = portr ? ScreenOrientation.Portrait : ScreenOrientation.Landscape; // set Portrait or Landscape
        
            panelHome = root.FindChild("PanelHome");
            panelTeam = root.FindChild("PanelTeam");
            panelShop = root.FindChild("PanelShop");
            panelSettings = root.FindChild("PanelSettings");
            panelLowButtons = root.FindChild("PanelLowButtons");
            panelEndMenu = root.FindChild("PanelEndMenu");
            panelQuest = root.FindChild("PanelQuest");
            panelNewLife = root.FindChild("PanelNewLife");
            panelLoading = root.FindChild("PanelLoading");

            animalPlace = panelTeam.FindChild("AC/AnimalPlace");
            panel8Buttons = panelTeam.FindChild("AC/8Buttons");
            panelQuitConfirm = root.FindChild("PanelQuitConfirm");   
            panelAskShop = root.FindChild("PanelAskShop");       
            panelStudy = root.FindChild("PanelStudy");       
            
            animalCollectedText = animalPlace.FindChild("AnimalCollected").GetComponent<UILabel>();
            
            panelNoNetwork = root.FindChild("PanelNoNetwork").gameObject;

            // The popup is the first child of the first child of PanelPopup; MoveQuestPopup slides
            // it.
            popup = root.FindChild("PanelPopup").GetChild(0).GetChild(0); 
            popupText = popup.FindChild("Label").GetComponent<UILabel>();
            
            
            // PANEL RUN
            panelRun = root.FindChild("PanelRun");
            distPB = panelRun.FindChild("ATL/ProgressBarDistance").GetComponent<UISlider>();
            distance = panelRun.FindChild("ATR/LabelDistance").GetComponent<UILabel>();
            coins = panelRun.FindChild("ATR/LabelCoins").GetComponent<UILabel>();
            lab = panelRun.FindChild("AC/StartText");
            
            pauseMenu = root.FindChild("PanelPause").gameObject;
            pauseCountdownLabel = panelRun.FindChild("AC/PauseCountdown").GetComponent<UILabel>();
            // END PANEL RUN
            
            buttonBox = root.FindChild("ButtonBox");
            
            //COIN LABELS
            coinsHomeLabel = panelHome.FindChild("ATR/coinsLabel").GetComponent<UILabel>();
            crystalsHomeLabel = panelHome.FindChild("ATR/crystalsLabel").GetComponent<UILabel>();
            coinsShopLabel = panelShop.FindChild("AT/Golds/coinsLabel").GetComponent<UILabel>();
            crystalsShopLabel = panelShop.FindChild("AT/Golds/crystalsLabel").GetComponent<UILabel>();
            
            //END MENU
            endPoints = panelEndMenu.FindChild("AC/Scores/Points/Label").GetComponent<UILabel>();
            endCoins = panelEndMenu.FindChild("AC/Scores/Golds/Label").GetComponent<UILabel>();
            endDistance = panelEndMenu.FindChild("AC/Scores/Distance/Label").GetComponent<UILabel>();
            // END MENU        
            endTitle = panelEndMenu.FindChild("AC/TitleLabel").GetComponent<UILabel>();
            
            // Reapplies the current panel so visibility matches the freshly bound transforms.
            ChangePanel(currPanelName);
    
            // Refills the shop bonus rows and moves the camera for the new orientation.
            FillShopBonusButtons();
            camScript.ChangePosition(portr);
        }
    }
    // move ALL buttons in shop
    void ResetButtonsPosition(int tab) {
        // reset pos Y by sliding
        int pos = 0;
        // Finds the first row whose background is 160 tall, the expanded state, shrinks its
        // background and collider to 80 and hides its extra items; pos ends equal to the child
        // count if none is expanded.
        foreach(Transform child in currSlider) {
            Transform background = child.FindChild("Background");
            if(background.localScale.y == 160) {
                BoxCollider bc = (BoxCollider)child.collider;
                Vector3 v = bc.center;
                v.y = 0;
                bc.center = v;
                v = bc.size;
                v.y = 80;
                bc.size = v;
                background.localScale = new Vector3(background.localScale.x, 80, 1);
                child.FindChild("ItemsForHide").gameObject.SetActive(false);
                break;
            }
            pos++;
        }
        // Rows after the collapsed one move up by 80 to close the gap, e.g. with row 2 collapsed,
        // rows 3 and up each gain 80 in y.
        int counter = 0;
        foreach(Transform child in currSlider) {
            if(counter > pos) {
                child.localPosition = new Vector3(child.localPosition.x,
                                                        child.localPosition.y + 80,
                                                        child.localPosition.z);
            }
            counter++;
        }
        // Snaps the draggable panel back into bounds after the moves.
        UIDraggablePanel udp = currSlider.GetComponent<UIDraggablePanel>();
        udp.ResetPosition();
    }    
    
    void FillShopBonusButtons() {
        int counter = 0;
        // The first five rows of the shop's Panel0 slider are bonus upgrades from
        // BonusesForUpgrade; rows after them are items indexed from 0 by counter - 5.
        Transform slider = panelShop.FindChild("ACTabs/Panel0/Slider");
        foreach(Transform child in slider) {   
            if(counter < 5) {
                child.FindChild("ItemIcon").GetComponent<UISprite>().spriteName = Settings.BonusesForUpgrade[counter];
                child.FindChild("ItemName").GetComponent<UILabel>().text = Settings.BonusesForUpgrade[counter];
                int progress = Settings.GetBonusLevel(Settings.BonusesForUpgrade[counter]);
                
                // Each upgrade level fills 0.2 of the bar, e.g. level 3 → 0.6; level 5 is full and
                // hides the price and currency icon.
                child.FindChild("ProgressBar").GetComponent<UISlider>().sliderValue = 0.2f * progress;
                if(progress == 5) { // full upgrade
                    child.FindChild("CurrencyIcon").gameObject.SetActive(false);
                    child.FindChild("Price").gameObject.SetActive(false);
                    child.GetComponent<ShopButton>().FullUpgrade(false);
                }
                else {
                    child.FindChild("ItemsForHide/Description").GetComponent<UILabel>().text = Settings.GetDescriptionUpgrade(Settings.BonusesForUpgrade[counter]);
                    child.FindChild("Price").GetComponent<UILabel>().text = Settings.GetUpgradePrice(Settings.BonusesForUpgrade[counter]).ToString();
                }
            }
            else {
                child.FindChild("ItemIcon").GetComponent<UISprite>().spriteName = Settings.ItemNames[counter - 5]; 
                child.FindChild("ItemsForHide/Description").GetComponent<UILabel>().text = Settings.ItemDescriptions[counter - 5]; 
                child.FindChild("ItemName").GetComponent<UILabel>().text = Settings.ItemNames[counter - 5];
                child.FindChild("Price").GetComponent<UILabel>().text = Settings.ItemPrices[counter - 5].ToString();
                // The "Box" item shows a fixed text in place of an owned count.
                child.FindChild("ItemCount").GetComponent<UILabel>().text = (Settings.ItemNames[counter - 5] != "Box" ? "You have: " + Settings.GetItemAmount(counter - 5) : "Open immediately");
            }
            counter++;
        }
    }
    
    // move OTHER buttons in shop and other panels
    public void MoveOtherButton(int direction, int number, bool lastButton) {
        // On the last button the incoming direction is reversed: 1 becomes -1 and any other value
        // becomes 1.
        if(lastButton) {
            direction = (direction == 1 ? -1 : 1);
        }
        int counter = 0;
        int fullId = -1;
        // Looks for a row expanded to 300 and collapses it to 150; fullId records its index, or
        // stays -1 if none was expanded.
        foreach(Transform child in currSlider) {
            Transform background = child.FindChild("Background");
            if(background.localScale.y == 300) {
                BoxCollider bc = (BoxCollider)child.collider;
                Vector3 v = bc.center;
                v.y = 0;
                bc.center = v;
                v = bc.size;
                v.y = 150;
                bc.size = v;
                background.localScale = new Vector3(background.localScale.x, 150, 1);
                child.FindChild("ItemsForHide").gameObject.SetActive(false);
                fullId = counter;
                break;
            }
            else if(fullId != -1) {
                if(number > fullId) {
                    direction = 1;
                }
                else {
                    direction = -1;
                }
                break;
            }
            counter++;
        }
        // With a collapsed row, the direction depends only on whether the pressed row is below it
        // (1) or above it (-1).
        if(fullId != -1) {
            if(number > fullId) {
                direction = 1;
            }
            else {
                direction = -1;
            }
        }
        counter = 0;
        if(fullId == -1) {
            UIScrollBar uis = currTabPanel.FindChild("ScrollBar").GetComponent<UIScrollBar>();
            foreach(Transform child in currSlider) {
                // With nothing collapsed: for the last button, or when the scroll value is under
                // 0.8, rows after number shift by direction * 150; at 0.8 or more, rows up to
                // number shift the opposite way.
                if(lastButton || (counter > number && uis.scrollValue < 0.8f)) {
                    child.localPosition = new Vector3(child.localPosition.x,
                                                        child.localPosition.y + direction * 150,
                                                        child.localPosition.z);
                }
                else if(!lastButton && uis.scrollValue >= 0.8f && counter <= number) {
                    child.localPosition = new Vector3(child.localPosition.x,
                                                        child.localPosition.y - direction * 150,
                                                        child.localPosition.z);
                }
                counter++;
            }
        }
        else {
            foreach(Transform child in currSlider) {
                // Only rows between the pressed row and the collapsed one move; e.g. fullId 2 and
                // number 5 move rows 3, 4 and 5 up by 150.
                if(number < fullId ? (counter > number && counter <= fullId) : (counter <= number && counter > fullId)) {
                    child.localPosition = new Vector3(child.localPosition.x,
                                                            child.localPosition.y + direction * 150,
                                                            child.localPosition.z);
                }
                counter++;
            }
        }    
    }
    
    public void AssignMaxValues(int maxDistance) {
        // A maxDistance of -1 hides the progress bar; any other value sets the goal, its end label
        // and the animal portraits on the bar.
        if(maxDistance != -1) {
            distanceToRun = maxDistance;
            distPB.transform.FindChild("end").GetComponent<UILabel>().text = distanceToRun.ToString();
            AssignAnimalsPorttraitToPB();
        }        
        else {
            distPB.gameObject.SetActive(false);
        }
    }
    
    public void AssignLayout(int pb) {
        // The bar is shown only for layout 1.
        distPB.gameObject.SetActive(pb == 1);
    } 
    
    public void AssignCoins(int val) {
        coinsValue = val;
        coins.text = val.ToString();
    }
    
    public void AssignDistance(int val) {
        // Fills the bar as a fraction of the goal: 250 m of a 1000 m goal gives 0.25.
        if(distanceToRun != -1) {
            distPB.sliderValue = ((float)val/distanceToRun);
        }
        distance.text = val.ToString() + "m";
    }
    
    public void StartText(float val) { // animate text in the begining of running
        isText = true; 
        // -1 means no distance goal; otherwise the goal in metres is shown, e.g. 1000 gives "Run
        // 1000 meters" plus the unlock line.
        lab.GetComponent<UILabel>().text = (val == -1 ? "Run as long as you can" : "Run " + val + " meters\nto unlock next creature");
        lab.localScale = new Vector3(currScale, currScale, 1);
        // Resets position, alpha and scale so MoveStartText starts from the label's first state.
        lab.position = Vector3.zero;
        lab.GetComponent<UILabel>().alpha = 1;
    }
    
    // show icons in run
    public void ShowStartIcons() { 
        // An icon is shown for each start item the player owns, and all of them are removed after
        // Settings.ItemStartDuration seconds.
        if(Settings.GetItemAmount("BigStart") > 0) {
            ShowIcon("BigStart", false); //ShowIcon stupid bool if the icon is bonus
        }
        if(Settings.GetItemAmount("MegaStart") > 0) {
            ShowIcon("MegaStart", false); //ShowIcon stupid bool if the icon is bonus
        }
        Invoke("RemoveStartIcons", Settings.ItemStartDuration);
    }

    public void RemoveStartIcons() {
        // Every remaining run icon slides out, and both parallel lists are emptied, so later icons
        // start at the top slot again.
        foreach(GameObject go in icons) {
            go.GetComponent<IconMove>().MoveRight();
        }
        icons.Clear();
        iconNames.Clear();
    }
    
    // remove icons from main menu
    void RemoveIconsFromMainMenu() {
        for(int i=0;i<3;i++) {
            if(iconsInMenu[i]) {
                GameObject.Destroy(iconsInMenu[i]);
            }
        }
    }
    
    // show icons in main menu
    public void ShowIconsInMainMenu() {
        // Old menu icons are destroyed and the array is replaced before items 0 and 1 are checked
        // again.
        RemoveIconsFromMainMenu();
        iconsInMenu = new GameObject[4];
        int counter = 0;
        Transform place = panelHome.FindChild("AR/PlaceForIcons");
        for(int i=0; i<2; i++)
        {            
            if(Settings.GetItemAmount(i) > 0) {
                Transform newIcon = (Transform)Object.Instantiate(itemIcon, Vector3.zero, Quaternion.identity);
                UISlicedSprite sp = newIcon.FindChild("Icon").GetComponent<UISlicedSprite>();
                sp.spriteName = Settings.ItemNames[i];
                newIcon.FindChild("Amount").GetComponent<UILabel>().text = Settings.ItemAmounts[i].ToString();
                newIcon.parent = place;
                iconsInMenu[i] = newIcon.gameObject;
                newIcon.localScale = Vector3.one;
                // Slots follow the counter, so the first owned item sits at y 130 and a second at
                // -20, even when item 0 is not owned.
                newIcon.localPosition = new Vector3(0,130 - 150 * counter, -50);
                // Menu icons are display only, so their colliders are turned off.
                newIcon.collider.enabled = false;
                counter++;
            }
        }
    }
    
    public void ShowIcon(string name, bool bonus) {
        // A name already shown is ignored, so a bonus picked up twice does not get a second icon.
        if(!iconNames.Contains(name)) {
            Transform newIcon = (Transform)Object.Instantiate(bonus ? bonusIcon : itemIcon, Vector3.zero, Quaternion.identity);
            UISlicedSprite sp = newIcon.FindChild("Icon").GetComponent<UISlicedSprite>();
            sp.spriteName = name;
            if(!bonus) {
                newIcon.FindChild("Amount").GetComponent<UILabel>().text = Settings.GetItemAmount(name).ToString();
            }
            icons.Add(newIcon.gameObject);
            iconNames.Add(name);
            newIcon.parent = placeForItemIcon;
            // The slot comes from the list length: the first icon sits at y 130 and the second at
            // -20.
            newIcon.localPosition = new Vector3(0, 130 - 150 * (icons.Count - 1), -150);
            newIcon.localScale = Vector3.one;
        }
    }
    
    public void RemoveIcon(string name) {
        // Removes the icon at its index from both lists, slides it out and moves every icon below
        // it up one slot.
        int num = iconNames.IndexOf(name);
        if(num != -1) {
            GameObject go = icons[num];
            icons.Remove(go);
            iconNames.Remove(name);
            go.GetComponent<IconMove>().MoveRight();
            if(num < icons.Count) {
                for(int i=num;i<icons.Count;i++) {
                    icons[i].GetComponent<IconMove>().MoveUp();
                }
            }
        }
    }
    
    public void ShowBonusTime(string name, float begin, float jetpackDistance = 0) {
        // Names with no icon on screen are ignored.
        int num = iconNames.IndexOf(name);
        if(num == -1) {
            return;
        }
        UISlider sl = icons[num].GetComponent<UISlider>();
        if(name != "Jetpack") {
            // Timed bonuses show the remaining fraction: a 10 s bonus started 4 s ago gives 1 -
            // 4/10 = 0.6.
            sl.sliderValue = 1 - (Time.time - begin) / Settings.GetBonusValue(name);
        }
        else {
            // The jetpack uses distance: begin 100, end 300, hero at z 150 gives 1 - 50/200 =
            // 0.75.
            sl.sliderValue = 1 - (hero.position.z - begin) / (jetpackDistance - begin);
        }
    }

    public void ShowEndMenu() {
        // Can be the first call on this object, so it initializes the links itself.
        if(!init) {
            Initialize();
        }
        // A run that unlocked an animal switches to the team panel behind the end menu and shows
        // that animal; otherwise the old-animal buttons are shown.
        if(Settings.UnlockedNewAnimal) {
            ChangePanel("team");
            panelLowButtons.FindChild("AB/ButtonTeam").GetComponent<SwitchPanel>().ChangeLabel(true);
            ChangeTab(Settings.planetSelected);
            endTitle.text = "You have unlocked new animal!!!";
            PlaceAnimal(Settings.animalUnlocked);
            FlurryManagerCR.logEvent("Unlock_Animal_0" + Settings.planetSelected + "0" + Settings.animalUnlocked);
            panelEndMenu.FindChild("AC/ButtonsNewAnimal").gameObject.SetActive(true);
        }
        else {
            endTitle.text = "End of the run";
            panelEndMenu.FindChild("AC/ButtonsOldAnimal").gameObject.SetActive(true);
        }        
        // The end panel opens as an overlay, so currPanelName keeps "team" or its previous value.
        ChangePanel("end");
        endDistance.text = Settings.distanceRun + " M";
        Settings.CheckToStopShowStudy();
        endCoins.text = Settings.coinsRun.ToString();    
        endPoints.text = Settings.pointsRun + " points";
        // The best score is raised before the records check, and the run counters are reset only
        // after CheckForAllRecords has read them.
        if(Settings.pointsRun > Settings.pointsMax) {
            Settings.pointsMax = Settings.pointsRun;
        }
        panelEndMenu.FindChild("ATR/coinsLabel").GetComponent<UILabel>().text = Settings.coins.ToString();
        panelEndMenu.FindChild("ATR/crystalsLabel").GetComponent<UILabel>().text = Settings.crystals.ToString();
        Settings.CheckForAllRecords();            
        Settings.pointsRun = 0;
        Settings.coinsRun = 0;
        PlaceAnimalInEndMenu();
    }
    
    // private stuff
    void AssignSomeStartValues() {
        // Sets up the bar and the start text for a new run from the same "distance" value.
        AssignMaxValues(PlanetSettings.GetValueCollect("distance"));
        StartText(PlanetSettings.GetValueCollect("distance"));
    }
    
    public void GoToPlanets() {
        // Opens the shop on tab 1 and marks the shop button in the bottom bar as active.
        ChangePanel("shop");
        ChangeTab(1);
        panelLowButtons.FindChild("AB/ButtonShop").GetComponent<SwitchPanel>().SetPanelActive();
    }
    
    public void GoToTeam() {
        // Ignored while paused; opens the team panel on the first locked animal across all
        // planets, where val[0] is the planet and val[1] the animal.
        if(!Settings.pause) {
            panelLowButtons.FindChild("AB/ButtonTeam").GetComponent<SwitchPanel>().SetPanelActive();
            int[] val = PlanetSettings.GetFirstLockedAnimalOnAllPlanets();
            ChangeTab(val[0]);
            PlaceAnimal(val[1]);
            ShowQuests(false);
        }
    }

    public void GoToShop() {
        // Switches the bottom bar only when the shop is not already open, then opens shop tab 2
        // and closes the quest panel if it is showing.
        if(currPanelName != "shop") {
            panelLowButtons.FindChild("AB/ButtonShop").GetComponent<SwitchPanel>().SetPanelActive();
        }        
        panelShop.FindChild("ATL/PanelTabButtons/ButtonTab2").GetComponent<SwitchTab>().SetTabActive();            
        if(questsOnScreen) {
            ShowQuests(false);
        }
    }
    
    public void ChangeAnimalColor() {
        // Removes the lock tint from the stage animal after it is bought.
        currentAnimal.FindChild("Animal").renderer.material.color = Color.white;
    }
    
    public void InformCompletedQuest(string questText) {
        // The popup itself runs from Update through MoveQuestPopup.
        questList.Add(questText);
        questComplete = true; // turn on the popup if there is no open
    }
    
    public void ShowBox(Transform box) {
        // The box button goes 2 units in front of the end-menu animal in z when that animal
        // exists; the box is then parented to placeForBox, which sits 2.4 in front of the button.
        buttonBox.gameObject.SetActive(true);
        Vector3 v;
        if(animalInEndMenu) {
            v = buttonBox.position;
            v.z = animalInEndMenu.position.z - 2f;
            buttonBox.position = v;
        }
        v = box.position;
        v.z = buttonBox.position.z - 0.4f;
        box.position = v;
        box.parent = placeForBox;
        box.localPosition = Vector3.zero;
        box.localRotation = Quaternion.identity;
        
        v = placeForBox.position;
        v.z = buttonBox.position.z - 2.4f;
        placeForBox.position = v;
        box.collider.enabled = false;
        box.gameObject.layer = 8;
        // Layer 8 is set on the box, its children and the first grandchild of each child.
        foreach(Transform child in box) {
            child.gameObject.layer = 8;
            if(child.childCount > 0) {
                child.GetChild(0).gameObject.layer = 8;
            }
        }
    }
    
    public void ShowQuests(bool inPause = false) {
        // questsOnScreen flips on each call, so every call is treated as a toggle of the quest
        // panel.
        panelQuest.FindChild("AT/chainPanel").GetComponent<PanelQuestManager>().ShowPanel(inPause);
        questsOnScreen = !questsOnScreen;
    }
    
    public void UpdateCashLabels() {
        // Home and shop labels both show the current Settings totals.
        this.coinsHomeLabel.text = Settings.coins.ToString();
        this.crystalsHomeLabel.text = Settings.crystals.ToString();
        this.coinsShopLabel.text = Settings.coins.ToString();
        this.crystalsShopLabel.text = Settings.crystals.ToString();
    }
    
    void FillAchievementList() {
        // Each child is detached before being destroyed and index 0 is taken every time, so the
        // grid empties at once and the new rows start from a clean list.
        Transform grid = this.currSlider.GetChild(0);
        for(int i=0,chCount=grid.GetChildCount();i<chCount;i++) {
            Transform child = grid.GetChild(0);
            child.parent = null;
            Destroy(child.gameObject);
        }
        int count = 0;
        foreach(Achievements.ach ach in Achievements.achivs) {
            Transform newAbutton = (Transform)Object.Instantiate(this.achievementButton, Vector3.zero, Quaternion.identity);
            newAbutton.parent = grid;
            // Rows are spaced 80 apart starting at y 200.
            newAbutton.localPosition = new Vector3(0,200-80*count, -20);
            newAbutton.localScale = Vector3.one;
            float pr = 0;
            // Completed or reached goals show full; otherwise progress 3 of goal 10 gives 0.3,
            // with a float cast to avoid integer division.
            if(ach.complete || ach.progress >= ach.goal) {
                pr = 1;
            }
            else {
                pr = (float)ach.progress / ach.goal;
            }
            newAbutton.GetComponent<AchievementButton>().Fill(ach.text, pr);
            count++;
        }
        grid.GetComponent<UIGrid>().repositionNow = true;
        Settings.needUpdateAchievement = false;
    }
    
    void FillNewLifePanel() {
        // The first new life is free when special ability (0, 4) is active; otherwise price and
        // currency come from index newLifeNumber of the Settings tables.
        if(MainLink.newLifeNumber == 0 && Settings.IsSpecialAbility(0, 4)) {
            panelNewLife.FindChild("AC/CurrencyIcon").gameObject.SetActive(false);
            panelNewLife.FindChild("AC/TextLabel").GetComponent<UILabel>().text = Settings.NewLifeTextFree;
            panelNewLife.FindChild("AC/PriceLabel").GetComponent<UILabel>().text = string.Empty;
        }
        else {
            panelNewLife.FindChild("AC/TextLabel").GetComponent<UILabel>().text = Settings.NewLifeText;
            panelNewLife.FindChild("AC/PriceLabel").GetComponent<UILabel>().text = Settings.NewLifePrice[MainLink.newLifeNumber].ToString();
            panelNewLife.FindChild("AC/CurrencyIcon").gameObject.SetActive(true);
            panelNewLife.FindChild("AC/CurrencyIcon").GetComponent<UISprite>().spriteName = Settings.NewLifeCurrencyUsusal[MainLink.newLifeNumber] ? "Gold" : "GoldQuest";
        }
        panelNewLife.FindChild("ATR/TotalCoinsLabel").GetComponent<UILabel>().text = Settings.coins.ToString();
    }
    
    // pause
    void SwitchPause() {
        // Ignored while the resume countdown runs; pausing freezes time at once, while resuming
        // only starts the countdown, and PauseCountdown later unfreezes.
        if(!pauseOff) {
            ShowQuests(true);
            if(!Settings.pause) {  // paused
                PauseOn(true);                    
                pauseMenu.SetActive(true);
            }
            else { // ==>> back from pause
                pauseOff = true;
                pauseMenu.SetActive(false);
                startTime = Time.realtimeSinceStartup;
                pauseCountdownLabel.text = pauseCountdownNum.ToString() + "...";
            }        
        }
    }
    
    void PauseOn(bool on) {
        // Game time stops while paused and the camera's shader manager is switched; turning pause
        // off also ends the countdown state.
        Settings.pause =  on;
        Time.timeScale = (on ? 0 : 1);
        camScript.SwitchShaderManager();
        if(!on) {
            pauseOff = false;
        }
    }
    
    // end panel
    void CloseEndPanel() {
        // Closes the end panel and its stage animal, and places the unlocked animal on the team
        // stage when there is one.
        panelEndMenu.gameObject.SetActive(false);
        if(animalInEndMenu) {
            Destroy(animalInEndMenu.gameObject);
        }
        if(Settings.UnlockedNewAnimal) {
            PlaceAnimal(Settings.animalUnlocked);
        }
    }
    
    // let's open the box!!
    public void OpenBox() {
        UILabel lbl = buttonBox.FindChild("AC/Label").GetComponent<UILabel>();
        // Works in two taps: the first rolls Random.value against the ascending bounds in
        // Settings.ChancesFromBox and grants one reward; the second hides the box and offers the
        // next one.
        if(!boxOpened) {
            float[] chances = Settings.ChancesFromBox;
            float val = Random.value;
            int coinsGrab = 0;
            // Values below chances[5] give coins, chosen by the sub-bound the roll falls in, e.g.
            // a roll between chances[0] and chances[1] gives 500 coins.
            if(val < chances[5]) { // coins
                if(val >= 0 && val < chances[0]) {
                    coinsGrab = 250;
                }
                else if(val >= chances[0] && val < chances[1]) {
                    coinsGrab = 500;
                }
                else if(val >= chances[1] && val < chances[2]) {
                    coinsGrab = 750;
                }
                else if(val >= chances[2] && val < chances[3]) {
                    coinsGrab = 1250;
                }
                else if(val >= chances[3] && val < chances[4]) {
                    coinsGrab = 2000;
                }
                else if(val >= chances[4] && val < chances[5]) {
                    coinsGrab = 5000;
                }
                Settings.ChangeCoins(coinsGrab);
                lbl.text = "In box you have found " + coinsGrab + " coins";
                Quests.QEvent("take coinfrombox", coinsGrab);
                Quests.QEvent("earn coin", coinsGrab);
                Achievements.AEvent("collect coin", 1, coinsGrab);
                Settings.IncreaseTotalRecordsProgress("TotalGolds", coinsGrab);
            }
            else if(val >= chances[5] && val < chances[6]) { // jetpack
                Settings.ChangeParticles("jetpack");
                charScript.ChangeParticles("jetpack");
                lbl.text = "Jetpack's appearance has been changed!";
            }
            else if(val >= chances[6] && val < chances[7]) { // magnet
                Settings.ChangeParticles("magnet");
                charScript.ChangeParticles("magnet");
                lbl.text = "Coin Magnet's appearance has been changed!";
            }
            else if(val >= chances[7] && val < chances[8]) { // shield
                Settings.ChangeParticles("shield");
                charScript.ChangeParticles("shield");
                lbl.text = "Shield's appearance has been changed!";
            }
            else if(val >= chances[8] && val < chances[9]) { // bigstart
                Settings.ChangeItemAmount("BigStart", 1);
                lbl.text = "In box you have found bigstart";
                // Start items change owned counts, so the shop rows and the home menu icons are
                // refreshed.
                FillShopBonusButtons();
                if(currPanelName == "home") {
                    ShowIconsInMainMenu();
                }
            }
            else if(val >= chances[9] && val < chances[10]) { // megastart
                Settings.ChangeItemAmount("MegaStart", 1);
                lbl.text = "In box you have found megastart";
                FillShopBonusButtons();
                if(currPanelName == "home") {
                    ShowIconsInMainMenu();
                }
            }
            else if(val >= chances[10]) {
                if(val >= chances[10] && val < chances[11]) {
                    coinsGrab = 1;
                }
                else if(val >= chances[11] && val < chances[12]) {
                    coinsGrab = 2;
                }
                else if(val >= chances[12] && val < chances[13]) {
                    coinsGrab = 3;
                }
                else if(val >= chances[13] && val < chances[14]) {
                    coinsGrab = 4;
                }
                else if(val >= chances[14] && val < chances[15]) {
                    coinsGrab = 5;
                }
                Settings.ChangeCrystals(coinsGrab);
                lbl.text = "In box you have found " + coinsGrab + " crystals";
            }

            // The box quest, box record and opened flag are updated whatever the reward was.
            lbl.text += "\nTap to continue";
            Quests.QEvent("use box", 1);
            boxOpened = true;
            Settings.IncreaseTotalRecordsProgress("TotalBoxes", 1);
        }
        else {
            // Second tap: destroys the box under placeForBox, clears both opened flags and places
            // another box if any remain.
            buttonBox.gameObject.SetActive(false);
            lbl.text = "Open the Box!";
            Object.Destroy(placeForBox.GetChild(0).gameObject);
            Settings.boxOpened = false;
            boxOpened = false;
            UpdateCashLabels();
            ShowBoxToOpen();
        }
    }
    
    // quit confirmation
    void TryToQuit() {
        ChangePanel("quit");
    }
    
    void OpenFacebook() {
        Application.OpenURL(Settings.FacebookLink);
    }
    
    void OpenVk() {
        Application.OpenURL(Settings.VkLink);
    }
    
    void OpenGarvoNex() {
        Application.OpenURL(Settings.GarvoNexLink);
    }

    // in shop panel
    public void BuyUpgrade(Transform button, string bonusName) {
        // Coins are spent only when there are enough; otherwise the ask-shop panel opens in coin
        // mode (type 1).
        int price = Settings.GetUpgradePrice(bonusName);
        if(Settings.coins >= price) {       
        	Settings.ChangeCoins(-price);
            int val = Settings.IncreaseBonusLevel(bonusName);
            // Level 5 is the maximum, so the price and currency are hidden and the row is marked
            // fully upgraded.
            if(val == 5) {
                button.FindChild("CurrencyIcon").gameObject.SetActive(false);
                button.FindChild("Price").gameObject.SetActive(false);
                button.GetComponent<ShopButton>().FullUpgrade(true);
            }
            else {
                button.FindChild("ItemsForHide/Description").GetComponent<UILabel>().text = Settings.GetDescriptionUpgrade(bonusName);
                button.FindChild("Price").GetComponent<UILabel>().text = Settings.GetUpgradePrice(bonusName).ToString();
            }
            button.FindChild("ProgressBar").GetComponent<UISlider>().sliderValue = 0.2f*val;
            UpdateCashLabels();
            PlayBuySound(); 
            FlurryManagerCR.logEvent("Buy_Upgrade_" + bonusName + "_" + val);
        }
        else {
            NewMenu.Instance.AskGoToShop(1);
        }
    }
    
    // in team panel
    public void BuyAnimal() {
        // Animals are paid for in crystals; if there are too few, the ask-shop panel opens in
        // crystal mode (type 2).
        int textPrice = PlanetSettings.GetValue(currTab, currentAnimalNumber, "animal price");
        if(Settings.crystals >= textPrice) {
            PlanetSettings.SetAnimalUnlock(currTab, currentAnimalNumber);
            Settings.ChangeCrystals(-textPrice);
            ChangeButtonInTeamPanel("Select");
            ChangeAnimalColor();
            FillTeamButton(currentAnimalNumber);
            PlayBuySound();
            FlurryManagerCR.logEvent("Buy_Animal_0" + currTab + "0" + currentAnimalNumber);
        }
        else {
            NewMenu.Instance.AskGoToShop(2);
        }
    }
    
    // in team panel
    public void SelectAnimalFromTeam() {
        // Stores the current planet and animal as selected, so PlaceAnimal will show Run for it.
        Settings.SelectAnimal(currTab, currentAnimalNumber);
        ChangeButtonInTeamPanel("Run");
        FlurryManagerCR.logEvent("Select_Animal_0" + currTab + "0" + currentAnimalNumber);
    }
    
    public void PlayBuySound() {
        // The volume follows the sound setting each time.
        audBuy.volume = Settings.volumeSound;
        audBuy.Play();
    }
    
    void AssignAnimalsPorttraitToPB() {
        // The bar shows the running animal's portrait and the one being collected toward.
        Transform panel = panelRun.FindChild("ATL/ProgressBarDistance");
        panel.FindChild("animalRun").GetComponent<UISlicedSprite>().spriteName = PlanetSettings.GetSelectedAnimalName();
        panel.FindChild("animalCollecting").GetComponent<UISlicedSprite>().spriteName = PlanetSettings.GetCollectingAnimalName();
    }
    public void ShowBoxToOpen() {
        // A box is placed only when none is waiting to be opened and at least one is owned.
        if(!Settings.boxOpened && Settings.GetItemAmount("Box") > 0) {
            MainLink.PlaceBoxForOpen();
        }
    }
    
    void ResetLowButtons() {
        // Clears the label of the bottom-bar button whose sprite is "HomeIcon", leaving the others
        // as they are.
        Transform trans = panelLowButtons.GetChild(0);
        foreach(Transform child in trans) {
            SwitchPanel button = child.GetComponent<SwitchPanel>();
            if(button.sprite.spriteName == "HomeIcon") {
                button.ChangeLabel(false);
                break;
            }
        }
    }
    
    public void TouchAnimalInTeam(bool isDown) {
        // Records the pointer x and model angle at touch-down; Update rotates from these while the
        // touch lasts.
        animalInTeamTouched = isDown;
        if(isDown) {
            startTouchCoordX = Input.mousePosition.x;
            startRotationY = currentAnimal.eulerAngles.y;
        }
    }
    
    void PressEscapeKey() {
        // Checked in order: the no-network panel closes first; home with no box pending asks to
        // quit; team (not from the end menu), shop or settings go home.
        if(panelNoNetwork.activeSelf) {
            panelNoNetwork.SetActive(false);
        }
        else if(currPanelName == "home" && !Settings.boxOpened) {
            TryToQuit();
        }
        else if(currPanelName == "team" && animalInEndMenu == null || currPanelName == "shop" || currPanelName == "settings") {
            ChangePanel("home");
            ResetLowButtons();
        }
    }
    
    void MoveQuestPopup() {
        // Works in real time, so the popup also moves while timeScale is 0.
        switch(wherePopup) {
            case 0:
                if(questList.Count > 0) {
                    popupText.text = "You completed quest:\n" + questList[0];
                    questList.RemoveAt(0);                    
                    begPopupTime = Time.realtimeSinceStartup;
                    wherePopup++;
                }
                else {
                    questComplete = false;
                }
                break;
            case 1:
                // Lerp clamps its factor to 0–1, so the popup slides from y 150 to -100 over one
                // second.
                popup.localPosition = new Vector3(0, Mathf.Lerp(150, -100, Time.realtimeSinceStartup - begPopupTime), 0);
                if(popup.localPosition.y <= -99) {
                    wherePopup++;
                    begPopupTime = Time.realtimeSinceStartup;
                }
                break;
            case 2:
                // Holds the popup on screen for one second.
                if(Time.realtimeSinceStartup - begPopupTime > 1) {
                    wherePopup++;
                    begPopupTime = Time.realtimeSinceStartup;
                }
                break;
            case 3:
                // Slides back from -100 to 150 over one second, then returns to phase 0 to show
                // the next queued quest.
                popup.localPosition = new Vector3(0, Mathf.Lerp(-100, 150, Time.realtimeSinceStartup - begPopupTime), 0);
                if(popup.localPosition.y >= (150-1)) {
                    wherePopup = 0;
                    begPopupTime = 0;
                }
                break;
        }
    }
    
    
    void MoveStartText() {
        switch(phase) {
            case 0:
                lab.localScale = new Vector3(currScale, currScale, 1);
                // Scale is applied before it grows, so each frame shows the previous step's value.
                currScale += 50 * Time.deltaTime;
                if(currScale >= endScale) {
                    currScale = begScale;
                    phase = 1;
                    begTime = Time.time;
                }
                break;
            case 1:
                // Holds the full-size text for 2.5 s of game time.
                if(Time.time - begTime > 2.5f) {
                    phase = 2;
                }
                break;
            case 2:
                // Rises one unit and fades by one alpha unit per second; it ends when y passes
                // 1.5, about 1.5 s after starting from y 0.
                lab.Translate(0, Time.deltaTime, 0);
                lab.GetComponent<UILabel>().alpha -= Time.deltaTime;
                if(lab.position.y > 1.5f) {
                    isText = false;
                    lab.GetComponent<UILabel>().text = string.Empty;
                    phase = 0;
                }
                break;
        }
    }
    
    void PlayAidleAnimationIfNeed() {
        // The first call picks a random 3–5 s delay and starts timing; a later call after that
        // delay crossfades into "aidle" and queues "idle" after it.
        if(newDelaySet && Time.time - lastAidleTime > delayAidle) {
            currentAnimal.animation.CrossFade("aidle", 0.5f);
            currentAnimal.animation.CrossFadeQueued("idle", 0.5f);
            newDelaySet = false;
        }
        else if(!newDelaySet) {
            lastAidleTime = Time.time;
            delayAidle = Random.Range(3f, 5f);
            newDelaySet = true;
        }
    }
    
    
    void PauseCountdown() {
        // Thresholds are (3 - n + 1) * pauseDuration / 3: with a 2 s pause the label changes at
        // about 0.67 s and 1.33 s, and play resumes at 2 s.
        if(Time.realtimeSinceStartup - startTime > (3 - pauseCountdownNum + 1) * (pauseDuration / 3)) {
            pauseCountdownNum--;
            if(pauseCountdownNum == 0) {
                pauseCountdownNum = 3;
                PauseOn(false);
                pauseCountdownLabel.text = string.Empty;
            }
            else {
                pauseCountdownLabel.text = pauseCountdownNum.ToString() + "...";
            }
        }        
    }
    // askshop - 0 - not enough in run; 1 - not enough coin; 2 - not enough crystals
    public void AskGoToShop(int type) {
        ChangePanel("askshop");
        // Type 0 shows the one-button layout; types 1 and 2 show the two-button layout.
        panelAskShop.FindChild("AC/1btn").gameObject.SetActive(type < 1);
        panelAskShop.FindChild("AC/2btn").gameObject.SetActive(type > 0);
        switch(type) {
            case 0:
                panelAskShop.FindChild("AC/TextLabel").GetComponent<UILabel>().text = Settings.NotEnoughInRun;
                break;
            case 1:
                panelAskShop.FindChild("AC/TextLabel").GetComponent<UILabel>().text = Settings.NotEnoughCoins;
                break;
            case 2:
                panelAskShop.FindChild("AC/TextLabel").GetComponent<UILabel>().text = Settings.NotEnoughCrystals;
                break;
        }        
    }
        
    void FillBuyMoneyButtons() {
        // Creates one button per store product, stacked 160 apart from y -100; product IDs
        // containing "coins" get the coin sprite and the others get the second currency sprite.
        for(int i=0, cnt=PluginsInfo.productIDs.Length; i<cnt; i++) {
            Transform newBuyButton = (Transform)Instantiate(buyMoneyPrefab);
            newBuyButton.parent = buyMoneyRoot;
            newBuyButton.localScale = Vector3.one;
            newBuyButton.localPosition = new Vector3(0, -100 - i*160, -20);
            
            newBuyButton.FindChild("CurrencyIcon").GetComponent<UISprite>().spriteName = PluginsInfo.productIDs[i].Contains("coins") ? "Gold" : "GoldQuest";
            newBuyButton.FindChild("IconImage").GetComponent<UISprite>().spriteName = PluginsInfo.productIDs[i].Contains("coins") ? "Gold" : "GoldQuest";
            newBuyButton.FindChild("MoneyLabel").GetComponent<UILabel>().text = PluginsInfo.productValues[i].ToString();
            newBuyButton.FindChild("ButtonBuy/Label").GetComponent<UILabel>().text = "$" + PluginsInfo.productPrices[i];
            newBuyButton.FindChild("ButtonBuy").GetComponent<Purchase>().productID = PluginsInfo.productIDs[i];
        }
        buyMoneyFilled = true;
    }
    
    public void CloseStudyPanel() {
        panelStudy.gameObject.SetActive(false);
        // Also undoes the freeze set when study opened over a run.
        if(Time.timeScale == 0) {
            Time.timeScale = 1;
        }
    }
    
    public bool IsNetworkAvaliable() {
        // When there is no connection, this shows the no-network panel before returning false.
        if(Application.internetReachability == NetworkReachability.NotReachable) {
            ShowNetworkError(Settings.noNetworkMessage);
            return false;
        }
        return true;
    }
    
    public void ShowNetworkError(string message) {
        // The same panel is used for any network message; Escape closes it first.
        panelNoNetwork.SetActive(true);
        panelNoNetwork.transform.FindChild("AC/TextLabel").GetComponent<UILabel>().text = message;
    }
}
