/*
 * Animates a quest panel that slides down to open and back up to close, plus a sequence that
 * replaces one quest row. ShowPanel builds four rows from a prefab, named quest0 to quest3 at
 * fixed spacing, and starts the slide. Change starts a three-phase animation in Update: the chosen
 * row slides off left, the rows above it shift down one slot, and the row drops back in at the top
 * as quest0. Rows are matched to slots by the last digit of their names. Change refuses to start
 * while either animation runs; ShowPanel refuses only during a replace.
 */
using UnityEngine;

public class PanelQuestManager : MonoBehaviour
{
    private Transform quest;
    private Transform chainPanel;
    private Transform quest0;
    private Transform quest1;
    private int number;
    private bool move;
    private GameObject background;
    private Quest[] quests;
    [SerializeField]
    private Transform questPrefab;
    private Transform[] questsObj;
    /// <summary>
    /// Local y of slot 0; slot i sits at firstQuestY - deltaYQuests * i, so slot 2 is at 480 - 310
    /// = 170.
    /// </summary>
    private float firstQuestY = 480.0f;
    private float deltaYQuests = 155.0f;
    /// <summary>
    /// -1 means idle; 0 slides the row out, 1 shifts the rows down, 2 drops the replaced row into
    /// slot 0.
    /// </summary>
    private int movePhase = -1;
    private float startTime;
    /// <summary>
    /// Keeps its default of 0. The panel rests at this y when closed, and ShowPanel compares
    /// against it to pick the direction.
    /// </summary>
    private float upY;
    /// <summary>
    /// Open position, 820 units below the closed one.
    /// </summary>
    private float downY = -820.0f;
    private bool moveDown;
    private bool showBackButton;

    void Start()
    {
        chainPanel = transform;
        background = chainPanel.parent.parent.FindChild("ACBack/PanelQuestBackground").gameObject;
        questsObj = new Transform[4];
    }

    void Update()
    {
        if (move)
        {
            if (moveDown)
            {
                // Lerp clamps t at 1, so with t = 5 × real seconds the slide takes 0.2 s and ends
                // exactly on downY, which lets the equality check succeed. Using real time keeps
                // it moving while timeScale is 0.
                chainPanel.localPosition = new Vector3(0.0f, Mathf.Lerp(upY, downY, 5.0f * (Time.realtimeSinceStartup - startTime)), -50.0f);
                if (chainPanel.localPosition.y == downY) move = false;
            }
            else
            {
                // When the closing slide lands exactly on upY, the background hides, the four rows
                // are destroyed and the quest button is hidden if this opening showed it.
                chainPanel.localPosition = new Vector3(0.0f, Mathf.Lerp(downY, upY, 5.0f * (Time.realtimeSinceStartup - startTime)), -50.0f);
                if (chainPanel.localPosition.y == upY)
                {
                    move = false;
                    background.SetActive(false);
                    for (int i = 0; i < questsObj.Length; i++)
                    {
                        if (questsObj[i] != null) Destroy(questsObj[i].gameObject);
                    }
                    if (showBackButton) chainPanel.parent.parent.FindChild("ATL/ButtonQuest").gameObject.SetActive(false);
                }
            }
        }
        switch (movePhase)
        {
            case 0:
                Vector3 pos = quest.localPosition;
                // The target is -810 but the phase ends at -800, once t reaches about 0.988, which
                // is about 0.198 s after the start.
                pos.x = Mathf.Lerp(0.0f, -810.0f, 5.0f * (Time.realtimeSinceStartup - startTime));
                quest.localPosition = pos;
                if (quest.localPosition.x <= -800.0f)
                {
                    movePhase = 1;
                    startTime = Time.realtimeSinceStartup;
                    // Parks the row 400 above slot 0, at 880, so phase 2 can drop it in.
                    quest.localPosition = new Vector3(0.0f, firstQuestY + 400.0f, quest.localPosition.z);
                    // number is the slot being replaced. For 1, only the row named with 0 must
                    // shift; for 2, the rows named with 0 and 1 must shift.
                    if (number != 0)
                    {
                        foreach (Transform child in chainPanel)
                        {
                            if (child.name.Contains("0"))
                            {
                                quest0 = child;
                                if (number == 1) break;
                            }
                            else if (child.name.Contains("1"))
                            {
                                quest1 = child;
                            }
                        }
                    }
                }
                break;
            case 1:
                // Replacing slot 0 needs no shift, so the sequence refills the rows and goes
                // straight to the drop-in.
                if (number == 0)
                {
                    movePhase = 2;
                    FillQuests();
                }
                else
                {
                    pos = quest0.localPosition;
                    pos.y = Mathf.Lerp(firstQuestY, firstQuestY - deltaYQuests, 5.0f * (Time.realtimeSinceStartup - startTime));
                    quest0.localPosition = pos;
                    if (number == 2)
                    {
                        pos = quest1.localPosition;
                        pos.y = Mathf.Lerp(firstQuestY - deltaYQuests, firstQuestY - deltaYQuests * 2.0f, 5.0f * (Time.realtimeSinceStartup - startTime));
                        quest1.localPosition = pos;
                    }
                    // Once the first row reaches its new slot, the shifted rows snap into place
                    // and are renamed one slot lower, and the replaced row becomes quest0.
                    // Quests.ChangeOrder then runs before the refill, so each slot binds to its
                    // new quest.
                    if (quest0.localPosition.y <= firstQuestY - deltaYQuests)
                    {
                        movePhase = 2;
                        quest0.localPosition = new Vector3(0.0f, firstQuestY - deltaYQuests, quest0.localPosition.z);
                        quest0.name = "quest1";
                        if (number == 2)
                        {
                            quest1.localPosition = new Vector3(0.0f, firstQuestY - deltaYQuests * 2.0f, quest1.localPosition.z);
                            quest1.name = "quest2";
                        }
                        quest.name = "quest0";
                        Quests.ChangeOrder(number);
                        FillQuests();
                        // Restarts the clock for phase 2's lerp.
                        startTime = Time.realtimeSinceStartup;
                    }
                }
                break;
            case 2:
                pos = quest.localPosition;
                // Drops from firstQuestY + 400 to firstQuestY over 0.2 s, then snaps into place
                // and returns to idle.
                pos.y = Mathf.Lerp(firstQuestY + 400.0f, firstQuestY, 5.0f * (Time.realtimeSinceStartup - startTime));
                quest.localPosition = pos;
                if (quest.localPosition.y <= firstQuestY)
                {
                    movePhase = -1;
                    quest.localPosition = new Vector3(0.0f, firstQuestY, quest.localPosition.z);
                }
                break;
            default:
                break;

        }
    }

