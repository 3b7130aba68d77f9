/*
 * Drives the main menu's title screen and its classic and arcade level-select carousels, each with
 * a landscape and a portrait parent. The entry methods slide the title away with DOTween, activate
 * the parent that matches isPortrait, rebuild levelPanels from that parent's panel components and
 * show the remembered panel. NextLevelPanel and BackLevelPanel then cycle through eight panels
 * with wraparound. Each step slides one panel in and one out, and deactivates the outgoing panel
 * when its tween completes, using onlevelTemp. The current position is saved per mode, so each
 * mode reopens on its last panel, and PanelToMain slides every parent out and brings the title
 * back.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class MenuButtons : MonoBehaviour
{
    public GameObject titlepanel;
    public GameObject levelpanelparent;
    public GameObject arcadeLevelPanelParent;
    public GameObject darkpanel;

    public GameObject levelpanelparentP;
    public GameObject arcadeLevelPanelParentP;



    /// <summary>
    /// Holds the panels of whichever carousel was set up last, in the order GetComponentsInChildren
    /// returns them. The Start and SetUp methods replace the whole array.
    /// </summary>
    public GameObject[] levelPanels;


    /// <summary>
    /// Start and every SetUp method reset this to 8, so a value set in the Inspector does not last.
    /// </summary>
    public int NumberOfLevels=8;
    /// <summary>
    /// One-based position of the panel on screen, so the visible panel is levelPanels[onLevelPanel
    /// - 1].
    /// </summary>
    public int onLevelPanel = 1;
    /// <summary>
    /// The arcade and classic positions are kept apart so that each mode reopens on its own last
    /// panel.
    /// </summary>
    public int onLevelArcade = 1;
    public int onLevelClassic = 1;
    public MenuCamera cameraScript1;
    public Camera1 cameraScript2;

    public Game gamescript;
    public AudioSource musicsource;
    public AudioClip sound;

    /// <summary>
    /// Zero-based index of the panel being slid out. disableLevelPanel reads it because a tween
    /// OnComplete callback takes no argument.
    /// </summary>
    public int onlevelTemp;

    /// <summary>
    /// Chooses between the landscape and portrait parents in MaintoLevel and MaintoArcadeLevel.
    /// </summary>
    public bool isPortrait;
    public GameObject[] panell;
    public GameObject panelPrefab;
    /// <summary>
    /// World anchor where the visible panel sits. Panels enter and leave 2000 units to either side
    /// of it.
    /// </summary>
    public GameObject inPoint;
    // Use this for initialization
    void Start()
    {

        NumberOfLevels = 8;
        levelPanels = new GameObject[NumberOfLevels];

        panell = new GameObject[NumberOfLevels];

        // The true argument includes inactive children. The loop then reads the first eight
        // results, so the parent needs at least eight such components.
        MenuLevelPanelP[] levelIcons = levelpanelparent.GetComponentsInChildren<MenuLevelPanelP>(true);

        for (int i = 0; i <= NumberOfLevels - 1; i++)
        {
            levelPanels[i] = levelIcons[i].gameObject;
        }

    }

    void OnEnable()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetUpForArcadeLevelSelect()
    {
        NumberOfLevels = 8;
        levelPanels = new GameObject[NumberOfLevels];

        ArcadeMenuLevelPanel[] levelIcons = arcadeLevelPanelParent.GetComponentsInChildren<ArcadeMenuLevelPanel>(true);

        for (int i = 0; i <= NumberOfLevels - 1; i++)
        {
            levelPanels[i] = levelIcons[i].gameObject;
            // Each panel is deactivated here, and the entry method then activates only the current
            // one.
            levelPanels[i].SetActive(false);
        }
    }

    public void SetUpForLevelSelect()
    {
        NumberOfLevels = 8;

        levelPanels = new GameObject[NumberOfLevels];

        MenuLevelPanelP[] levelIcons = levelpanelparent.GetComponentsInChildren<MenuLevelPanelP>(true);

        for (int i = 0; i <= NumberOfLevels - 1; i++)
        {
            levelPanels[i] = levelIcons[i].gameObject;
            levelPanels[i].SetActive(false);
        }
    }

    public void SetUpForArcadeLevelSelectP()
    {
        NumberOfLevels = 8;
        levelPanels = new GameObject[NumberOfLevels];

        ArcadeMenuLevelPanel[] levelIcons = arcadeLevelPanelParentP.GetComponentsInChildren<ArcadeMenuLevelPanel>(true);

        for (int i = 0; i <= NumberOfLevels - 1; i++)
        {
            levelPanels[i] = levelIcons[i].gameObject;
            levelPanels[i].SetActive(false);
        }
    }

    public void SetUpForLevelSelectP()
    {
        NumberOfLevels = 8;

        levelPanels = new GameObject[NumberOfLevels];

        MenuLevelPanelP[] levelIcons = levelpanelparentP.GetComponentsInChildren<MenuLevelPanelP>(true);

        for (int i = 0; i <= NumberOfLevels - 1; i++)
        {
            levelPanels[i] = levelIcons[i].gameObject;
            levelPanels[i].SetActive(false);
        }
    }



    /// <summary>
    /// The mode is taken from whether either arcade parent, landscape or portrait, is active.
    /// </summary>
    public void setOnLevelForModes()
    {
        // Checking both arcade parents covers both orientations. If neither is active, the
        // position is saved as classic.
        if(arcadeLevelPanelParent.activeSelf || arcadeLevelPanelParentP.activeSelf)
        {
            onLevelArcade = onLevelPanel;
        }
        else
        {
            onLevelClassic = onLevelPanel;
        }
    }

    public void NextLevelPanel()
    {
        // When onLevelPanel is 3, levelPanels[3] (the fourth panel) slides in from the right,
        // levelPanels[2] slides out to the left, and onLevelPanel becomes 4.
        if (onLevelPanel < NumberOfLevels)
        {
            levelPanels[onLevelPanel].SetActive(true);
            levelPanels[onLevelPanel].transform.position = inPoint.transform.position + Vector3.right * 2000;
            onlevelTemp = onLevelPanel - 1;
            levelPanels[onLevelPanel].transform.DOMove(inPoint.transform.position, .25f).SetEase(Ease.OutCubic);
            // The outgoing panel is deactivated only once its tween completes, so it stays visible
            // while it moves.
            levelPanels[(onLevelPanel-1)].transform.DOMove(inPoint.transform.position + Vector3.left * 2000, .25f).OnComplete(disableLevelPanel);
           
            onLevelPanel++;
            Debug.Log(onLevelPanel);

        }
        else
        {

            // At the last panel (onLevelPanel 8), the carousel wraps: levelPanels[0] slides in,
            // levelPanels[7] slides out, and the position resets to 1.
            levelPanels[0].SetActive(true);
            levelPanels[0].transform.position = inPoint.transform.position + Vector3.right * 2000;
            onlevelTemp = onLevelPanel - 1;
            levelPanels[0].transform.DOMove(inPoint.transform.position, .25f).SetEase(Ease.OutCubic);
            levelPanels[(onLevelPanel - 1)].transform.DOMove(inPoint.transform.position + Vector3.left * 2000, .25f).OnComplete(disableLevelPanel);
            onLevelPanel = 1;
            Debug.Log(onLevelPanel);



        }

        // Keeps the mode's remembered position in step after every move.
        setOnLevelForModes();

    }
    public void BackLevelPanel()
    {
        // When onLevelPanel is 3, levelPanels[1] slides in from the left, levelPanels[2] slides
        // out to the right, and onLevelPanel becomes 2.
        if (onLevelPanel > 1)
        {
            levelPanels[(onLevelPanel - 2)].SetActive(true);
            levelPanels[(onLevelPanel - 2)].transform.position = inPoint.transform.position + Vector3.left * 2000;
            onlevelTemp = onLevelPanel - 1;
            levelPanels[(onLevelPanel - 2)].transform.DOMove(inPoint.transform.position, .25f).SetEase(Ease.OutCubic);
            levelPanels[(onLevelPanel - 1)].transform.DOMove(inPoint.transform.position + Vector3.right * 2000, .25f).OnComplete(disableLevelPanel);

            onLevelPanel--;
            Debug.Log(onLevelPanel);

        }
        else
        {
            // At the first panel, the carousel wraps to the last: levelPanels[7] enters from the
            // left and the position becomes NumberOfLevels.
            levelPanels[NumberOfLevels - 1].SetActive(true);
            levelPanels[NumberOfLevels - 1].transform.position = inPoint.transform.position + Vector3.left * 2000;
            onlevelTemp = onLevelPanel - 1;
            levelPanels[NumberOfLevels - 1].transform.DOMove(inPoint.transform.position, .25f).SetEase(Ease.OutCubic);
            levelPanels[(onLevelPanel - 1)].transform.DOMove(inPoint.transform.position + Vector3.right * 2000, .25f).OnComplete(disableLevelPanel);

            onLevelPanel = NumberOfLevels;
            Debug.Log(onLevelPanel);



        }



        setOnLevelForModes();
    }

    public void disableLevelPanel()
    {
        levelPanels[onlevelTemp].SetActive(false);
    }

    public void Maintotutorial()
    {
        // Completes every running tween first, so that pending OnComplete callbacks run before the
        // menu and game state change.
        DOTween.CompleteAll();


        gamescript.DisableMenuPlayers();
        // The title is deactivated by TitleGone once it has slid 900 local units to the left.
        titlepanel.transform.DOLocalMove(Vector3.left * 900, .25f).OnComplete(TitleGone);
        gamescript.gameMode = 0;
        gamescript.HealthGroup.SetActive(false);
        gamescript.HealthGroupP.SetActive(false);

        gamescript.classicmodeuibuttons.SetActive(true);
        gamescript.HealthGroupP.SetActive(false);
        gamescript.classicmodeuibuttonsP.SetActive(true);

        gamescript.inGamePanelCG.interactable = true;
        gamescript.inGamePanelCGP.interactable = true;

        gamescript.resetmultiplier();
        // Starts the classic game at level 1. The reset, setup and first jump run in this order on
        // the game script.
        gamescript.Level = 1;
        gamescript.SetUpGame(1);
        gamescript.NextJump(1);

        gamescript.SwitchCameras();
        musicsource.Stop();
        gamescript.inGamePanel.SetActive(true);
    }
    public void MaintoLevel()
    {

        // GetInt returns the default -5 when the key has no stored value, so a player without that
        // record is sent to the tutorial instead of level select.
        if (PlayerPrefs.GetInt("L1J1", -5) == -5)
        {
            Maintotutorial();
        }
        else
        {
            gamescript.gameMode = 0;
            titlepanel.transform.DOLocalMove(Vector3.left * 2000, .25f).OnComplete(TitleGone);     

            if (!isPortrait)
            {
                levelpanelparent.SetActive(true);
                levelpanelparentP.SetActive(false);
                SetUpForLevelSelect();
            }
            else
            {
                levelpanelparentP.SetActive(true);
                levelpanelparent.SetActive(false);
                SetUpForLevelSelectP();
            }
            // This must run after SetUpForLevelSelect has rebuilt levelPanels, because the index
            // below reads it.
            onLevelPanel = onLevelClassic;

            // Restores full opacity if something earlier faded the group to 0 or below.
            if (levelpanelparent.GetComponent<CanvasGroup>().alpha <= 0)
            {
                levelpanelparent.GetComponent<CanvasGroup>().alpha = 1;
            }

            if (levelpanelparentP.GetComponent<CanvasGroup>().alpha <= 0)
            {
                levelpanelparentP.GetComponent<CanvasGroup>().alpha = 1;
            }
            levelpanelparent.transform.position = inPoint.transform.position; 
            // From() makes the tween start at the offset and end at the position set just above,
            // so the parent slides in from the right: 1200 units in landscape, 600 in portrait.
            levelpanelparent.transform.DOMove(inPoint.transform.position + Vector3.right * 1200, .5f).From();

            levelpanelparentP.transform.position = inPoint.transform.position;
            levelpanelparentP.transform.DOMove(inPoint.transform.position + Vector3.right * 600, .5f).From();
            // With the default onLevelClassic of 1, this shows levelPanels[0].
            levelPanels[onLevelPanel-1].SetActive(true);
            if (levelpanelparent.activeSelf)
            {
                // Aligns the panel's x with the active parent's x and keeps its y. This undoes any
                // sideways offset left by earlier carousel moves.
                levelPanels[onLevelPanel - 1].transform.position = new Vector2(levelpanelparent.transform.position.x, levelPanels[onLevelPanel - 1].transform.position.y);
            }
            else
            {
                levelPanels[onLevelPanel - 1].transform.position = new Vector2(levelpanelparentP.transform.position.x, levelPanels[onLevelPanel - 1].transform.position.y);
            }

        }
    }

    public void PanelToMain()
    {
        DOTween.CompleteAll();
        // The title may have been deactivated by TitleGone, so it is reactivated before it is
        // snapped back to inPoint.
        if (!titlepanel.activeSelf)
        {
            titlepanel.SetActive(true);
        }

        titlepanel.transform.position = inPoint.transform.position;
        // All four parents slide out whichever one is showing. Landscape parents move 2000 local
        // units and portrait parents move 1000, and each pair is deactivated on completion.
        arcadeLevelPanelParent.transform.DOLocalMove(Vector3.right * 2000, .25f).OnComplete(ArcadeGone);
        levelpanelparent.transform.DOLocalMove(Vector3.right * 2000, .25f).OnComplete(LevelGone);
        arcadeLevelPanelParentP.transform.DOLocalMove(Vector3.right * 1000, .25f).OnComplete(ArcadeGone);
        levelpanelparentP.transform.DOLocalMove(Vector3.right * 1000, .25f).OnComplete(LevelGone);
    }
    public void MaintoArcadeLevel()
    {

        // Sets arcade mode. The rest mirrors MaintoLevel, except that both orientations slide in
        // from a 300-unit offset.
        gamescript.gameMode = 1;

        titlepanel.transform.DOLocalMove(Vector3.left * 2000, .25f).OnComplete(TitleGone);
        if (!isPortrait)
        {
            arcadeLevelPanelParent.SetActive(true);
            arcadeLevelPanelParentP.SetActive(false);
            SetUpForArcadeLevelSelect();
                }
        else
        {
            arcadeLevelPanelParentP.SetActive(true);
            arcadeLevelPanelParent.SetActive(false);
            SetUpForArcadeLevelSelectP();
        }


        // This is read after the SetUp call, so it indexes the freshly built arcade levelPanels.
        onLevelPanel = onLevelArcade;

        if (arcadeLevelPanelParent.GetComponent<CanvasGroup>().alpha <= 0)
        {
            arcadeLevelPanelParent.GetComponent<CanvasGroup>().alpha = 1;
        }
        arcadeLevelPanelParent.transform.position = inPoint.transform.position;
        arcadeLevelPanelParent.transform.DOMove(inPoint.transform.position + Vector3.right * 300, .5f).From();


        if (arcadeLevelPanelParentP.GetComponent<CanvasGroup>().alpha <= 0)
        {
            arcadeLevelPanelParentP.GetComponent<CanvasGroup>().alpha = 1;
        }
        arcadeLevelPanelParentP.transform.position = inPoint.transform.position;
        arcadeLevelPanelParentP.transform.DOMove(inPoint.transform.position + Vector3.right * 300, .5f).From();
        levelPanels[onLevelPanel-1].SetActive(true);
        // The x is taken from whichever arcade parent the orientation branch above left active.
        if (arcadeLevelPanelParent.activeSelf)
        {
            levelPanels[onLevelPanel - 1].transform.position = new Vector2(arcadeLevelPanelParent.transform.position.x, levelPanels[onLevelPanel - 1].transform.position.y);
        }
        else
        {
            levelPanels[onLevelPanel - 1].transform.position = new Vector2(arcadeLevelPanelParentP.transform.position.x, levelPanels[onLevelPanel - 1].transform.position.y);
        }






    }

    public void TitleGone()
    {
        // Called when the title's slide-out tween completes.
        titlepanel.SetActive(false);
    }

    public void ArcadeGone()
    {
        arcadeLevelPanelParent.SetActive(false);


        // Both orientations are turned off, so whichever was showing disappears.
        arcadeLevelPanelParentP.SetActive(false);
    }


    public void LevelGone()
    {
        levelpanelparent.SetActive(false);

        // Both orientations are deactivated together, as in ArcadeGone.
        levelpanelparentP.SetActive(false);
    }
}
