/*
 * Drives one arcade level tile on the level-select screen and starts that level. When the tile is
 * enabled, it reads the level's progress from PlayerPrefs and locks or unlocks the start button.
 * It also lights stars and fills the labels from the saved score and completion count, comparing
 * them with the thresholds held by Game. StartLevelAtJump puts Game into arcade mode at the chosen
 * Level and jumpNumber and switches cameras. It then uses iTween to cross-fade from the
 * level-select panel to the in-game panel, deactivating the level-select panel once its fade ends.
 * Both gamescript and gameScript are used, so both must be assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class ArcadeMenuLevelPanel : MonoBehaviour
{
    public int LevelNum;
    public GameObject prefab;
    public GameObject spawnPoint;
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
    public GameObject completedlabel;
    public GameObject videoOne;
    public GameObject videoTwo;
    public GameObject unlockTimerTMPro;
    public Vector2 spot;
    public GameObject[] boxes;
    public string levelKey;
    public bool isShowingTimer;
    public bool isTimerDone;
    public int oldhowManyUnlocks;
    public float spreadWidth = 50.0f;
    public float spreadHeight = 120.0f;
    public Button arcadestartbutton;
    public GameObject fadegroup;

    public int Level;
    public int jumpNumber;
    public Game gameScript;

    public GameObject camera3;
    public Camera1 camera1script;
    public MenuCamera menuCamScript;
    public AudioClip sound;
    public AudioSource musicsource;
    public GameObject darkPanel;

    public GameObject levelPanel;
    public GameObject inGamePanel;
    public GameObject[] menuplayers;
    public int menuplayerscount;



    // Use this for initialization
    void Start()
    {
        // Snapshot of the saved unlock count, 0 when the key is absent.
        oldhowManyUnlocks = PlayerPrefs.GetInt("howManyUnlocks", 0);
        darkPanel = GameObject.Find("Dark");

        // GameObject.Find only finds active objects, so this is null if the matching panel is
        // inactive.
        if (gameScript.aspectScript.isPortrait)
        {
            levelPanel = GameObject.Find("ArcadeLevelSelectP");
        }
        else
        {
            levelPanel = GameObject.Find("ArcadeLevelSelect");
        }
        inGamePanel = gameScript.inGamePanel;
    }



    private void OnEnable()
    {
        string Key = "L" + LevelNum.ToString() + "J1";
        Debug.Log(Key + PlayerPrefs.GetInt(Key));
        // Unity calls OnEnable before Start on the first activation, so levelPanel has to be
        // resolved here as well as in Start.
        if (gameScript.aspectScript.isPortrait)
        {
            levelPanel = GameObject.Find("ArcadeLevelSelectP");
        }
        else
        {
            levelPanel = GameObject.Find("ArcadeLevelSelect");
        }
        // PlayerPrefs.GetInt returns 0 for a missing key, so unplayed levels stay locked; a saved
        // 51 unlocks, while 50 does not.
        if (PlayerPrefs.GetInt(Key) > 50)
        {
            showBoxInfo();
            arcadestartbutton.interactable = true;
            lockpic.SetActive(false);
        }
        else
        {
            arcadestartbutton.interactable = false;
            lockpic.SetActive(true);
            fadedbox.GetComponent<CanvasGroup>().alpha = 0.33f;
        }
        // Runs for locked tiles too, so their stars and labels still show saved progress.
        showBoxInfo();
    }

    void LateUpdate()
    {
    }
    public void displayJumpPanels()
    {
    }

    public void showBoxInfo()
    {
        // LevelNum is 1-based and selects row LevelNum-1, whose three columns are the star
        // thresholds. With thresholds 100/200/300 and a score of 250, only stars 1 and 2 turn big;
        // no branch here switches a star back off.
        int showscore = PlayerPrefs.GetInt("ALS" + LevelNum, 0);
        int star1 = gamescript.ArcadeLevelStarScores[LevelNum - 1, 0];
        int star2 = gamescript.ArcadeLevelStarScores[LevelNum - 1, 1];
        int star3 = gamescript.ArcadeLevelStarScores[LevelNum - 1, 2];
        if (showscore >= star1)
        {
            bigstar1.SetActive(true);
            smallstar1.SetActive(false);
        }
        if (showscore >= star2)
        {
            bigstar2.SetActive(true);
            smallstar2.SetActive(false);
        }
        if (showscore >= star3)
        {
            bigstar3.SetActive(true);
            smallstar3.SetActive(false);
        }
        // A missing key or 0 shows "New Level", -1 shows "UNLOCKED", and any other value shows the
        // score with " pts".
        if (!PlayerPrefs.HasKey("ALS" + LevelNum) || PlayerPrefs.GetInt("ALS" + LevelNum) == 0)
        {
            scorelabel.GetComponent<Text>().text = "New Level";
        }
        else if (PlayerPrefs.GetInt("ALS" + LevelNum) == -1)
        {
            scorelabel.GetComponent<Text>().text = "UNLOCKED";
        }
        else
        {
            scorelabel.GetComponent<Text>().text = showscore + " pts";
        }

        // A saved count of 3 displays "Completed: 3/10"; a missing key or 0 clears the label.
        if (!PlayerPrefs.HasKey("ALC" + LevelNum) || PlayerPrefs.GetInt("ALC" + LevelNum) == 0)
        {
            completedlabel.GetComponent<Text>().text = string.Empty;
        }
        else
        {
            completedlabel.GetComponent<Text>().text = "Completed: " + PlayerPrefs.GetInt("ALC" + LevelNum) + "/10";
        }

    }

    public void OnDisable()
    {

    }

    public void DestroyBoxes()
    {
        // Destroys boxes[1] through boxes[10], so the array needs at least 11 entries; boxes[0] is
        // left alone.
        for (int i = 1; i <= 10; i++)
        {
            Object.Destroy(boxes[i]);
        }
    }


    public void StartLevelAtJump()
    {
        // Finishes every running DOTween tween without firing its completion callbacks, so menu
        // animations do not carry into the game.
        DOTween.CompleteAll(false);
        gamescript.DisableMenuPlayers();//get rid of menu toy before starting a game
        gameScript.inGamePanelCG.interactable = true;
        gameScript.inGamePanelCGP.interactable = true;

        // Arcade mode is 1: health UI is shown and classic buttons are hidden in both the
        // landscape set and the P (portrait) set.
        gamescript.gameMode = 1;
        gameScript.HealthGroup.SetActive(true);
        gameScript.classicmodeuibuttons.SetActive(false);

        gameScript.HealthGroupP.SetActive(true);
        gameScript.classicmodeuibuttonsP.SetActive(false);

        // Score and multiplier are reset before the level and jump are set up, so the run starts
        // from zero.
        gameScript.levelArcadeScore = 0;
        gameScript.resetmultiplier();
        gameScript.Level = Level;
        gameScript.SetUpGame(Level);
        gameScript.NextJump(jumpNumber);
        gameScript.HundredHealth();
        gameScript.SwitchCameras();
        musicsource.Stop();
        gameScript.source.PlayOneShot(sound);
        // Both fades start in the same frame and run together for 0.5 s.
        FadeOut();
        FadeIn();
        inGamePanel.SetActive(true);
    }


    void FadeOut()
    {
        // iTween calls methods by name via messages on this GameObject, so renaming SetValue or
        // SetPanelTodisabled would silently stop the fade or the disable.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 1f,
            "to", 0f,
            "onupdate", "SetValue",
            "time", 0.5f,
            "oncomplete", "SetPanelTodisabled"
            ));
    }
    void SetValue(float alpha)
    {
        levelPanel.GetComponent<CanvasGroup>().alpha = alpha;
    }
    void FadeIn()
    {
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0f,
            "to", 1f,
            "onupdate", "SetValue2",
            "time", 0.5f
            ));
        // Forces full opacity one second in, after the 0.5 s tween has had time to finish.
        Invoke("setPanelAlpha", 1f);
    }
    void setPanelAlpha()
    {
        inGamePanel.GetComponent<CanvasGroup>().alpha = 1f;
    }
    void SetValue2(float alpha)
    {
        inGamePanel.GetComponent<CanvasGroup>().alpha = alpha;
    }

    void SetPanelTodisabled()
    {
        // Deactivated only when the fade-out completes, so the panel does not vanish abruptly.
        levelPanel.SetActive(false);
    }
}