    public bool Change(int numb)
    {
        // Returns false while a slide or a replace is running, so the caller can tell the request
        // was ignored.
        if (movePhase != -1 || move) return false;
        number = numb;
        movePhase = 0;
        startTime = Time.realtimeSinceStartup;
        // Picks the row whose name contains the slot digit; with names quest0 to quest3 exactly
        // one row matches.
        foreach (Transform child in chainPanel)
        {
            if (child.name.Contains(number.ToString()))
                quest = child;

        }
        return true;
    }

    public void ShowPanel(bool inPause)
    {
        if (movePhase != -1) return;
        showBackButton = !inPause;
        // At the closed position the call opens the panel; at any other position it closes it.
        if (chainPanel.localPosition.y == upY)
        {
            if (showBackButton)
                chainPanel.parent.parent.FindChild("ATL/ButtonQuest").gameObject.SetActive(true);
            moveDown = true;
            for (int i = 0; i < 4; i++)
            {
                // Four new rows are made on each opening and destroyed when the closing slide
                // finishes.
                questsObj[i] = (Transform)Instantiate(questPrefab, Vector3.zero, Quaternion.identity);
                questsObj[i].parent = transform;
                questsObj[i].localPosition = new Vector3(0, firstQuestY - deltaYQuests * i, 0);
                questsObj[i].localScale = questPrefab.localScale;
                questsObj[i].name = "quest" + i.ToString();
            }
            FillQuests();
            background.SetActive(true);
        }
        else
        {
            moveDown = false;
        }
        move = true;
        startTime = Time.realtimeSinceStartup;
    }

    private void FillQuests()
    {
        quests = new Quest[4];
        foreach (Transform child in chainPanel)
        {
            // The slot is the last character of the name, so every child must end in a digit from
            // 0 to 3, or the parse or the array index fails.
            int numb = int.Parse(child.name.Substring(child.name.Length - 1, 1));
            quests[numb] = child.GetComponent<Quest>();
            quests[numb].FillQuest(numb);
        }
    }

    /// <summary>
    /// Refreshes only the row whose name ends in numb; if no row matches, nothing happens.
    /// </summary>
    public void FillQuest(int numb)
    {
        foreach (Transform child in chainPanel)
        {
            int n = int.Parse(child.name.Substring(child.name.Length - 1, 1));
            if (n == numb)
            {
                Quest quest = child.GetComponent<Quest>();
                quest.FillQuest(n);
                break;
            }
        }
    }
}
