/*
 * Runs a flip-jump game in Unity. At start it loads saved settings and builds the star-score
 * tables. For each jump it spawns the chosen player prefab at that jump's spawn point, then
 * watches rotation every frame to award flips and held trick moves. When the player comes to rest
 * it decides whether the jump succeeded, missed or crashed. Two modes share the same fields:
 * gameMode 0 saves a best score per jump, while the arcade flow adds up a level score under a
 * multiplier and a health value that can end the run. Progress lives in PlayerPrefs keys shaped
 * "L{level}J{jump}". SetUpGame must fill Spawns and Finishes for a level before NextJump or
 * JumpAgain index them, and NextJump records the object poses that ResetObjects later restores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game : MonoBehaviour
{
    public GameObject landprefab;
    public GameObject charselectpanelP;
    public GameObject charselectpanelL;
    public GameObject crashuipanel;
    public GameObject crashuipanel2;
    public Text label1;
    public Text label2;
    public Text label3;
    public GameObject pop1;
    public GameObject pop2;
    public GameObject pop3;
    public Image blackfadeimage;
    public GameObject HealthGroup;
    public GameObject healthBar;
    public GameObject healthBarBoarder;
    public GameObject classicmodeuibuttons;
    public GameObject healthHeart;
    public GameObject HealthGroupP;
    public GameObject healthBarP;
    public GameObject healthBarBoarderP;
    public GameObject classicmodeuibuttonsP;
    public GameObject healthHeartP;
    public int jumpattempts;
    public GameObject skipbutton;
    public GameObject skipbuttonLS;
    public Vector3 healthbarPscale;
    /// <summary>
    /// Index into playerprefabs for the spawned character, loaded from the "playerchar" pref in
    /// Start and 0 when that pref is absent.
    /// </summary>
    public int playerchar;
    /// <summary>
    /// Defaults to true in Start and is false only when the saved "isNewControls" pref is 0;
    /// NextJump and JumpAgain open the tutorial panel only while it is true.
    /// </summary>
    public bool isNewControls;
    /// <summary>
    /// 0 selects the per-jump high score flow in startCompleteCoroutine and GetJumpScoreFromPrefs;
    /// any other value takes the arcade branch there, while ScoretoPrefs writes arcade keys only
    /// when it is exactly 1.
    /// </summary>
    public int gameMode;
    /// <summary>
    /// Counted up by BackButton, NextButton and ResetJumpButton; ResetJumpButton sets it back to 0
    /// once it reaches 12.
    /// </summary>
    public int adEvents;
    /// <summary>
    /// Seconds added in LateUpdate while no rewarded ad is showing; once above adclockamount, the
    /// next crash or retry tries an interstitial and sets it to 0 if one is shown.
    /// </summary>
    public float adclock;
    public float adclockamount = 120;
    public float runningtotalscore;
    public int howManyUnlocks;
    public int vidsWatched;
    public DateTime startUnlockTimer;
    public TimeSpan unlockTimeSpan;
    public bool onFinishTrigger;
    public bool onCheckpoint;
    /// <summary>
    /// Number of spawn children in the current level, set by SetUpGame; NextJump uses it to find
    /// the last finish when it wraps to jump 1.
    /// </summary>
    public int jumpcount;
    /// <summary>
    /// Attempts on the current jump since the last reset. More than 3 can reveal the skip buttons,
    /// and more than 8 reopens the tutorial on level 1 jumps 2 and 3.
    /// </summary>
    public int jumpsinjump;
    public Camera1 CameraScript;
    public Jump JumpScript;
    public GameObject Player;
    public GameObject jumpFinish;
    public GameObject prefab;
    public GameObject playerHead;
    /// <summary>
    /// Indexed by playerchar in NextJump and JumpAgain, so it needs an entry for every character
    /// value that can be saved.
    /// </summary>
    public GameObject[] playerprefabs;
    /// <summary>
    /// Spawns and Finishes are parallel per level: jump n uses index n - 1 in both.
    /// </summary>
    public GameObject[] Spawns;
    public GameObject[] Finishes;
    public GameObject[] objects;
    public GameObject[] cones;
    public GameObject[] checkPoints;
    public GameObject tutorialcompletePanel;
    public int objectCount;
    public int conecount;
    /// <summary>
    /// These four arrays are parallel to objects and cones, filled by SetObjectTrans and read back
    /// by ResetObjects.
    /// </summary>
    public Quaternion[] transformRot;
    public Vector3[] transformPos;
    public Quaternion[] transformRotcone;
    public Vector3[] transformPoscone;
    /// <summary>
    /// Moves2 has "None" at index 0, so a trick in Moves2 sits one index above the same trick in
    /// Moves1; move2Num uses that offset, and so do the trickbuttonSprites indexes.
    /// </summary>
    public string[] Moves1;
    public string[] Moves2;
    public int Move1;
    public int Move2;
    public Text move1label;
    public Text move2label;
    /// <summary>
    /// move1Num runs 0 up to unlockScript.movesunlocked as a Moves1 index, and move2Num runs 0 up
    /// to movesunlocked + 1 as a Moves2 index, where 0 means no second move.
    /// </summary>
    public int move1Num;
    public int move2Num;
    /// <summary>
    /// Signed rotation in degrees gathered since spawn: positive totals award backflips and
    /// negative totals award frontflips in LateUpdate.
    /// </summary>
    public float fliprotation;
    public float currentRotation;
    public float oldRotation;
    /// <summary>
    /// Points for the current attempt; NextJump and JumpAgain set it to 0, and it is multiplied by
    /// scoreMultiplier only when stored or added to levelArcadeScore.
    /// </summary>
    public float jumpScore;
    /// <summary>
    /// Arcade total for the level run; it grows by jumpScore * scoreMultiplier per completed jump
    /// and is set to 0 in NextButtonFromArcadeGameover.
    /// </summary>
    public float levelArcadeScore;
    public Text rotationLabel;
    public Text scoreLabel;
    public Text scoretitlelabel;
    public Text scoretitlelabelP;
    public Text comboLabel;
    /// <summary>
    /// True while an attempt is live. LateUpdate judges a landing only while it is set, and clears
    /// it once a jump succeeds or misses so each attempt is judged once.
    /// </summary>
    public bool Measure;
    /// <summary>
    /// Gate for MoveScore; it is cleared on success, retry and return to the menu so no trick
    /// points pile up after the attempt is over.
    /// </summary>
    public bool countScore;
    public int Backflips;
    public int Frontflips;
    public float timer;
    public GameObject inGamePanel;
    public GameObject inGamePanelP;
    public string LEADERBOARD_ID;
    /// <summary>
    /// Seconds spent on the finish trigger; a landing counts as a success only after more than 0.5
    /// s there.
    /// </summary>
    public float finishTimer;
    public Sprite[] trickbuttonSprites;
    public Image move1Image;
    public Image move2Image;
    public Image move1ImageP;
    public Image move2ImageP;
    public CanvasGroup inGamePanelCG;
    public GameObject inGamePanelJumpButton;
    public CanvasGroup inGamePanelCGP;
    public GameObject inGamePanelJumpButtonP;
    public LandedPanel LandedPanelScript;
    public GameOverArcadePanel1 GameOverPanelScript;
    /// <summary>
    /// The combo label always shows movesString followed by flipString: trick names first, flip
    /// name last.
    /// </summary>
    public string movesString;
    public string flipString;
    /// <summary>
    /// Resting screen positions of the combo and score labels; LateUpdate pins the labels there
    /// unless the player is crashing, and the text-reset coroutines move them back.
    /// </summary>
    public Vector3 combolabelPoint;
    public Vector3 scorelabelPoint;
    public AudioMixer mixer;
    public Unlock unlockScript;
    public SwitchForAspect aspectScript;
    public YodiManager yodiscript;
    public GameObject leaderboardPanel;
    public GameObject leaderboardPanelP;
    public bool isWinnerArcade;
    public GameObject gameoverpanelobject;
    public GameObject gameoverpanelobjectP;
    /// <summary>
    /// Stops GameOverSequenceArcade from starting more than once when crashnextbutton runs again
    /// after health has hit zero.
    /// </summary>
    private bool gameOver;
    public AudioClip arcadelevelwinsound;
    /// <summary>
    /// Backing values for the DOTween tick-up animations in addArcadeComboText, read each frame by
    /// the display callbacks.
    /// </summary>
    private float jumpscorebeforemulti;
    private float jumpscorenowfordisplay;
    private float jumpscoreaftermulti;
    private float arcadescorebeforejumpadd;
    private float arcadescorenowfordisplay;
    private float arcadescoreafterjumpadd;
    public Text multiplierLabel;
    public GameObject multilabelborder;
    public Text highScoreLabel;
    public Text highScoreLabelP;
    /// <summary>
    /// Key of the jump after the current one, rebuilt on each miss and crash; LateUpdate compares
    /// its stored value with -1 before a rewarded ad skips ahead.
    /// </summary>
    public string temp1 = "L1J1";
    public string key;
    public string key2;
    public string key3arcade;
    public string key4arcade;
    public bool wonArcade;
    public string key3;
    public Button ForwardJumpButton;
    public Button BackJumpButton;
    public CanvasGroup otherButtonsCG;
    public GameObject monolith;
    public HowToMonolith monolithScript;
    public GameObject monolithP;
    public HowToMonolith monolithScriptP;
    public GameObject tutpanel;
    public Tutorial tutscript;
    public AudioClip next;
    public AudioClip startfromtutorial;
    public AudioClip jumpcomplete;
    public AudioClip arcadenextjump;
    public AudioClip healthBoost;
    public AudioClip healthLost;
    public AudioClip gameOverClip;
    public GameObject SettingsPanell;
    public GameObject LevelSelectPanel;
    public GameObject ArcadeLevelSelectPanel;
    public GameObject LevelSelectPanelP;
    public GameObject ArcadeLevelSelectPanelP;
    public GameObject titlePanel;
    public GameObject[] menuplayers;
    public int menuplayerscount;
    public GameObject jumpstartlabel;
    public GameObject jumpstartlabel2;
    public int checkPointCount;
    public int checkPointsReached;
    public Text checkPointUINumber;
    public Text checkLabel;
    public Button switchButton;
    public Button move1;
    public Button move2;
    public Button switchButtonP;
    public Button move1P;
    public Button move2P;
    /// <summary>
    /// Set by MoveHealth when health reaches 0; crashnextbutton then starts the arcade game over,
    /// and ScoretoPrefs stops recording the jump reached.
    /// </summary>
    private bool dead;
    /// <summary>
    /// Keeps PulseHealth from starting its looping colour tweens again while they are already
    /// running.
    /// </summary>
    private bool isHealthPulsing;
    public int levelforrate;
    public int jumpforrate;
    public float adclockforrate;
    public GameObject RateBox;
    public string levelKey = string.Empty;
    public bool menuFirstTime = true;
    public int JumpNumber = 1;
    public int Level = 1;
    public int LevelOnForMenu = 1;
    /// <summary>
    /// The last move scored; 10 means none, since tricks use 0 to 9. MoveScore compares against it
    /// to choose between the one-off bonus and the steady per-frame points.
    /// </summary>
    public int moveNumber = 10;
    /// <summary>
    /// True until the first trick name of an attempt is written, so the first name gets no leading
    /// " + ".
    /// </summary>
    public bool FirstText = true;
    /// <summary>
    /// Starts at 1 and moves in 0.5 steps: up after each completed jump, down on crash or retry,
    /// never below 1 in lowermultiplier.
    /// </summary>
    public float scoreMultiplier = 1f;
    /// <summary>
    /// Indexed [level, jump, star] with sizes 8, 10 and 4; Start fills it with the same thresholds
    /// for every level and jump, then overrides a few entries.
    /// </summary>
    public int[,,] LevelStarScores = new int[8, 10, 4];
    /// <summary>
    /// Indexed [level, star]; it has no jump dimension, so the jump loop in Start writes the same
    /// values into it ten times.
    /// </summary>
    public int[,] ArcadeLevelStarScores = new int[8, 4];
    /// <summary>
    /// Kept between 0 and 100 by MoveHealth and AddHealth; the health bars are scaled in y by
    /// health / 100.
    /// </summary>
    public float health = 100f;

    private void Start()
    {
        // Caps rendering at 60 frames per second, so the per-frame rotation deltas measured in
        // LateUpdate stay small.
        Application.targetFrameRate = 60;
        // Missing pref means new controls; any stored value other than 0 is written back as 1, so
        // the pref ends up holding only 0 or 1.
        isNewControls = true;
        if (PlayerPrefs.HasKey("isNewControls"))
        {
            if (PlayerPrefs.GetInt("isNewControls") == 0)
            {
                isNewControls = false;
                PlayerPrefs.SetInt("isNewControls", 0);
            }
            else
            {
                isNewControls = true;
                PlayerPrefs.SetInt("isNewControls", 1);
            }
        }
        else
        {
        }
        // P0 is set on every start, while P1 is set only once the L3J1 key exists; GetInt returns
        // -10 when that key is absent.
        PlayerPrefs.SetInt("P0", 1);
        if (PlayerPrefs.GetInt("L3J1", -10) != -10)
        {
            PlayerPrefs.SetInt("P1", 1);
        }

        if (!PlayerPrefs.HasKey("playerchar"))
        {
            playerchar = 0;
        }
        else
        {
            playerchar = PlayerPrefs.GetInt("playerchar", 0);
        }

        // Captures the authored scale of the portrait health bar so later tweens scale its y
        // relative to it instead of to 1.
        healthbarPscale = healthBarP.transform.localScale;
        aspectScript = CameraScript.GetComponentInParent<SwitchForAspect>();
        // The saved slider value is linear and is turned into decibels as 20 * log10(v), so 1
        // gives 0 dB and 0.5 gives about -6 dB. A value of 0 would give negative infinity, so it
        // is set to -80 dB instead.
        if (PlayerPrefs.HasKey("musicvolumeprefs"))
        {
            if (PlayerPrefs.GetFloat("musicvolumeprefs") == 0f)
            {
                Debug.Log("Music Vol" + PlayerPrefs.GetFloat("musicvolumeprefs"));
                mixer.SetFloat("MusicVolume", -80);
            }
            else
            {
                mixer.SetFloat("MusicVolume", Mathf.Log10(PlayerPrefs.GetFloat("musicvolumeprefs")) * 20);
            }
        }

        if (PlayerPrefs.HasKey("fxvolumeprefs"))
        {
            if (PlayerPrefs.GetFloat("fxvolumeprefs") == 0f)
            {
                mixer.SetFloat("FXXVolume", -80);
            }
            else
            {
                mixer.SetFloat("FXXVolume", Mathf.Log10(PlayerPrefs.GetFloat("fxvolumeprefs")) * 20);
            }
        }

        howManyUnlocks = PlayerPrefs.GetInt("howManyUnlocks", 0);
        // The unlock timer start is stored as DateTime.ToBinary text; the first run stores the
        // current time so later runs read the same starting point.
        if (PlayerPrefs.GetString("PrefsTime", string.Empty) != string.Empty)
        {
            startUnlockTimer = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("PrefsTime")));
        }
        else
        {
            startUnlockTimer = DateTime.Now;
            PlayerPrefs.SetString("PrefsTime", startUnlockTimer.ToBinary().ToString());
        }

        LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";

        // GameObject.Find and FindWithTag only return active objects, so each in-game panel is
        // hidden only if it is active at start; the null checks cover the case where it is not.
        GameObject inPort = GameObject.Find("InGamePanelPortrait");
        if (inPort)
        {
            inPort.SetActive(false);
        }

        GameObject inLand = GameObject.FindWithTag("InGamePanel");
        if (inLand)
        {
            inLand.SetActive(false);
        }

        // Defaults until SetUpGame and NextJump set the real values for a chosen level.
        JumpNumber = 1;
        jumpcount = 8;
        Moves1 = new string[10];
        Moves2 = new string[11];
        Moves1[0] = "Tuck";
        Moves1[1] = "Pike";
        Moves1[2] = "Scissor";
        Moves1[3] = "Knee Tuck";
        Moves1[4] = "Layout";
        Moves1[5] = "Super";
        Moves1[6] = "Stretched Pike";
        Moves1[7] = "Viper";
        Moves1[8] = "Plank";
        Moves1[9] = "Bolt";
        Moves2[0] = "None";
        Moves2[1] = "Tuck";
        Moves2[2] = "Pike";
        Moves2[3] = "Scissor";
        Moves2[4] = "Knee Tuck";
        Moves2[5] = "Layout";
        Moves2[6] = "Super";
        Moves2[7] = "Stretched Pike";
        Moves2[8] = "Viper";
        Moves2[9] = "Plank";
        Moves2[10] = "Bolt";
        // Sets every level and jump to thresholds 100, 300 and 400, with 2 in star slot 3. The
        // arcade table gets 450, 1050, 2500 and 2 per level.
        for (int levels = 0; levels <= 7; levels++)
        {
            for (int JumpNum = 0; JumpNum <= 9; JumpNum++)
            {
                for (int StarAmount = 0; StarAmount <= 3; StarAmount++)
                {
                    if (StarAmount == 0)
                    {
                        LevelStarScores[levels, JumpNum, StarAmount] = 100;
                        ArcadeLevelStarScores[levels, StarAmount] = 450;
                    }

                    if (StarAmount == 1)
                    {
                        LevelStarScores[levels, JumpNum, StarAmount] = 300;
                        ArcadeLevelStarScores[levels, StarAmount] = 1050;
                    }

                    if (StarAmount == 2)
                    {
                        LevelStarScores[levels, JumpNum, StarAmount] = 400;
                        ArcadeLevelStarScores[levels, StarAmount] = 2500;
                    }

                    if (StarAmount == 3)
                    {
                        LevelStarScores[levels, JumpNum, StarAmount] = 2;
                        ArcadeLevelStarScores[levels, StarAmount] = 2;
                    }
                }
            }
        }

        // Level index 0, jumps 0 to 2, get lower second and third thresholds of 200 and 300; the
        // first stays at 100.
        LevelStarScores[0, 0, 0] = 100;
        LevelStarScores[0, 0, 1] = 200;
        LevelStarScores[0, 0, 2] = 300;
        LevelStarScores[0, 1, 0] = 100;
        LevelStarScores[0, 1, 1] = 200;
        LevelStarScores[0, 1, 2] = 300;
        LevelStarScores[0, 2, 0] = 100;
        LevelStarScores[0, 2, 1] = 200;
        LevelStarScores[0, 2, 2] = 300;
    }

    private void Awake()
    {
    }

    private void LateUpdate()
    {
        // The ad clock pauses while a rewarded ad is showing, so watching one does not bring the
        // next interstitial closer.
        if (!yodiscript.inRWAd)
        {
            adclock += Time.deltaTime;
        }

        label1.text = adclock.ToString();
        // Refinds the player's NeckChest by name every frame while a player exists; the flip
        // tracking below runs only when it is found.
        if (Player)
        {
            playerHead = GameObject.Find("NeckChest");
        }

        // When a rewarded ad has paid out outside the menu and was not a score boost, and the next
        // jump's key holds -1, NextButton skips ahead. The ad clock then restarts at half its
        // limit, so with 120 the next interstitial is due after 60 more seconds.
        if (yodiscript.GotRewarded && !yodiscript.rwfrommenu && PlayerPrefs.GetInt(temp1) == -1 && !yodiscript.rwboost)
        {
            NextButton();
            yodiscript.GotRewarded = false;
            yodiscript.adclosed = false;
            adclock = adclockamount / 2;
            label1.text = "trying to reward";
        }

        // The combo and score labels follow their fixed points except during a crash.
        if (playerHead && JumpScript)
        {
            if (!JumpScript.isCrashing)
            {
                scoreLabel.transform.position = scorelabelPoint;
                comboLabel.transform.position = combolabelPoint;
            }

            if (JumpScript.lowerBody)
            {
                currentRotation = JumpScript.lowerBody.gameObject.transform.rotation.eulerAngles.z;
            }

            // eulerAngles.z wraps between 0 and 360, so a jump across the seam is unwrapped. From
            // 350 to 10 the gain is 360 + (10 - 350) = +20 rather than -340; from 10 to 350 it is
            // 350 - 10 - 360 = -20. This only holds while one frame turns less than about 100
            // degrees.
            if (currentRotation > 200 && oldRotation < 100)
            {
                fliprotation += currentRotation - oldRotation - 360;
            }
            else if (currentRotation < 100 && oldRotation > 200)
            {
                fliprotation += 360 + (currentRotation - oldRotation);
            }
            else
            {
                fliprotation += currentRotation - oldRotation;
            }

            oldRotation = currentRotation;
        }

        // Flip awards climb a ladder: the Backflips counter lets each level fire once per attempt.
        // Backflips pay 200 above 200 degrees, 300 more above 600 and 1000 more above 900;
        // frontflips mirror this with 300, 400 and 1000 below the negative thresholds.
        if (fliprotation > 200 && JumpScript.isReadyToJump && Backflips == 0)
        {
            flipString = " BackFlip";
            Backflips = 1;
            jumpScore += 200;
            scoreLabel.text = Mathf.RoundToInt(jumpScore).ToString();
            comboLabel.text = movesString + flipString;
        }

        if (fliprotation > 600 && JumpScript.isReadyToJump && Backflips == 1)
        {
            Debug.Log("Double");
            // Replace renames the existing flip text in place, so the label never shows both the
            // single and the double name.
            flipString = flipString.Replace("BackFlip", "Double Backflip");
            Backflips = 2;
            jumpScore += 300;
            scoreLabel.text = Mathf.RoundToInt(jumpScore).ToString();
            comboLabel.text = movesString + flipString;
        }

        if (fliprotation > 900 && JumpScript.isReadyToJump && Backflips == 2)
        {
            Debug.Log("Triple");
            flipString = flipString.Replace("Double Backflip", "Triple Backflip");
            Backflips = 3;
            jumpScore += 1000;
            comboLabel.text = movesString + flipString;
            scoreLabel.text = Mathf.RoundToInt(jumpScore).ToString();
        }

        if (fliprotation < -200 && JumpScript.isReadyToJump && Frontflips == 0)
        {
            flipString = " Frontflip";
            Frontflips = 1;
            jumpScore += 300;
            scoreLabel.text = Mathf.RoundToInt(jumpScore).ToString();
            comboLabel.text = movesString + flipString;
        }

        if (fliprotation < -600 && JumpScript.isReadyToJump && Frontflips == 1)
        {
            Debug.Log("Double");
            flipString = flipString.Replace("Frontflip", "Double Frontflip");
            Frontflips = 2;
            jumpScore += 400;
            scoreLabel.text = Mathf.RoundToInt(jumpScore).ToString();
            comboLabel.text = movesString + flipString;
        }

        if (fliprotation < -900 && JumpScript.isReadyToJump && Frontflips == 2)
        {
            Debug.Log("Triple");
            flipString = flipString.Replace("Double Frontflip", "Triple Frontflip");
            Frontflips = 3;
            jumpScore += 1000;
            scoreLabel.text = Mathf.RoundToInt(jumpScore).ToString();
            comboLabel.text = movesString + flipString;
        }

        if (JumpScript)
        {
            // Tricks are scored only while the jump component reports step 3, which reads slot
            // one, or step 5, which reads slot two, and it is ready to jump.
            if ((JumpScript.step == 3 && JumpScript.isReadyToJump) ||
                (JumpScript.step == 5 && JumpScript.isReadyToJump))
            {
                // On a second round, moveNumber is set to the selected move, so the block below
                // adds only the steady per-frame points. No name is appended and no 75-point bonus
                // is paid. move2Num - 1 turns the Moves2 index into the matching move index.
                if (JumpScript.secondround && JumpScript.step == 3)
                {
                    moveNumber = move1Num;
                }

                if (JumpScript.secondround && JumpScript.step == 5)
                {
                    moveNumber = move2Num - 1;
                }

                // Each block below handles one trick: it calls MoveScore, then appends the trick
                // name only when moveNumber shows a new move. For Pike in slot one, the first
                // frame adds 75 and writes "Pike"; later frames add 85 points per second, about
                // 1.4 per frame at 60 fps.
                if ((move1Num == 0 && JumpScript.step == 3) || (move2Num == 1 && JumpScript.step == 5))
                {
                    MoveScore(0);
                    if (moveNumber != 0)
                    {
                        if (FirstText)
                        {
                            movesString = "Tuck";
                            FirstText = false;
                        }
                        else
                        {
                            movesString = movesString + " + Tuck";
                        }
                    }

                    moveNumber = 0;
                }

                if ((move1Num == 1 && JumpScript.step == 3) || (move2Num == 2 && JumpScript.step == 5))
                {
                    MoveScore(1);
                    if (moveNumber != 1)
                    {
                        if (FirstText)
                        {
                            movesString = "Pike";
                            FirstText = false;
                        }
                        else
                        {
                            movesString = movesString + " + Pike";
                        }

                        moveNumber = 1;
                    }
                }

                if ((move1Num == 2 && JumpScript.step == 3) || (move2Num == 3 && JumpScript.step == 5))
                {
                    MoveScore(2);
                    if (moveNumber != 2)
                    {
                        if (FirstText)
                        {
                            movesString = "Scissor";
                            FirstText = false;
                        }
                        else
                        {
                            movesString = movesString + " + Scissor";
                        }

                        moveNumber = 2;
                    }
                }

                if ((move1Num == 3 && JumpScript.step == 3) || (move2Num == 4 && JumpScript.step == 5))
                {
                    MoveScore(3);
                    if (moveNumber != 3)
                    {
                        if (FirstText)
                        {
                            movesString = "Knee Tuck";
                            FirstText = false;
                        }
                        else
                        {
                            movesString = movesString + " + Knee Tuck";
                        }

                        moveNumber = 3;
                    }
                }

                if ((move1Num == 4 && JumpScript.step == 3) || (move2Num == 5 && JumpScript.step == 5))
                {
                    MoveScore(4);
                    if (moveNumber != 4)
                    {
                        if (FirstText)
                        {
                            movesString = "Layout";
                            FirstText = false;
                        }
                        else
                        {
                            movesString = movesString + " + Layout";
                        }

                        moveNumber = 4;
                    }
                }

                if ((move1Num == 5 && JumpScript.step == 3) || (move2Num == 6 && JumpScript.step == 5))
                {
                    MoveScore(5);
                    if (moveNumber != 5)
                    {
                        if (FirstText)
                        {
                            movesString = "Super";
                            FirstText = false;
                        }
                        else
                        {
                            movesString = movesString + " + Super";
                        }

                        moveNumber = 5;
                    }
                }

                if ((move1Num == 6 && JumpScript.step == 3) || (move2Num == 7 && JumpScript.step == 5))
                {
                    MoveScore(6);
                    if (moveNumber != 6)
                    {
                        if (FirstText)
                        {
                            movesString = "Stretched Pike";
                            FirstText = false;
                        }
                        else
                        {
                            movesString = movesString + " + Stretched Pike";
                        }

                        moveNumber = 6;
                    }
                }

                if ((move1Num == 7 && JumpScript.step == 3) || (move2Num == 8 && JumpScript.step == 5))
                {
                    MoveScore(7);
                    if (moveNumber != 7)
                    {
                        if (FirstText)
                        {
                            movesString = "Viper";
                            FirstText = false;
                        }
                        else
                        {
                            movesString = movesString + " + Viper";
                        }

                        moveNumber = 7;
                    }
                }

                if ((move1Num == 8 && JumpScript.step == 3) || (move2Num == 9 && JumpScript.step == 5))
                {
                    MoveScore(8);
                    if (moveNumber != 8)
                    {
                        if (FirstText)
                        {
                            movesString = "Plank";
                            FirstText = false;
                        }
                        else
                        {
                            movesString = movesString + " + Plank";
                        }

                        moveNumber = 8;
                    }
                }

                if ((move1Num == 9 && JumpScript.step == 3) || (move2Num == 10 && JumpScript.step == 5))
                {
                    MoveScore(9);
                    if (moveNumber != 9)
                    {
                        if (FirstText)
                        {
                            movesString = "Bolt";
                            FirstText = false;
                        }
                        else
                        {
                            movesString = movesString + " + Bolt";
                        }

                        moveNumber = 9;
                    }
                }

                // Refreshed every trick frame, so trick names and flip names stay joined in one
                // label.
                comboLabel.text = movesString + flipString;
            }

            if (Player)
            {
                if (onFinishTrigger && Measure)
                {
                    // A success needs all of these: the chest almost still, the landing state set,
                    // more than 0.5 s on the finish trigger, and no result panel already open.
                    // That keeps a body sliding across the finish from counting.
                    if (JumpScript.NeckChest.GetComponent<Rigidbody>().velocity.magnitude < 0.2f &&
                        JumpScript.isLanding
                        && finishTimer > 0.5f && !leaderboardPanel.activeSelf)
                    {
                        // With the tutorial panel open on level 1 jumps 2 and 3, a landing on the
                        // finish is reset like a miss instead of finishing the jump.
                        if (((Level == 1 && JumpNumber == 2 && tutpanel.activeSelf) ||
                             (Level == 1 && JumpNumber == 3 && tutpanel.activeSelf)))
                        {
                            tutscript.closeTut();
                            Measure = false;
                            JumpAgain(JumpNumber);
                            Backflips = 0;
                            Frontflips = 0;
                            moveNumber = 10;
                            StartCoroutine(killComboText());
                            Debug.Log("Missed");
                        }
                        else
                        {
                            Measure = false;
                            countScore = false;
                            // Level 0 finishes the tutorial; any other level disables the in-game
                            // controls and hands off to unlockScript.checkUnlock.
                            if (Level == 0)
                            {
                                StartCoroutine(tutorialCompleteSequence());
                                inGamePanelCG.interactable = false;
                                inGamePanelCGP.interactable = false;
                                inGamePanelJumpButton.SetActive(false);
                            }
                            else
                            {
                                inGamePanelCG.interactable = false;
                                inGamePanelCGP.interactable = false;
                                inGamePanelJumpButton.SetActive(false);
                                if (Level == 3 && JumpNumber > 0 &&
                                    !PlayerPrefs.HasKey("requestedstorereview"))
                                {
                                }
                                unlockScript.checkUnlock();
                            }


                            Debug.Log("Success");
                        }
                    }
                }

                // Opens the crash panel that suits the screen shape: the second one when the
                // camera is wider than tall, the first one otherwise. The activeSelf checks stop
                // it reopening every frame.
                if (JumpScript.isCrashing && !crashuipanel.activeSelf && !crashuipanel2.activeSelf)
                {
                    if (UnityEngine.Camera.main.aspect > 1f)
                    {
                        crashuipanel2.SetActive(true);
                    }
                    else
                    {
                        crashuipanel.SetActive(true);
                    }
                }

                if (JumpScript.backFoot.GetComponent<Rigidbody>().velocity.magnitude < 0.08 &&
                    JumpScript.isCrashing)
                {
                }

                // A miss is a landing that comes to rest away from the finish trigger; the attempt
                // respawns at once through JumpAgain.
                if (JumpScript.NeckChest.GetComponent<Rigidbody>().velocity.magnitude < 0.04 &&
                    JumpScript.isLanding && !onFinishTrigger)
                {
                    Measure = false;
                    JumpAgain(JumpNumber);
                    jumpsinjump++;
                    // The condition holds exactly when JumpNumber is 10. After jump 10, level 8
                    // wraps to "L1J1" and other levels go to the next level's jump 1. For example
                    // level 3 jump 10 gives "L4J1", and level 2 jump 4 gives "L2J5".
                    if ((Level == 8 && JumpNumber == 10) || JumpNumber == 10)
                    {
                        if (JumpNumber == 10 && Level != 8)
                        {
                            temp1 = "L" + (Level + 1).ToString() + "J1";
                        }
                        else
                        {
                            temp1 = "L1J1";
                        }
                    }
                    else
                    {
                        temp1 = "L" + Level + "J" + (JumpNumber + 1);
                    }


                    // The skip buttons appear only after more than 3 attempts, while the next
                    // jump's key is still missing and a rewarded video is ready. Turning them off
                    // and on again makes Unity run their disable and enable events even if they
                    // were already showing.
                    if (jumpsinjump > 3 && PlayerPrefs.GetInt(temp1, -5) == -5 && Yodo1U3dAds.VideoIsReady())
                    {
                        skipbutton.SetActive(false);
                        skipbuttonLS.SetActive(false);
                        skipbutton.SetActive(true);
                        skipbuttonLS.SetActive(true);
                        jumpsinjump = 0;
                    }

                    Backflips = 0;
                    Frontflips = 0;
                    moveNumber = 10;
                    StartCoroutine(killComboText());
                    Debug.Log("Missed");
                }
            }
        }

        // Only grows while the player touches the finish trigger; success waits for it to pass 0.5
        // s.
        if (onFinishTrigger)
        {
            finishTimer += Time.deltaTime;
        }
    }

    /// <summary>
    /// Respawns the current jump behind a half-second fade in and closes both crash panels;
    /// crashnextbutton relies on it after an interstitial, since that branch does not respawn.
    /// </summary>
    public void afterinterad()
    {
        fadeinfromblack(.5f);
        JumpAgain(JumpNumber);
        crashuipanel.SetActive(false);
        crashuipanel2.SetActive(false);
    }

    /// <summary>
    /// Crash follow-up: it counts an attempt, builds the same next-jump key as the miss path and
    /// lowers the multiplier by 0.5. It then either starts the arcade game over when health is
    /// gone, or respawns.
    /// </summary>
    public void crashnextbutton()
    {
        EnableButtons2();
        jumpsinjump++;
        if ((Level == 8 && JumpNumber == 10) || JumpNumber == 10)
        {
            if (JumpNumber == 10 && Level != 8)
            {
                temp1 = "L" + (Level + 1).ToString() + "J1";
            }
            else
            {
                temp1 = "L1J1";
            }
        }
        else
        {
            temp1 = "L" + Level + "J" + (JumpNumber + 1);
        }

        label1.text = temp1 + " get temp";
        label2.text = jumpsinjump + " jumpsin";
        label3.text = PlayerPrefs.GetInt(temp1, -5) + " gotint";
        // Same rule as the miss path: more than 3 attempts, a locked next jump and a ready
        // rewarded video reveal the skip buttons, and the attempt count starts over.
        if (jumpsinjump > 3 && PlayerPrefs.GetInt(temp1, -5) == -5 && Yodo1U3dAds.VideoIsReady())
        {
            skipbutton.SetActive(false);
            skipbuttonLS.SetActive(false);
            skipbutton.SetActive(true);
            skipbuttonLS.SetActive(true);
            jumpsinjump = 0;
        }

        Measure = false;
        Backflips = 0;
        Frontflips = 0;
        moveNumber = 10;
        Debug.Log("Crashed" + PlayerPrefs.GetInt("Flops", 0));
        lowermultiplier();
        // dead can only be true after MoveHealth has drained health, and gameOver keeps the
        // sequence below from starting twice.
        if (dead && !gameOver)
        {
            gameOver = true;
            GameOverPanelScript.winnerBool = false;
            isWinnerArcade = false;
            StartCoroutine(GameOverSequenceArcade());
        }
        else
        {
            if (!gameOver)
            {
                // Once the ad clock is past its limit and an interstitial is ready, the screen
                // fades to black and the ad is shown with no respawn here. Otherwise the jump
                // respawns directly.
                if (adclock > adclockamount)
                {
                    if (Yodo1U3dAds.InterstitialIsReady())
                    {
                        adclock = 0;
                        fadeoutoblack(.5f);
                        yodiscript.ShowInter();
                    }
                    else
                    {
                        JumpAgain(JumpNumber);
                    }
                }
                else
                {
                    JumpAgain(JumpNumber);
                }

                if (PlayerPrefs.GetInt("isAdFree", 0) == 0)
                {
                }
            }
        }
    }

    /// <summary>
    /// gameMode 0 shows the per-jump result panel; any other value runs the arcade sequence, which
    /// advances on its own.
    /// </summary>
    public void startCompleteCoroutine()
    {
        if (gameMode == 0)
        {
            StartCoroutine(jumpCompleteSequence());
        }
        else
        {
            StartCoroutine(jumpCompleteSequenceArcade());
        }
    }

    /// <summary>
    /// The two button handlers keep jumpclicked and jumpclickedup opposite, so the jump component
    /// sees either a press or a release, never both.
    /// </summary>
    public void jumpclickeddown()
    {
        JumpScript.jumpclicked = true;
        JumpScript.jumpclickedup = false;
    }

    public void jumpclickedup()
    {
        JumpScript.jumpclickedup = true;
        JumpScript.jumpclicked = false;
    }

    /// <summary>
    /// Plays the completion clip, locks the controls and waits 0.75 s before opening the
    /// leaderboard panel that matches the orientation.
    /// </summary>
    private IEnumerator jumpCompleteSequence()
    {
        source.PlayOneShot(jumpcomplete, .35f);
        inGamePanelCG.interactable = false;
        inGamePanelJumpButton.SetActive(false);
        yield return new WaitForSeconds(.75f);
        if (!aspectScript.isPortrait)
        {
            leaderboardPanel.SetActive(true);
        }
        else
        {
            leaderboardPanelP.SetActive(true);
        }

        yield return null;
    }

    /// <summary>
    /// Arcade success: the jump component is turned off, health grows by jumpScore / 50 (500 points
    /// restore 10), and the combo text flies into the level score. Level &lt; 10 holds for levels 1
    /// to 8. Jump 10 ends the level as a win; earlier jumps advance through
    /// NextFromArcadeSuccessPanel.
    /// </summary>
    private IEnumerator jumpCompleteSequenceArcade()
    {
        JumpScript.enabled = false;
        source.PlayOneShot(jumpcomplete, .35f);
        inGamePanelCG.interactable = false;
        inGamePanelJumpButton.SetActive(false);
        if (Level < 10)
        {
            AddHealth(jumpScore);
        }

        StartCoroutine(addArcadeComboText());
        yield return new WaitForSeconds(.75f);
        Debug.Log("JumpNumber " + JumpNumber);
        if (JumpNumber == 10)
        {
            // Jump 10 adds its score here because NextFromArcadeSuccessPanel, which would
            // otherwise add it, is not called on this branch; ScoretoPrefs then sees the final
            // total.
            levelArcadeScore += (jumpScore * (scoreMultiplier));
            scoreMultiplier += .5f;
            CheckOverAllHighMultiplier();
            GameOverPanelScript.winnerBool = true;
            isWinnerArcade = true;
            ScoretoPrefs();
            StartCoroutine(GameOverSequenceArcade());
        }
        else
        {
            NextFromArcadeSuccessPanel();
        }

        yield return null;
    }

    /// <summary>
    /// Plays the win or lose clip according to isWinnerArcade, which callers set first, then after
    /// 0.5 s shows the game-over panel for the current orientation.
    /// </summary>
    private IEnumerator GameOverSequenceArcade()
    {
        JumpScript.enabled = false;
        if (isWinnerArcade)
        {
            source.PlayOneShot(arcadelevelwinsound, .55f);
        }
        else
        {
            source.PlayOneShot(gameOverClip, .55f);
        }

        inGamePanelCG.interactable = false;
        inGamePanelJumpButton.SetActive(false);
        yield return new WaitForSeconds(.5f);
        if (!aspectScript.isPortrait)
        {
            gameoverpanelobject.SetActive(true);
        }
        else
        {
            gameoverpanelobjectP.SetActive(true);
        }

        yield return null;
    }

    public void startCoRoutinekilltext()
    {
        StartCoroutine(killComboText());
    }

    /// <summary>
    /// Locks the controls and shows the tutorial complete panel after 0.75 s;
    /// StartButtonFromComplete closes it and moves on to level 1.
    /// </summary>
    private IEnumerator tutorialCompleteSequence()
    {
        JumpScript.enabled = false;
        inGamePanelCG.interactable = false;
        inGamePanelJumpButton.SetActive(false);
        yield return new WaitForSeconds(.75f);
        tutorialcompletePanel.SetActive(true);
        yield return null;
    }

    /// <summary>
    /// Drops both labels by 100 units while they turn red and fade out over 0.8 s. It then clears
    /// the text, restores position and colour, and resets flipString and fliprotation. FirstText is
    /// reset at once, so a new attempt starts its trick list fresh.
    /// </summary>
    private IEnumerator killComboText()
    {
        comboLabel.transform.DOMoveY(-100, .8f).SetEase(Ease.OutCubic);
        comboLabel.DOColor(Color.red, .4f);
        comboLabel.DOFade(0, .8f);
        scoreLabel.transform.DOMoveY(-100, .8f).SetEase(Ease.OutCubic);
        scoreLabel.DOColor(Color.red, .4f);
        scoreLabel.DOFade(0, .6f);
        FirstText = true;
        yield return new WaitForSeconds(.8f);
        comboLabel.text = string.Empty;
        // The two-argument Vector3 sets z to 0.
        comboLabel.transform.position = new Vector3(combolabelPoint.x, combolabelPoint.y);
        comboLabel.color = Color.white;
        comboLabel.DOFade(1f, .01f);
        scoreLabel.text = string.Empty;
        scoreLabel.transform.position = new Vector3(scorelabelPoint.x, scorelabelPoint.y);
        scoreLabel.color = Color.white;
        scoreLabel.DOFade(1f, .01f);
        flipString = string.Empty;
        fliprotation = 0;
    }

    /// <summary>
    /// Moves the combo and score labels onto the level score label while the jump score counts up
    /// to its multiplied value. After 0.25 s the level total counts up too. With jumpScore 400 at
    /// 1.5X, the label goes 400 to 600 and a total of 1000 goes to 1600; after 2 s the labels are
    /// restored.
    /// </summary>
    private IEnumerator addArcadeComboText()
    {
        Debug.Log("init arcade text thing");
        comboLabel.transform.DOMove(highScoreLabel.transform.position, 2f).SetEase(Ease.OutCubic);
        comboLabel.transform.DOScale(Vector3.one * .5f, 1f).SetEase(Ease.OutCubic);
        comboLabel.DOFade(0, .5f);
        scoreLabel.transform.DOMove(highScoreLabel.transform.position, 2f).SetEase(Ease.OutCubic);
        scoreLabel.transform.DOScale(Vector3.one * 1.5f, 1f).SetEase(Ease.OutCubic);
        scoreLabel.DOFade(0, .4f);
        jumpscorebeforemulti = jumpScore;
        jumpscoreaftermulti = (jumpScore * scoreMultiplier);
        jumpscorenowfordisplay = jumpScore;
        arcadescorebeforejumpadd = levelArcadeScore;
        arcadescoreafterjumpadd = arcadescorebeforejumpadd + jumpscoreaftermulti;
        arcadescorenowfordisplay = arcadescorebeforejumpadd;
        DOTween.To(() => jumpscorenowfordisplay, x => jumpscorenowfordisplay = x, jumpscoreaftermulti, .75f)
            .OnUpdate(displayMultiScoretickup);
        FirstText = true;
        // Tagged with id 4 so addtomultiplier and resetmultiplier can complete this punch before
        // starting their own on the multiplier label.
        multilabelborder.transform.DOPunchScale(new Vector3(.1f, .1f), .5f, 4, .5f).SetId(4);
        yield return new WaitForSeconds(.25f);
        DOTween.To(() => arcadescorenowfordisplay, x => arcadescorenowfordisplay = x, arcadescoreafterjumpadd, .5f)
            .OnUpdate(displayarcadelevelscoretickup);
        highScoreLabel.transform.DOPunchScale(Vector3.one * .50f, .8f, 2, .1f);
        yield return new WaitForSeconds(2f);
        comboLabel.text = string.Empty;
        comboLabel.transform.position = combolabelPoint;
        comboLabel.transform.localScale = Vector3.one;
        comboLabel.color = Color.white;
        comboLabel.DOFade(1f, .01f);
        scoreLabel.text = string.Empty;
        scoreLabel.transform.position = scorelabelPoint;
        scoreLabel.transform.localScale = Vector3.one;
        scoreLabel.color = Color.white;
        scoreLabel.DOFade(1f, .01f);
        flipString = string.Empty;
        fliprotation = 0;
    }

    /// <summary>
    /// OnUpdate callbacks for the tick-up tweens; they round the tweened value for display each
    /// step.
    /// </summary>
    public void displayMultiScoretickup()
    {
        scoreLabel.text = Mathf.RoundToInt(jumpscorenowfordisplay).ToString();
    }

    public void displayarcadelevelscoretickup()
    {
        highScoreLabel.text = Mathf.RoundToInt(arcadescorenowfordisplay).ToString();
    }

    public void resetcombolabletext()
    {
        Debug.Log("Here");
        comboLabel.text = string.Empty;
    }

    /// <summary>
    /// Exactly one of the menu camera and the game camera component is enabled at a time; these two
    /// swap them.
    /// </summary>
    public void SwitchCameras()
    {
        CameraScript.gameObject.GetComponent<MenuCamera>().enabled = false;
        CameraScript.enabled = true;
    }

    public void SwitchToMenuCameras()
    {
        CameraScript.gameObject.GetComponent<MenuCamera>().enabled = true;
        CameraScript.enabled = false;
    }

    /// <summary>
    /// Completes tween id 4 and resets the label scale so the new punch starts from rest. The label
    /// shows text such as "2.5X", and its scale is restored again 2 s later by resetMultiLabel.
    /// </summary>
    public void addtomultiplier()
    {
        DOTween.Complete(4);
        multiplierLabel.transform.localScale = Vector3.one;
        multiplierLabel.text = scoreMultiplier + "X";
        multiplierLabel.transform.DOPunchScale(multiplierLabel.gameObject.transform.localScale * .75f, .5f, 1, 1f);
        Invoke("resetMultiLabel", 2f);
    }

    public void resetMultiLabel()
    {
        multiplierLabel.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// Puts the multiplier back to 1 and plays a shrinking punch on its label.
    /// </summary>
    public void resetmultiplier()
    {
        scoreMultiplier = 1f;
        multiplierLabel.text = scoreMultiplier + "X";
        DOTween.Complete(4);
        multiplierLabel.gameObject.transform.DOPunchScale(Vector3.one * -.1f, 1f, 10, 1f);
    }

    /// <summary>
    /// Lowers by 0.5 but never below 1, so 2 becomes 1.5 and 1 stays 1. CompleteAll finishes every
    /// running DOTween tween, not only the label's.
    /// </summary>
    public void lowermultiplier()
    {
        if (scoreMultiplier > 1f)
        {
            scoreMultiplier -= .5f;
            multiplierLabel.text = scoreMultiplier + "X";
            DOTween.CompleteAll();
            multiplierLabel.gameObject.transform.DOPunchScale(Vector3.one * -.1f, 1f, 10, 1f);
        }
    }

    /// <summary>
    /// Scores only while airborne and counting. A move that differs from moveNumber adds a one-off
    /// 75, but not on a second round. Holding the same move adds 85 points per second, scaled by
    /// Time.deltaTime.
    /// </summary>
    public void MoveScore(int move)
    {
        if (!JumpScript.isLanding && countScore)
        {
            if (moveNumber != move)
            {
                if (!JumpScript.secondround)
                {
                    jumpScore += 75;
                }
            }
            else
            {
                jumpScore += Time.deltaTime * 85;
            }

            scoreLabel.text = Mathf.RoundToInt(jumpScore).ToString();
        }
    }

    /// <summary>
    /// Compares the rounded multiplied score with "OverallHighScore", which reads 0 when missing,
    /// and stores the jump key that set the record alongside it.
    /// </summary>
    public void CheckOverAllHighScore()
    {
        float totalScore = jumpScore * scoreMultiplier;
        if (Mathf.RoundToInt(totalScore) > PlayerPrefs.GetInt("OverallHighScore"))
        {
            PlayerPrefs.SetInt("OverallHighScore", Mathf.RoundToInt(totalScore));
            string levelJumpKey = "L" + Level + "J" + JumpNumber;
            PlayerPrefs.SetString("OverallHighScoreLevel", levelJumpKey);
        }
    }

    /// <summary>
    /// Keeps the largest multiplier ever reached; a missing pref reads 0, so the first check stores
    /// it.
    /// </summary>
    public void CheckOverAllHighMultiplier()
    {
        if (scoreMultiplier > PlayerPrefs.GetFloat("OverallHighMultiplier"))
        {
            PlayerPrefs.SetFloat("OverallHighMultiplier", scoreMultiplier);
        }
    }

    /// <summary>
    /// Classic mode shows the saved best for the current jump key, with a stored -1 shown as 0.
    /// Arcade mode writes "0" only while the level total is still 0, so mid-run the label keeps the
    /// tick-up value.
    /// </summary>
    public void GetJumpScoreFromPrefs()
    {
        key = "L" + Level + "J" + JumpNumber;
        if (gameMode == 0)
        {
            scoretitlelabel.text = "Jump High";
            scoretitlelabelP.text = "Jump High";
            if (PlayerPrefs.GetInt(key, 0) == -1)
            {
                highScoreLabel.text = "0";
                highScoreLabelP.text = "0";
            }
            else
            {
                highScoreLabel.text = PlayerPrefs.GetInt(key, 0).ToString();
                highScoreLabelP.text = PlayerPrefs.GetInt(key, 0).ToString();
            }
        }
        else if (levelArcadeScore == 0)
        {
            scoretitlelabel.text = "Level Score";
            highScoreLabel.text = "0";
            scoretitlelabelP.text = "Level Score";
            highScoreLabelP.text = "0";
        }
    }

    /// <summary>
    /// Arcade mode keeps the best level total under "ALS{level}" and the furthest jump finished
    /// while alive under "ALC{level}". Every mode then raises the per-jump key to the rounded
    /// jumpScore * scoreMultiplier unless the player is crashing. Missing prefs read 0.
    /// </summary>
    public void ScoretoPrefs()
    {
        float totalScore = jumpScore * scoreMultiplier;
        key2 = "L" + Level + "J" + JumpNumber;
        if (gameMode == 1)
        {
            key3arcade = "ALS" + Level;
            if (levelArcadeScore > PlayerPrefs.GetInt(key3arcade))
            {
                PlayerPrefs.SetInt(key3arcade, Mathf.RoundToInt(levelArcadeScore));
            }

            key4arcade = "ALC" + Level;
            if (JumpNumber > PlayerPrefs.GetInt(key4arcade) && !dead)
            {
                PlayerPrefs.SetInt(key4arcade, JumpNumber);
            }
        }

        CheckOverAllHighScore();
        if (Mathf.RoundToInt(totalScore) > PlayerPrefs.GetInt(key2) && !JumpScript.isCrashing)
        {
            PlayerPrefs.SetInt(key2, Mathf.RoundToInt(totalScore));
        }
    }

    /// <summary>
    /// Clears every saved pref, including volumes, controls, character choice and the unlock timer,
    /// not just scores.
    /// </summary>
    public void ResestScoresButton()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Turns the chest a half turn about y and shifts it 0.1 units in x, then flips facingRight and
    /// asks the jump component to recompute its angles, feet and sorting for the new direction.
    /// </summary>
    public void SwitchPlayerDirection()
    {
        if (JumpScript.NeckChest.transform.rotation.eulerAngles.y < 90)
        {
            JumpScript.NeckChest.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            JumpScript.NeckChest.transform.position += new Vector3(.1f, 0, 0);
        }
        else
        {
            JumpScript.NeckChest.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            JumpScript.NeckChest.transform.position -= new Vector3(.1f, 0, 0);
        }

        Debug.Log(JumpScript.facingRight);
        JumpScript.facingRight = !JumpScript.facingRight;
        Debug.Log(JumpScript.facingRight);
        JumpScript.GetNormalAngle();
        JumpScript.SetInitialFootRotation();
        JumpScript.SwitchSortingLayerBody();
    }

    public void ResetLevel()
    {
        SceneManager.LoadScene("Flipman");
    }

    /// <summary>
    /// Swaps between levels 1 and 2; any level other than 2 goes to 2.
    /// </summary>
    public void SetUpButton()
    {
        if (Level == 2)
        {
            Level = 1;
            SetUpGame(Level);
        }
        else
        {
            Level = 2;
            SetUpGame(Level);
        }
    }

    /// <summary>
    /// Tweens the skybox "_Tint" over 3 s to one of four parsed colours chosen by level group; a
    /// level outside the lists, such as 0, keeps its current tint.
    /// </summary>
    public void SetUpSkyColour()
    {
        Color light;
        Color med;
        Color dark;
        Color medli;
        ColorUtility.TryParseHtmlString("#7F7F7FFF", out light);
        ColorUtility.TryParseHtmlString("#CA4141FF", out med);
        ColorUtility.TryParseHtmlString("#3D7778FF", out dark);
        ColorUtility.TryParseHtmlString("#583C3CFF", out medli);
        if (Level == 1 || Level == 2 || Level == 3 || Level == 5)
        {
            RenderSettings.skybox.DOColor(light, "_Tint", 3f);
        }

        if (Level == 4 || Level == 8 || Level == 13)
        {
            RenderSettings.skybox.DOColor(med, "_Tint", 3f);
        }

        if (Level == 6 || Level == 11 || Level == 12)
        {
            RenderSettings.skybox.DOColor(dark, "_Tint", 3f);
        }

        if (Level == 7 || Level == 9 || Level == 10)
        {
            RenderSettings.skybox.DOColor(medli, "_Tint", 3f);
        }
    }

    public void ShowClassicModeButtons()
    {
        classicmodeuibuttons.SetActive(true);
    }

    /// <summary>
    /// Destroys any player, then finds the groups tagged "Level{n}Spawn" and "Level{n}Finish", so
    /// level 3 looks for "Level3Spawn". jumpcount is the spawn group's child count. Finish triggers
    /// are found with inactive ones included, since all but the current finish stay hidden, and
    /// they are paired with spawns by discovery order. The finish group needs at least as many
    /// triggers as there are spawns.
    /// </summary>
    public void SetUpGame(int level)
    {
        if (Player)
        {
            Destroy(Player.gameObject);
        }

        SetUpSkyColour();
        string JumpSpawnTag = "Level" + level + "Spawn";
        string FinishTag = "Level" + level + "Finish";
        GameObject Finish = GameObject.FindGameObjectWithTag(FinishTag);
        GameObject SpawnGroup = GameObject.FindGameObjectWithTag(JumpSpawnTag);
        FirstText = true;
        jumpcount = SpawnGroup.transform.childCount;
        Spawns = new GameObject[jumpcount];
        Finishes = new GameObject[jumpcount];
        FinishTrigger[] finishTriggers = Finish.GetComponentsInChildren<FinishTrigger>(true);
        SpawnTag[] spawnTags = SpawnGroup.GetComponentsInChildren<SpawnTag>();
        for (int i = 0; i < jumpcount; i++)
        {
            Finishes[i] = finishTriggers[i].gameObject;
            Spawns[i] = spawnTags[i].gameObject;
        }
    }

    /// <summary>
    /// Steps back one jump. At jump 1 of level 1 it just restarts; at jump 1 of a higher level it
    /// goes to jump 10 of the level before. KillFinish runs before JumpNumber changes because it
    /// hides the finish at the current index, and SetUpGame runs before NextJump so the spawns
    /// belong to the new level.
    /// </summary>
    public void BackButton()
    {
        if (crashuipanel.activeSelf)
        {
            crashuipanel.SetActive(false);
        }

        if (crashuipanel2.activeSelf)
        {
            crashuipanel2.SetActive(false);
        }

        resetmultiplier();
        if (JumpNumber > 1)
        {
            KillFinish();
            JumpNumber = JumpNumber - 1;
            NextJump(JumpNumber);
        }
        else
        {
            if (Level == 1)
            {
                ResetJumpButton();
            }
            else
            {
                KillFinish();
                Level = Level - 1;
                JumpNumber = 10;
                SetUpGame(Level);
                NextJump(JumpNumber);
            }
        }

        adEvents++;
        Debug.Log("Adevents " + adEvents);
        skipbutton.SetActive(false);
        skipbuttonLS.SetActive(false);
        jumpsinjump = 0;
    }

    /// <summary>
    /// Advances only when the next jump's key has any stored value, since -5 is the missing
    /// default. Level 8 jump 10 wraps to "L1J1", while other levels move from jump 10 to the next
    /// level's jump 1. A locked next jump leaves everything in place apart from the ad event count.
    /// </summary>
    public void NextButton()
    {
        if (crashuipanel.activeSelf)
        {
            crashuipanel.SetActive(false);
        }

        if (crashuipanel2.activeSelf)
        {
            crashuipanel2.SetActive(false);
        }

        skipbutton.SetActive(false);
        skipbuttonLS.SetActive(false);

        if (JumpNumber <= 9)
        {
            key3 = "L" + Level + "J" + (JumpNumber + 1);
        }
        else if (Level == 8)
        {
            key3 = "L1J1";
        }
        else
        {
            key3 = "L" + (Level + 1) + "J1";
        }

        Debug.Log(key3 + " " + PlayerPrefs.GetInt(key3));
        if (PlayerPrefs.GetInt(key3, -5) != -5)
        {
            resetmultiplier();
            if (JumpNumber <= 9)
            {
                JumpNumber++;
                NextJump(JumpNumber);
                jumpsinjump = 0;
            }
            else
            {
                if (Level == 8)
                {
                    KillFinish();
                    Level = 1;
                    JumpNumber = 1;
                    SetUpGame(Level);
                    NextJump(JumpNumber);
                    jumpsinjump = 0;
                }
                else
                {
                    KillFinish();
                    Level++;
                    JumpNumber = 1;
                    SetUpGame(Level);
                    NextJump(JumpNumber);
                    jumpsinjump = 0;
                }
            }
        }
        else
        {
        }

        adEvents++;
        Debug.Log("Adevents " + adEvents);
    }

    /// <summary>
    /// The forward button is enabled only when the next jump's key exists. At jump 10 it is left as
    /// it was, since no key is built across levels here.
    /// </summary>
    public void ButtonCheckForward()
    {
        if (JumpNumber <= 9)
        {
            string nextKey = "L" + Level + "J" + (JumpNumber + 1).ToString();
            if (PlayerPrefs.HasKey(nextKey))
            {
                ForwardJumpButton.interactable = true;
            }
            else
            {
                ForwardJumpButton.interactable = false;
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// Used as the completion callback for both the leaderboard and game-over slide-outs, so it
    /// hides every result panel in both orientations.
    /// </summary>
    public void SetLeaderboardFalse()
    {
        leaderboardPanel.SetActive(false);
        leaderboardPanelP.SetActive(false);
        gameoverpanelobject.SetActive(false);
        gameoverpanelobjectP.SetActive(false);
    }


    public void SetCompletePanelFalse()
    {
        tutorialcompletePanel.SetActive(false);
    }

    public void disableMonolith()
    {
        monolith.SetActive(false);
        monolithP.SetActive(false);
    }

    /// <summary>
    /// Looks the AudioSource up on every access; all sound effects in this class play through it as
    /// one-shots.
    /// </summary>
    public AudioSource source
    {
        get { return GetComponent<AudioSource>(); }
    }

    /// <summary>
    /// Completes all tweens so no panel is caught mid-slide, moves the level select panels for the
    /// current mode 1600 units down, and opens settings.
    /// </summary>
    public void SettingsButtonOnLevelSelect()
    {
        DOTween.CompleteAll();
        if (gameMode == 0)
        {
            LevelSelectPanel.transform.DOLocalMoveY(-1600, .25f).SetEase(Ease.OutCubic);
            LevelSelectPanelP.transform.DOLocalMoveY(-1600, .25f).SetEase(Ease.OutCubic);
        }

        if (gameMode == 1)
        {
            ArcadeLevelSelectPanel.transform.DOLocalMoveY(-1600, .25f).SetEase(Ease.OutCubic);
            ArcadeLevelSelectPanelP.transform.DOLocalMoveY(-1600, .25f).SetEase(Ease.OutCubic);
        }

        SettingsPanell.SetActive(true);
        source.PlayOneShot(startfromtutorial);
    }

    /// <summary>
    /// Slides settings up and deactivates it when done, and returns the mode's level select panels
    /// to the world position of LandedPanelScript.InSpot.
    /// </summary>
    public void DoneButtonFromSettings()
    {
        SettingsPanell.transform.DOLocalMoveY(1600, .25f).SetEase(Ease.OutCubic)
            .OnComplete(SetSettingsPanelFalse);
        if (gameMode == 0)
        {
            LevelSelectPanel.transform.DOMove(LandedPanelScript.InSpot.transform.position, .5f)
                .SetEase(Ease.OutCubic);
            LevelSelectPanelP.transform.DOMove(LandedPanelScript.InSpot.transform.position, .5f)
                .SetEase(Ease.OutCubic);
        }

        if (gameMode == 1)
        {
            ArcadeLevelSelectPanel.transform.DOMove(LandedPanelScript.InSpot.transform.position, .5f)
                .SetEase(Ease.OutCubic);
            ArcadeLevelSelectPanelP.transform.DOMove(LandedPanelScript.InSpot.transform.position, .5f)
                .SetEase(Ease.OutCubic);
        }

        source.PlayOneShot(startfromtutorial);
    }

    private void SetSettingsPanelFalse()
    {
        SettingsPanell.SetActive(false);
    }

    /// <summary>
    /// Keeps the array found here, because FindGameObjectsWithTag only finds active objects and
    /// could not find the menu players again once hidden; EnableMenuPlayers depends on it.
    /// </summary>
    public void DisableMenuPlayers()
    {
        menuplayers = GameObject.FindGameObjectsWithTag("MenuPlayer");
        menuplayerscount = menuplayers.Length;
        for (int i = 0; i < menuplayerscount; i++)
        {
            menuplayers[i].SetActive(false);
        }
    }

    public void EnableMenuPlayers()
    {
        for (int i = 0; i < menuplayerscount; i++)
        {
            menuplayers[i].SetActive(true);
        }
    }

    /// <summary>
    /// Fades to black, fades out the in-game panels and brings back the title panel, menu camera
    /// and menu players. It also destroys the player, hides the finish and clears the combo text.
    /// </summary>
    private IEnumerator homesequence()
    {
        if (tutpanel.activeSelf)
        {
            tutscript.closeTut();
        }

        fadeoutoblack(.25f);
        DOTween.To(() => inGamePanel.GetComponent<CanvasGroup>().alpha, x => inGamePanelCG.alpha = x, 0f, .5f)
            .OnComplete(DisableInGameScreen);
        DOTween.To(() => inGamePanelP.GetComponent<CanvasGroup>().alpha, x => inGamePanelCG.alpha = x, 0f, .5f)
            .OnComplete(DisableInGameScreen);
        inGamePanel.GetComponent<CanvasGroup>().interactable = false;
        inGamePanelP.GetComponent<CanvasGroup>().interactable = false;
        yield return new WaitForSeconds(.25f);
        titlePanel.SetActive(true);
        titlePanel.transform.localPosition = new Vector3(0, 0, 0);
        SwitchToMenuCameras();
        EnableMenuPlayers();
        DOTween.To(() => titlePanel.GetComponent<CanvasGroup>().alpha,
            x => titlePanel.GetComponent<CanvasGroup>().alpha = x, 1f, .5f);
        countScore = false;
        inGamePanel.GetComponent<CanvasGroup>().interactable = false;
        if (Player)
        {
            Destroy(Player);
        }

        KillFinish();
        StartCoroutine(killComboText());
        // A crashed body opens the crash panels again until it is gone, so they close after it.
        yield return null;
        if (crashuipanel.activeSelf || crashuipanel2.activeSelf)
        {
            crashuipanel2.SetActive(false);
            crashuipanel.SetActive(false);
        }
    }

    /// <summary>
    /// Besides the home sequence, it hides the skip buttons and clears the attempt count so they do
    /// not carry into the next session.
    /// </summary>
    public void HomeButton()
    {
        StartCoroutine(homesequence());
        skipbutton.SetActive(false);
        skipbuttonLS.SetActive(false);
        jumpsinjump = 0;
    }

    public void DisableInGameScreen()
    {
        inGamePanel.SetActive(false);
        inGamePanelP.SetActive(false);
    }

    /// <summary>
    /// Leaves the tutorial for level 1 jump 1. KillFinish runs while Level and JumpNumber still
    /// point at the tutorial finish, before SetUpGame and NextJump load level 1.
    /// </summary>
    public void StartButtonFromComplete()
    {
        CameraScript.isCrashing = false;
        tutorialcompletePanel.transform.DOLocalMoveY(600, .75f)
            .SetEase(Ease.OutCubic).OnComplete(SetCompletePanelFalse);
        source.PlayOneShot(startfromtutorial);
        Backflips = 0;
        Frontflips = 0;
        moveNumber = 10;
        comboLabel.text = string.Empty;
        scoreLabel.text = string.Empty;
        KillFinish();
        Level = 1;

        SetUpGame(1);
        NextJump(1);
        finishTimer = 0;
        inGamePanelJumpButton.SetActive(true);
        inGamePanelCG.interactable = true;
        otherButtonsCG.interactable = true;
    }

    /// <summary>
    /// Classic next-jump flow: the multiplier rises by 1 after a boosted reward and by 0.5
    /// otherwise, and the attempt's flips are added to the "Flips" pref. Play then moves on, with
    /// jump 10 going to the next level and level 8 wrapping to level 1.
    /// </summary>
    public void NextButtonFromSuccessPanel()
    {
        if (yodiscript.rwboost)
        {
            scoreMultiplier++;
            yodiscript.rwboost = false;
        }
        else
        {
            scoreMultiplier += .5f;
        }

        CheckOverAllHighMultiplier();
        addtomultiplier();
        CameraScript.isCrashing = false;
        source.PlayOneShot(next, .75f);
        LandedPanelScript.NextMultiplierButtonBox.GetComponent<Button>().interactable = false;
        leaderboardPanelP.GetComponent<LandedPanel>().NextMultiplierButtonBox.GetComponent<Button>().interactable =
            false;
        leaderboardPanel.transform.DOLocalMoveY(1600, .75f).SetEase(Ease.OutCubic)
            .OnComplete(SetLeaderboardFalse);
        leaderboardPanelP.transform.DOLocalMoveY(1600, .75f).SetEase(Ease.OutCubic)
            .OnComplete(SetLeaderboardFalse);
        PlayerPrefs.SetInt("Flips", PlayerPrefs.GetInt("Flips", 0) + Backflips);
        PlayerPrefs.SetInt("Flips", PlayerPrefs.GetInt("Flips", 0) + Frontflips);
        Backflips = 0;
        Frontflips = 0;
        moveNumber = 10;
        comboLabel.text = string.Empty;
        scoreLabel.text = string.Empty;
        if (JumpNumber <= 9)
        {
            JumpNumber++;
            NextJump(JumpNumber);
        }
        else
        {
            if (Level == 8)
            {
                KillFinish();
                Level = 1;
                JumpNumber = 1;
                SetUpGame(Level);
                NextJump(JumpNumber);
            }
            else
            {
                KillFinish();
                Level++;
                JumpNumber = 1;
                SetUpGame(Level);
                NextJump(JumpNumber);
            }
        }

        finishTimer = 0;
        inGamePanelJumpButton.SetActive(true);
        inGamePanelCG.interactable = true;
    }

    /// <summary>
    /// Restarts arcade play after game over with full health and a zero level total. A win moves to
    /// the next level, with 8 wrapping to 1; a loss replays the same level from jump 1.
    /// </summary>
    public void NextButtonFromArcadeGameover()
    {
        CameraScript.isCrashing = false;
        source.PlayOneShot(next, .75f);
        LandedPanelScript.NextMultiplierButtonBox.GetComponent<Button>().interactable = false;
        leaderboardPanelP.GetComponent<LandedPanel>().NextMultiplierButtonBox.GetComponent<Button>().interactable =
            false;
        gameoverpanelobject.transform.DOLocalMoveY(1200, .75f).SetEase(Ease.OutCubic).OnComplete(SetLeaderboardFalse);
        gameoverpanelobjectP.transform.DOLocalMoveY(1200, .75f).SetEase(Ease.OutCubic).OnComplete(SetLeaderboardFalse);
        Backflips = 0;
        Frontflips = 0;
        moveNumber = 10;
        comboLabel.text = string.Empty;
        scoreLabel.text = string.Empty;
        HundredHealth();
        dead = false;
        gameOver = false;
        levelArcadeScore = 0;
        KillFinish();
        if (isWinnerArcade)
        {
            Level = Level == 8 ? 1 : Level + 1;
            JumpNumber = 1;
            SetUpGame(Level);
            NextJump(JumpNumber);
            GameOverPanelScript.winnerBool = false;
            isWinnerArcade = false;
        }
        else
        {
            JumpNumber = 1;
            SetUpGame(Level);
            NextJump(JumpNumber);
            GameOverPanelScript.winnerBool = false;
            isWinnerArcade = false;
        }

        finishTimer = 0;
        inGamePanelJumpButton.SetActive(true);
        inGamePanelCG.interactable = true;
    }

    /// <summary>
    /// Adds this jump at the current multiplier before raising it, so 400 points at 1.5X add 600
    /// and the multiplier becomes 2.0. ScoretoPrefs runs after the add but before JumpNumber moves
    /// on, so "ALC" records the jump just finished.
    /// </summary>
    public void NextFromArcadeSuccessPanel()
    {
        levelArcadeScore += (jumpScore * scoreMultiplier);
        Debug.Log(levelArcadeScore + " yoyoyo " + jumpScore);
        ScoretoPrefs();
        scoreMultiplier += .5f;
        CheckOverAllHighMultiplier();
        addtomultiplier();
        CameraScript.isCrashing = false;
        source.PlayOneShot(arcadenextjump, .75f);
        PlayerPrefs.SetInt("Flips", PlayerPrefs.GetInt("Flips", 0) + Backflips);
        PlayerPrefs.SetInt("Flips", PlayerPrefs.GetInt("Flips", 0) + Frontflips);
        Backflips = 0;
        Frontflips = 0;
        moveNumber = 10;
        KillFinish();
        if (JumpNumber <= 9)
        {
            JumpNumber++;
            NextJump(JumpNumber);
        }
        else
        {
            if (Level == 8)
            {
                KillFinish();
                Level = 1;
                JumpNumber = 1;
                SetUpGame(Level);
                NextJump(JumpNumber);
            }
            else
            {
                KillFinish();
                Level++;
                JumpNumber = 1;
                SetUpGame(Level);
                NextJump(JumpNumber);
            }
        }

        finishTimer = 0;
        inGamePanelJumpButton.SetActive(true);
        inGamePanelCG.interactable = true;
    }

    /// <summary>
    /// Hides the finish for the current JumpNumber; JumpNumber must lie between 1 and the length of
    /// Finishes.
    /// </summary>
    public void KillFinish()
    {
        if (Finishes[JumpNumber - 1].activeSelf)
        {
            Finishes[JumpNumber - 1].SetActive(false);
        }
    }

    /// <summary>
    /// Starts a fresh jump: it clears the per-attempt score, text and counters and replays the
    /// start label. It then restores the props, replaces the player at the spawn, marks the jump's
    /// key as reached and moves the visible finish. Finally SetObjectTrans records the new reset
    /// poses.
    /// </summary>
    public void NextJump(int jumpnum)
    {
        Invoke("enablejumpbutton", .5f);
        countScore = true;
        CameraScript.isCrashing = false;
        JumpNumber = jumpnum;
        Backflips = 0;
        Frontflips = 0;
        moveNumber = 10;
        jumpScore = 0;
        flipString = string.Empty;
        movesString = string.Empty;
        skipbutton.SetActive(false);
        skipbuttonLS.SetActive(false);
        jumpsinjump = 0;
        // Turning the labels off before on makes Unity run their enable events again even when
        // they were already showing.
        if (jumpstartlabel.activeSelf)
        {
            jumpstartlabel2.SetActive(false);
            jumpstartlabel.SetActive(false);
            jumpstartlabel.SetActive(true);
            jumpstartlabel2.SetActive(true);
        }
        else
        {
            jumpstartlabel.SetActive(true);
            jumpstartlabel2.SetActive(true);
        }

        KillFinish();
        ResetObjects();
        playerHead = null;
        Destroy(Player);
        Player = Instantiate(playerprefabs[playerchar], Spawns[jumpnum - 1].transform.position,
            Spawns[jumpnum - 1].transform.rotation);
        JumpScript = Player.GetComponent<Jump>();
        // A spawn yawed under 90 degrees faces right; anything else faces left.
        if (Spawns[jumpnum - 1].transform.rotation.eulerAngles.y < 90)
        {
            JumpScript.facingRight = true;
        }
        else
        {
            JumpScript.facingRight = false;
        }

        fliprotation = 0;
        FirstText = true;
        currentRotation = 0;
        oldRotation = 0;
        GetJumpScoreFromPrefs();
        CameraScript.player = Player.GetComponent<Jump>().midBody.gameObject;
        playerHead = Player.GetComponent<Jump>().NeckChest;
        Measure = true;
        // Writes 0 when the key is missing, so reaching a jump unlocks it for NextButton and
        // ButtonCheckForward.
        if (PlayerPrefs.GetInt("L" + Level + "J" + JumpNumber, -5) == -5)
        {
            PlayerPrefs.SetInt("L" + Level + "J" + JumpNumber, 0);
        }

        if (jumpnum == 1 && Level == 1 && gameMode == 0 && isNewControls && playerchar == 0)
        {
            tutpanel.SetActive(true);
        }
        else
        {
            if (tutpanel.activeSelf)
            {
                tutscript.closeTut();
            }
        }

        // Hides the previous jump's finish; jump 1 hides the level's last finish at jumpcount - 1,
        // then the current finish is shown and handed to the camera.
        if (jumpnum != 1)
        {
            Finishes[jumpnum - 2].SetActive(false);
        }
        else
        {
            Finishes[jumpcount - 1].SetActive(false);
        }

        Finishes[jumpnum - 1].SetActive(true);
        StartCoroutine(sparkleTime(4f));
        CameraScript.finish = Finishes[jumpnum - 1];
        onFinishTrigger = false;
        SetObjectTrans();
    }

    /// <summary>
    /// Finds the particle system tagged "Sparkle", turns its emission on and plays it for the given
    /// seconds, then stops it and turns emission off. The emission module is a handle to the
    /// system, so setting it on the local copy takes effect.
    /// </summary>
    private IEnumerator sparkleTime(float time)
    {
        ParticleSystem sparkle = GameObject.FindGameObjectWithTag("Sparkle").GetComponent<ParticleSystem>();
        var emissionparticle = sparkle.emission;
        emissionparticle.enabled = true;

        sparkle.Play();

        yield return new WaitForSeconds(time);
        if (sparkle.isPlaying)
        {
            sparkle.Stop();
        }

        emissionparticle.enabled = false;
    }

    /// <summary>
    /// Manual retry: it closes the crash panels, counts an ad event only when not crashing, and may
    /// show an interstitial once the ad clock is past its limit. It then clears the attempt,
    /// respawns and lowers the multiplier.
    /// </summary>
    public void ResetJumpButton()
    {
        if (crashuipanel.activeSelf)
        {
            crashuipanel.SetActive(false);
        }

        if (crashuipanel2.activeSelf)
        {
            crashuipanel2.SetActive(false);
        }

        if (JumpScript && !JumpScript.isCrashing)
        {
            adEvents++;
            Debug.Log("Adevents " + adEvents);
            Debug.Log(PlayerPrefs.GetInt("isAdFree", 0));
        }

        if (adclock > adclockamount)
        {
            if (Yodo1U3dAds.InterstitialIsReady())
            {
                adclock = 0;
                fadeoutoblack(.5f);
                yodiscript.ShowInter();
            }
        }

        if (adEvents == 2)
        {
        }

        // adEvents cycles from 0 up to 12 and back to 0 here.
        if (adEvents >= 12)
        {
            Debug.Log("FireBanner" + PlayerPrefs.GetInt("Flops", 0));

            adEvents = 0;
        }

        Measure = false;
        countScore = false;
        Backflips = 0;
        Frontflips = 0;
        moveNumber = 10;
        scoreLabel.text = string.Empty;
        startCoRoutinekilltext();
        JumpAgain(JumpNumber);
        lowermultiplier();
    }

    /// <summary>
    /// Respawns the current jump without touching the finish or recording new poses. PulseHealth
    /// runs first so the bar colours match the current health.
    /// </summary>
    public void JumpAgain(int jumpnum)
    {
        inGamePanelJumpButton.SetActive(true);
        inGamePanelJumpButtonP.SetActive(true);
        if (tutpanel.activeSelf)
        {
            tutscript.tutreset();
        }

        PulseHealth();
        Invoke("enablejumpbutton", .5f);
        jumpScore = 0;
        flipString = string.Empty;
        movesString = string.Empty;
        countScore = true;
        playerHead = null;
        Destroy(Player);
        CameraScript.isCrashing = false;
        ResetObjects();
        CameraScript.interest = GameObject.FindGameObjectWithTag("CameraInterest");
        Player = Instantiate(playerprefabs[playerchar], Spawns[jumpnum - 1].transform.position,
            Spawns[jumpnum - 1].transform.rotation);
        JumpScript = Player.GetComponent<Jump>();
        if (Spawns[jumpnum - 1].transform.rotation.eulerAngles.y < 90)
        {
            JumpScript.facingRight = true;
        }
        else
        {
            JumpScript.facingRight = false;
        }

        playerHead = GameObject.Find("NeckChest");
        StartCoroutine(sparkleTime(4f));
        Measure = true;
        FirstText = true;
        fliprotation = 0;
        currentRotation = 0;
        oldRotation = 0;
        CameraScript.player = Player.GetComponent<Jump>().NeckChest;
        onFinishTrigger = false;
        // The tutorial reopens on level 1 jumps 2 and 3 only after more than 8 attempts, with the
        // same mode, controls and character conditions as NextJump.
        if (JumpNumber == 2 && Level == 1 && gameMode == 0 && isNewControls && jumpsinjump > 8 && playerchar == 0)
        {
            tutpanel.SetActive(true);
            jumpsinjump = 0;
        }

        if (JumpNumber == 3 && Level == 1 && gameMode == 0 && isNewControls && jumpsinjump > 8 && playerchar == 0)
        {
            tutpanel.SetActive(true);
            jumpsinjump = 0;
        }
    }

    /// <summary>
    /// Finds the camera interest point and the cones for the camera. It sets up the checkpoint
    /// counter as "0 / n", or hides it when the jump has none, and records the position and
    /// rotation of every "ForReset" object and cone.
    /// </summary>
    public void SetObjectTrans()
    {
        CameraScript.interest = GameObject.FindGameObjectWithTag("CameraInterest");
        CameraScript.cone = GameObject.FindGameObjectsWithTag("Cone");
        CameraScript.conexaverage();
        checkPoints = GameObject.FindGameObjectsWithTag("Checkpoint");
        checkPointCount = checkPoints.Length;
        if (checkPointCount > 0)
        {
            checkPointUINumber.enabled = true;
            checkLabel.enabled = true;
            checkPointUINumber.text = "0 / " + checkPointCount;
        }
        else
        {
            checkPointUINumber.enabled = false;
            checkLabel.enabled = false;
        }

        objects = GameObject.FindGameObjectsWithTag("ForReset");
        objectCount = objects.Length;
        transformPos = new Vector3[objectCount];
        transformRot = new Quaternion[objectCount];
        for (int i = 0; i < objectCount; i++)
        {
            transformPos[i] = objects[i].transform.position;
            transformRot[i] = objects[i].transform.rotation;
        }

        cones = GameObject.FindGameObjectsWithTag("Cone");
        conecount = cones.Length;
        transformPoscone = new Vector3[conecount];
        transformRotcone = new Quaternion[conecount];
        for (int i = 0; i < conecount; i++)
        {
            transformPoscone[i] = cones[i].transform.position;
            transformRotcone[i] = cones[i].transform.rotation;
        }
    }

    /// <summary>
    /// Puts each recorded object and cone back at its stored position and rotation; it uses the
    /// arrays from the last SetObjectTrans, so a reset before any capture restores nothing.
    /// </summary>
    public void ResetObjects()
    {
        for (int i = 0; i < objectCount; i++)
        {
            objects[i].transform.position = transformPos[i];
            objects[i].transform.rotation = transformRot[i];
        }

        for (int i = 0; i < conecount; i++)
        {
            cones[i].transform.position = transformPoscone[i];
            cones[i].transform.rotation = transformRotcone[i];
        }
    }

    public void YouLose()
    {
    }

    public void YouFinished()
    {
    }

    /// <summary>
    /// Cycles slot one through the unlocked moves, skipping the move chosen in slot two. Because
    /// slot two is offset by one, move2Num == move1Num + 2 means the next candidate matches it.
    /// With 3 unlocked, move1Num 0 and Pike in slot two (2), Pike is skipped and Scissor (2) is
    /// chosen. Past the limit it wraps to 0, or to 1 when slot two holds Tuck.
    /// </summary>
    public void MoveButton1()
    {
        if (move1Num >= unlockScript.movesunlocked)
        {
            if (move2Num == 1)
            {
                move1Num = 1;
            }
            else
            {
                move1Num = 0;
            }
        }
        else
        {
            if (move2Num == move1Num + 2)
            {
                move1Num++;
                MoveButton1();
            }
            else
            {
                move1Num++;
            }
        }

        // The sprite index is move1Num + 1 because the sprite array uses the slot-two numbering,
        // where 0 means no move.
        move1Image.sprite = trickbuttonSprites[move1Num + 1];
        move1ImageP.sprite = trickbuttonSprites[move1Num + 1];
    }

    /// <summary>
    /// Cycles slot two from 0 (no move) up to movesunlocked + 1 and wraps to 0. move1Num ==
    /// move2Num means the next value is slot one's move, so it is skipped. With Scissor in slot one
    /// (2) and Pike in slot two (2), the next choice skips 3 and lands on 4, Knee Tuck.
    /// </summary>
    public void MoveButton2()
    {
        if (move2Num >= (unlockScript.movesunlocked + 1))
        {
            move2Num = 0;
        }
        else
        {
            if (move1Num == move2Num)
            {
                move2Num++;
                MoveButton2();
            }
            else
            {
                move2Num++;
            }
        }

        move2Image.sprite = trickbuttonSprites[move2Num];
        move2ImageP.sprite = trickbuttonSprites[move2Num];
    }

    /// <summary>
    /// DisableButtons locks the direction switch and both trick buttons; EnableButtons unlocks only
    /// the trick buttons and EnableButtons2 only the switch.
    /// </summary>
    public void DisableButtons()
    {
        switchButton.interactable = false;
        move1.interactable = false;
        move2.interactable = false;
        switchButtonP.interactable = false;
        move1P.interactable = false;
        move2P.interactable = false;
    }

    public void EnableButtons()
    {
        move1.interactable = true;
        move2.interactable = true;
        move1P.interactable = true;
        move2P.interactable = true;
    }

    public void EnableButtons2()
    {
        switchButton.interactable = true;
        switchButtonP.interactable = true;
    }

    /// <summary>
    /// Head and chest hits cost velocity / 3, capped at 10; any other part costs velocity / 4,
    /// capped at 5. A hit at 24 takes 8 from the head but only 5 from a limb. Health stays within 0
    /// to 100.
    /// </summary>
    public void MoveHealth(float hitVelocity, string name)
    {
        if (name == "Head" || name == "NeckChest")
        {
            health = Mathf.Clamp(health - Mathf.Clamp(hitVelocity / 3f, 0, 10), 0f, 100);
        }
        else
        {
            health = Mathf.Clamp(health - Mathf.Clamp(hitVelocity / 4f, 0, 5), 0f, 100f);
        }

        // Completing ids 1 to 3 ends the previous hit's tweens, so rapid hits do not stack punches
        // or leave the bar mid-scale.
        DOTween.Complete(1);
        DOTween.Complete(2);
        DOTween.Complete(3);
        healthBar.transform.DOScale(new Vector3(1f, health / 100, 1), 1f).SetId(3);
        healthBarBoarder.transform.DOPunchScale(new Vector3(-.1f, -.02f), .5f, 4, 0f).SetId(1);
        healthHeart.transform.DOPunchScale(Vector3.one * -.2f, .5f, 4, 0f).SetId(2);
        //using portrait
        healthBarP.transform.DOScale(new Vector3(healthbarPscale.x, healthbarPscale.y * health / 100, 1), 1f).SetId(3);
        healthBarBoarderP.transform.DOPunchScale(new Vector3(-.1f, -.02f), .5f, 4, 0f).SetId(1);
        healthHeartP.transform.DOPunchScale(Vector3.one * -.2f, .5f, 4, 0f).SetId(2);
        PulseHealth();
        // dead is set once, the first time health reaches 0.
        if (health == 0 && !dead)
        {
            dead = true;
        }
    }

    /// <summary>
    /// Heals by score / 50 with the usual 0 to 100 clamp, so a 500-point jump restores 10, and
    /// grows both bars to match.
    /// </summary>
    public void AddHealth(float score)
    {
        health = Mathf.Clamp(health + score / 50f, 0f, 100);
        healthBar.transform.DOScale(new Vector3(1f, health / 100, 1), 1f);
        healthBarBoarder.transform.DOPunchScale(Vector3.one * .06f, 2f, 2, 0f);
        healthHeart.transform.DOPunchScale(Vector3.one * .2f, 2f, 2, 0f);
        healthBarP.transform.DOScale(new Vector3(healthbarPscale.x, healthbarPscale.y * health / 100, 1), 1f);
        healthBarBoarderP.transform.DOPunchScale(Vector3.one * .06f, 2f, 2, 0f);
        healthHeartP.transform.DOPunchScale(Vector3.one * .2f, 2f, 2, 0f);
    }

    /// <summary>
    /// Refills health and completes every tween before rescaling the bars to full.
    /// </summary>
    public void HundredHealth()
    {
        health = 100;
        DOTween.CompleteAll();
        healthBar.transform.DOScale(new Vector3(1f, health / 100, 1), 1f);
        healthBarP.transform.DOScale(new Vector3(healthbarPscale.x, healthbarPscale.y * health / 100, 1), 1f);
    }

    public void PulseHealth()
    {
        // Pulsing starts once when health drops below 30 and goes on through later calls below 30.
        // A call at or above 30 falls into the else branch, which stops the pulse and resets the
        // colours.
        if (health < 30 && !isHealthPulsing)
        {
            isHealthPulsing = true;
            Color red;
            ColorUtility.TryParseHtmlString("#FFA3A379", out red);
            // Each colour tween runs 20 yoyo loops of 1.5 s, about 30 s in all. Ids 11 to 13 are
            // shared by the landscape and portrait copies, so one Complete call ends both.
            healthBar.GetComponent<Image>().DOColor(red, 1.5f).SetEase(Ease.InOutCubic).SetLoops(20, LoopType.Yoyo)
                .SetId(11);
            healthHeart.GetComponent<Image>().DOColor(red, 1.5f).SetEase(Ease.InOutCubic).SetLoops(20, LoopType.Yoyo)
                .SetId(12);
            healthBarBoarder.GetComponent<Image>().DOColor(red, 1.5f).SetEase(Ease.InOutCubic)
                .SetLoops(20, LoopType.Yoyo).SetId(13);
            healthBarP.GetComponent<Image>().DOColor(red, 1.5f).SetEase(Ease.InOutCubic).SetLoops(20, LoopType.Yoyo)
                .SetId(11);
            healthHeartP.GetComponent<Image>().DOColor(red, 1.5f).SetEase(Ease.InOutCubic).SetLoops(20, LoopType.Yoyo)
                .SetId(12);
            healthBarBoarderP.GetComponent<Image>().DOColor(red, 1.5f).SetEase(Ease.InOutCubic)
                .SetLoops(20, LoopType.Yoyo).SetId(13);
        }
        else if (health >= 30)
        {
            DOTween.Complete(11);
            DOTween.Complete(12);
            DOTween.Complete(13);
            isHealthPulsing = false;
            healthBar.GetComponent<Image>().color = Color.white;
            healthHeart.GetComponent<Image>().color = Color.white;
            healthBarBoarder.GetComponent<Image>().color = Color.white;
            healthBarP.GetComponent<Image>().color = Color.white;
            healthHeartP.GetComponent<Image>().color = Color.white;
            healthBarBoarderP.GetComponent<Image>().color = Color.white;
        }
    }

    /// <summary>
    /// Shows the fade image and fades it from black to clear over the given time, then deactivates
    /// it.
    /// </summary>
    public void fadeinfromblack(float time = 1)
    {
        blackfadeimage.gameObject.SetActive(true);
        blackfadeimage.color = Color.black;
        blackfadeimage.DOColor(Color.clear, time).OnComplete(disableBlackfade);
    }

    public void fadeinfromblacknotime()
    {
        blackfadeimage.gameObject.SetActive(true);
        blackfadeimage.color = Color.black;
        blackfadeimage.DOColor(Color.clear, .25f).OnComplete(disableBlackfade);
    }

    public void disableBlackfade()
    {
        blackfadeimage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fades the image from clear to black, then fades back in over 0.25 s through
    /// fadeinfromblacknotime, so the screen never stays black on its own.
    /// </summary>
    public void fadeoutoblack(float time = 1)
    {
        blackfadeimage.gameObject.SetActive(true);
        blackfadeimage.color = Color.clear;
        blackfadeimage.DOColor(Color.black, time).OnComplete(fadeinfromblacknotime);
    }

    public void enablejumpbutton()
    {
    }

    /// <summary>
    /// The rate box appears only if the player has not already rated, the level and jump have
    /// reached the set thresholds and the ad clock is past its threshold. Otherwise the
    /// jump-complete flow starts at once.
    /// </summary>
    public void checkforratebox()
    {
        Debug.Log(PlayerPrefs.GetInt("RateClicked", 0) + " " + Level + " " + JumpNumber + " " + adclock);
        if (PlayerPrefs.GetInt("RateClicked", 0) != 1 && Level >= levelforrate && JumpNumber >= jumpforrate &&
            adclock > adclockforrate)
        {
            RateBox.SetActive(true);
        }
        else
        {
            startCompleteCoroutine();
        }
    }
}
