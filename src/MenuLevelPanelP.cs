/*
 * Builds one level's select panel of ten jump buttons in a three-by-three grid, with the tenth
 * centred below. Each button is styled from its saved PlayerPrefs score as played, playable,
 * waiting on a timer, or locked. displayJumpPanels creates the buttons and reuses the shared star,
 * label and lock fields for the box it is building, so showBoxInfo has to run right after those
 * fields are looked up. LateUpdate counts down the unlock timer and rebuilds the buttons when it
 * runs out or when gamescript.howManyUnlocks changes. OnDisable destroys the buttons and OnEnable
 * builds them again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class MenuLevelPanelP : MonoBehaviour
{
    /// <summary>
    /// A stored 0, which is also what PlayerPrefs returns for a missing key, means the jump has no
    /// score; -1 is handled separately as unlocked without a score.
    /// </summary>
    const int noScore = 0;
    public int LevelNum;
    public GameObject prefab;
    public GameObject spawnPoint; // an empty where the first box will start
    public float spreadWidth = 50.0f;
    public float spreadHeight = 120.0f;
    public Game gamescript;
    public GameObject bigstar1;
    public GameObject bigstar2;
    public GameObject bigstar3;
    public GameObject smallstar1;
    public GameObject smallstar2;
    public GameObject smallstar3;
    public GameObject lockpic;
    public GameObject fadedbox;
    public GameObject border;
    public GameObject scorelabel;
    public GameObject jumptitlelabel;
    public GameObject videoOne;
    public GameObject videoTwo;
    public GameObject unlockTimerTMPro;
    public Vector2 spot;
    /// <summary>
    /// Indexed by jump number 1 to 10, so index 0 stays empty and OnEnable allocates eleven slots.
    /// </summary>
    public GameObject[] boxes;
    public string levelKey;
    /// <summary>
    /// Last seen unlock count; LateUpdate rebuilds the panel whenever gamescript.howManyUnlocks
    /// differs from it.
    /// </summary>
    public int oldhowManyUnlocks;
    /// <summary>
    /// Set when a box in the current build shows the countdown, and LateUpdate only updates the
    /// timer text while it is true.
    /// </summary>
    public bool isShowingTimer = false;
    /// <summary>
    /// When true, the next rebuild shows the unlock video on the waiting box instead of the
    /// countdown.
    /// </summary>
    public bool isTimerDone = false;
    // Start is called before the first frame update
    void Start()
    {
        // OnEnable runs before Start on first activation, so the first build happens before this
        // is read; if it differs from gamescript.howManyUnlocks, the first LateUpdate rebuilds
        // once more.
        oldhowManyUnlocks = PlayerPrefs.GetInt("howManyUnlocks", 0);
    }

    void OnEnable()
    {
        boxes = new GameObject[11];
        displayJumpPanels();
    }

    void LateUpdate()
    {
        // isTimerDone is cleared before rebuilding, so a box that still waits after the unlock
        // gets a fresh countdown rather than the video.
        if (gamescript.howManyUnlocks != oldhowManyUnlocks) // this is to check and see if the user has used the timer or paid to unlock and needs an update
        {
            isTimerDone = false;
            // delete buttons then recall
            DestroyBoxes();
            displayJumpPanels();
            oldhowManyUnlocks = gamescript.howManyUnlocks;
        }

        // Timer for unlocking levels
        if (isShowingTimer) 
        {
            // The wait grows by ten minutes for each unlock already used: with howManyUnlocks 2
            // the deadline is startUnlockTimer plus 30 minutes, and timeLeft is that deadline
            // minus the local time now.
            TimeSpan timeLeft = gamescript.startUnlockTimer.AddMinutes(10 + (10 * gamescript.howManyUnlocks)).Subtract(DateTime.Now);
            string m = timeLeft.Minutes.ToString("00");
            string s = timeLeft.Seconds.ToString("00");
            unlockTimerTMPro.GetComponent<TextMeshProUGUI>().text = timeLeft.Hours.ToString("00") + ":" + m + ":" + s;
            
            // Only the Seconds component is tested, so the timer is first seen as finished about
            // one second past the deadline, when Seconds turns negative.
            if (timeLeft.Seconds < 0) 
            {
                isShowingTimer = false;
                isTimerDone = true;

                // delete buttons then recall
                DestroyBoxes();
                displayJumpPanels();
            }
        }
    }

    public void displayJumpPanels()
    {
        isShowingTimer = false;
        // With spreadWidth 50, spreadHeight 120 and the spawn point at (0,0), jumps 1 to 3 land at
        // x 0, 50 and 100 on y 0. Jumps 4 and 7 step back 150 and down 120 before the usual +50,
        // so their rows start at (0,-120) and (0,-240). Jump 10 steps back 100, landing at
        // (50,-360) under the middle column.
        for (int jumpCount = 1; jumpCount <= 10; jumpCount++)
        {
            if (jumpCount == 1)
            {
                // First box go at the same loc as spawn point.
                spot = spawnPoint.GetComponent<RectTransform>().anchoredPosition;
            }
            else
            {
                if (jumpCount == 4 || jumpCount == 7)
                {
                    //Nessicary wrap
                    spot += new Vector2(-3 * spreadWidth, -spreadHeight);
                }
                if (jumpCount == 10)
                {
                    spot += new Vector2(-2 * spreadWidth, -spreadHeight);
                }
                spot += new Vector2(spreadWidth, 0f);
            }

            var box = Instantiate(prefab); // this is a button
            box.transform.SetParent(this.transform);
            box.GetComponent<RectTransform>().anchoredPosition = spot;
            box.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            box.GetComponent<JumpPrefab>().jumpNumber = jumpCount;
            box.GetComponent<JumpPrefab>().Level = LevelNum;
            box.GetComponent<JumpPrefab>().gameScript = gamescript;
            boxes[jumpCount] = box;


            // These fields are overwritten for every box, so showBoxInfo and the lock styling
            // below act on the box just created.
            bigstar1 = box.transform.Find("BigStar1").gameObject;
            bigstar2 = box.transform.Find("BigStar2").gameObject;
            bigstar3 = box.transform.Find("BigStar3").gameObject;
            smallstar1 = box.transform.Find("SmallStar1").gameObject;
            smallstar2 = box.transform.Find("SmallStar2").gameObject;
            smallstar3 = box.transform.Find("SmallStar3").gameObject;
            lockpic = box.transform.Find("lock").gameObject;
            fadedbox = box.transform.Find("fadedbox").gameObject;
            scorelabel = box.transform.Find("PointsLabel").gameObject;
            jumptitlelabel = box.transform.Find("JumpNumLabel").gameObject;
            border = box.transform.Find("Boarder").gameObject;
          

            //first box always unlocked
            if (PlayerPrefs.GetInt("L" + LevelNum + "J" + jumpCount) != noScore || (LevelNum == 1 && jumpCount == 1))
            {
                // Any nonzero score, including -1, makes a jump playable with its stars and label;
                // jump 1 of level 1 is always playable.
                box.GetComponent<Button>().interactable = true;
                showBoxInfo(jumpCount);
            }
            else if (jumpCount == 1)  // unlocks 
            {
                // Jump 1 of a later level opens when the previous level's jump 10 holds a real
                // score, meaning neither 0 nor -1; this branch leaves the button's interactable
                // state as the prefab has it.
                if (PlayerPrefs.GetInt("L" + (LevelNum - 1) + "J10") != noScore && PlayerPrefs.GetInt("L" + (LevelNum - 1) + "J10") != -1)
                {
                    showBoxInfo(jumpCount);

                }
                else if (PlayerPrefs.GetInt("L" + (LevelNum - 1) + "J9") != noScore && PlayerPrefs.GetInt("L" + (LevelNum - 1) + "J9") != -1 || PlayerPrefs.GetInt("L" + (LevelNum - 1) + "J10") == -1)
                {
                    // A real score on the previous level's jump 9, or a -1 on its jump 10, puts
                    // this box behind the timer; gamescript.levelKey gets this jump's key, and any
                    // later timer box in the loop overwrites it.
                    gamescript.levelKey = "L" + LevelNum + "J" + jumpCount; 
                    
                    if (isTimerDone == true)
                    {
                        videoOne = box.transform.Find("LevelUnlockVideo").gameObject;
                        videoOne.gameObject.SetActive(true);
                    }
                    else
                    {
                        // LateUpdate writes the countdown into this box's Timer child through
                        // unlockTimerTMPro.
                        isShowingTimer = true;
                        unlockTimerTMPro = box.transform.Find("Timer").gameObject;
                        unlockTimerTMPro.gameObject.SetActive(true);
                    } 
                    
                    // Disables the button, shows the faded overlay and the lock, and hides the
                    // stars, border and labels.
                    box.GetComponent<Button>().interactable = false;
                    fadedbox.SetActive(true);
                    lockpic.SetActive(true);
                    smallstar1.SetActive(false);
                    smallstar2.SetActive(false);
                    smallstar3.SetActive(false);
                    border.SetActive(false);
                    scorelabel.SetActive(false);
                    jumptitlelabel.SetActive(false);
                }
                else
                {
                    box.GetComponent<Button>().interactable = false;
                    fadedbox.SetActive(true);
                    lockpic.SetActive(true);
                    smallstar1.SetActive(false);
                    smallstar2.SetActive(false);
                    smallstar3.SetActive(false);
                    border.SetActive(false);
                    scorelabel.SetActive(false);
                    jumptitlelabel.SetActive(false);
                }
            }
            else if (PlayerPrefs.GetInt("L" + LevelNum + "J" + (jumpCount-1)) != noScore && PlayerPrefs.GetInt("L" + LevelNum + "J" + (jumpCount-1)) != -1)
            {
                // A jump opens as soon as the jump before it in this level has a real score.
                showBoxInfo(jumpCount);
            }
            else if (jumpCount == 2)
            {
                // Because && binds tighter than ||, the -1 test on this level's jump 1 is enough
                // on its own to give jump 2 the timer.
                if (PlayerPrefs.GetInt("L" + (LevelNum - 1) + "J10") != noScore && PlayerPrefs.GetInt("L" + (LevelNum - 1) + "J10") != -1 || PlayerPrefs.GetInt("L" + LevelNum + "J" + (jumpCount-1)) == -1)
                {
                    gamescript.levelKey = "L" + LevelNum + "J" + jumpCount;
                    if (isTimerDone == true)
                    {
                        videoOne = box.transform.Find("LevelUnlockVideo").gameObject;
                        videoOne.gameObject.SetActive(true);
                    }
                    else
                    {
                        isShowingTimer = true;
                        unlockTimerTMPro = box.transform.Find("Timer").gameObject;
                        unlockTimerTMPro.gameObject.SetActive(true);
                    }
                    box.GetComponent<Button>().interactable = false;
                        fadedbox.SetActive(true);
                        lockpic.SetActive(true);
                        smallstar1.SetActive(false);
                        smallstar2.SetActive(false);
                        smallstar3.SetActive(false);
                        border.SetActive(false);
                        scorelabel.SetActive(false);
                        jumptitlelabel.SetActive(false);
                    
                }
                else
                {
                    box.GetComponent<Button>().interactable = false;
                    fadedbox.SetActive(true);
                    lockpic.SetActive(true);
                    smallstar1.SetActive(false);
                    smallstar2.SetActive(false);
                    smallstar3.SetActive(false);
                    border.SetActive(false);
                    scorelabel.SetActive(false);
                    jumptitlelabel.SetActive(false);
                }
            }
            else
            {
                // Jumps 3 to 10 wait on the timer when the jump two back has a real score or the
                // jump just before is -1. For example, jump 5 waits when jump 3 is scored but jump
                // 4 is not.
                if (PlayerPrefs.GetInt("L" + LevelNum + "J" + (jumpCount -2)) != noScore && PlayerPrefs.GetInt("L" + LevelNum + "J" + (jumpCount - 2)) != -1 || PlayerPrefs.GetInt("L" + LevelNum + "J" + (jumpCount-1)) == -1) 
                {
                    gamescript.levelKey = "L" + LevelNum + "J" + jumpCount;
                    if (isTimerDone == true)
                    {
                        videoOne = box.transform.Find("LevelUnlockVideo").gameObject;
                        videoOne.gameObject.SetActive(true);
                    }
                    else
                    {
                        isShowingTimer = true;
                        unlockTimerTMPro = box.transform.Find("Timer").gameObject;
                        unlockTimerTMPro.gameObject.SetActive(true);
                    }
                        box.GetComponent<Button>().interactable = false;
                        fadedbox.SetActive(true);
                        lockpic.SetActive(true);
                        smallstar1.SetActive(false);
                        smallstar2.SetActive(false);
                        smallstar3.SetActive(false);
                        border.SetActive(false);
                        scorelabel.SetActive(false);
                        jumptitlelabel.SetActive(false);
                }
                else
                {
                    box.GetComponent<Button>().interactable = false;
                    fadedbox.SetActive(true);
                    lockpic.SetActive(true);
                    smallstar1.SetActive(false);
                    smallstar2.SetActive(false);
                    smallstar3.SetActive(false);
                    border.SetActive(false);
                    scorelabel.SetActive(false);
                    jumptitlelabel.SetActive(false);
                }
            }
        }
    }


    public void showBoxInfo(int i)
    {
        string key = "L" + LevelNum + "J" + i;
        int savedScore = PlayerPrefs.GetInt(key);
        // LevelStarScores is indexed from 0 by level and jump, so level 2 jump 1 reads [1, 0, *];
        // the last index selects one of the three star thresholds.
        int star1 = gamescript.LevelStarScores[LevelNum - 1, i - 1, 0];
        int star2 = gamescript.LevelStarScores[LevelNum - 1, i - 1, 1];
        int star3 = gamescript.LevelStarScores[LevelNum - 1, i - 1, 2];
        // Each threshold is checked on its own: with thresholds 100, 200 and 300 and a score of
        // 250, stars one and two turn big and star three stays small.
        if (savedScore >= star1)
        {
            bigstar1.SetActive(true);
            smallstar1.SetActive(false);
        }
        if (savedScore >= star2)
        {
            bigstar2.SetActive(true);
            smallstar2.SetActive(false);
        }
        if (savedScore >= star3)
        {
            bigstar3.SetActive(true);
            smallstar3.SetActive(false);
        }
        jumptitlelabel.GetComponent<TextMeshProUGUI>().text = "" + i;
        // A missing key or 0 reads "New", -1 reads "UNLOCKED", and any other score is shown as
        // points, so 850 becomes "850 pts".
        if (!PlayerPrefs.HasKey(key) || PlayerPrefs.GetInt(key) == 0)
        {
            scorelabel.GetComponent<Text>().text = "New";
        }
        else if (PlayerPrefs.GetInt(key) == -1)
        {
            scorelabel.GetComponent<Text>().text = "UNLOCKED";
        }
        else
        {
            scorelabel.GetComponent<Text>().text = savedScore + " pts";
        }
    }
    /// <summary>
    /// Without this, the next OnEnable would add a second set of buttons under the panel.
    /// </summary>
    public void OnDisable()
    {
        DestroyBoxes();
    }

    public void DestroyBoxes()
    {
        for (int jumpCount = 1; jumpCount <= 10; jumpCount++)
        {
            Destroy(boxes[jumpCount]);
        }
    }
}
