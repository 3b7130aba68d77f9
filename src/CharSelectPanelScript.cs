/*
 * Runs a character picker. On enable it slides the tagged UI panels away, drops its own content
 * in, spawns every character prefab at its spot and highlights the one stored in the Game
 * component. The left and right buttons move the shared index onNum: they dim and offset the old
 * character, bring the new one forward, retarget the camera and update the name and lock state.
 * Update eases the chosen camera toward the current spot each frame. The done button saves the
 * index, reverses the intro tweens and deactivates the object, and its OnDisable destroys the
 * spawned characters.
 */
using DG.Tweening;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CharSelectPanelScript : MonoBehaviour
{
    public Transform cameratrans;
    public Camera camer1;
    public Camera camer2;
    public bool isPortrait;

    public GameObject[] panels;
    public Vector3[] paneltrans;

    public GameObject[] playersprefabs;
    public GameObject[] players;

    public Transform[] camspots;
    public Transform[] playerspots;
    public Vector3 currentcamspot;

    public string[] names;

    public int onNum;

    public Game gamescript;

    public float smoothtime;
    public float smoothtime2;

    public TextMeshProUGUI text1;

    public Vector3 velref;
    public Vector3 offset;
    public Color colordark;

    public Image lock1;
    public TextMeshProUGUI locktext;
    public Button donebutton1;
    public GameObject everything;

    public Vector3 aspectoffsetadjust;

    public Unlock unlockscript;

    public float fadeto;
    public float fadespeed;
    public float dropspeed;
    public void lockplayer()
    {
        lock1.DOFade(.8f, .5f);
        locktext.DOFade(.8f, .5f);
        locktext.text = unlockscript.UnlockEvents + "/20 jumps completed";
        donebutton1.interactable = false;
    }
    public void unlockplayer()
    {
        lock1.DOFade(0f, .5f);
        locktext.DOFade(0f, .5f);
        donebutton1.interactable = true;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Only screens wider than 3:2 get a depth adjustment. At exactly 1.5 the formula gives
        // 6.12*1.5 - 9.18 = 0, so the two branches meet without a jump.
        if(Camera.main.aspect > 1.5f)
        {
            // Example: aspect 2.0 gives 12.24 - 9.18 = 3.06, and because Update subtracts this
            // from the spot, the camera target's z drops by 3.06.
            var adjust = (6.12f * Camera.main.aspect) - 9.18f;

           aspectoffsetadjust = new Vector3(0, 0, adjust);

        }else
        {
            aspectoffsetadjust = Vector3.zero;
        }

        if (cameratrans.position != currentcamspot)
        {
             // velref carries SmoothDamp's velocity from frame to frame, so it has to live in a
             // field rather than a local.
             cameratrans.position = Vector3.SmoothDamp(cameratrans.position, currentcamspot - aspectoffsetadjust, ref velref, smoothtime);
        }

        

    }

    private void OnEnable()
    {
        // Records each tagged panel's position in paneltrans before sliding it up to world Y 1600.
        panels = GameObject.FindGameObjectsWithTag("UIPanel");
        paneltrans = new Vector3[panels.Length];
        if(panels.Length > 0)
        {
            for (int i = 0; i < panels.Length; i++)
            {
                paneltrans[i] = panels[i].transform.position;
                panels[i].transform.DOMoveY(1600, dropspeed);
            }
        }     

       // The background alpha is forced to 0 first, so the fade always runs from fully transparent
       // up to fadeto.
       var loadcolor = GetComponent<Image>().color;
       loadcolor.a = 0;
        GetComponent<Image>().color = loadcolor;
        GetComponent<Image>().DOFade(fadeto, fadespeed);
        everything.transform.localPosition = Vector3.zero;
        // From() makes the content start 1600 units below and tween up to the zero position set
        // just above.
        everything.transform.DOLocalMoveY(-1600, dropspeed).From(); 
        unlockplayer();

        

        // These two checks choose which camera the damping in Update moves; nothing in this class
        // changes isPortrait.
        if (isPortrait)
        {
            cameratrans = camer2.transform;
        }
        if(!isPortrait)
        {
            cameratrans = camer1.transform;
        }
        
        // onNum indexes camspots, names, players and playerspots together, so these arrays must
        // line up with each other.
        onNum = gamescript.playerchar;


        currentcamspot = camspots[onNum].position;
        text1.text = names[onNum];

        // players must already hold at least playersprefabs.Length slots. Kinematic bodies keep
        // physics from moving the display characters.
        for (int i = 0; i < playersprefabs.Length; i++)
        {
            players[i] = Instantiate(playersprefabs[i], playerspots[i].position, playerspots[i].rotation);

            players[i].GetComponentInChildren<Rigidbody>().isKinematic = true;

            if (onNum == i)
            {
                alphachange(players[i], 1, Color.white);

                players[i].transform.DOMove(playerspots[i].position, smoothtime);
            }
            else
            {
                // Unselected characters are dimmed to half alpha and colordark and pushed out by
                // offset, the same state the arrow buttons give a deselected one.
                alphachange(players[i], .5f, colordark);

                players[i].transform.position = (playerspots[i].position + offset);
            }
        }
    }
    
    

    public void RightButton()
    {
        alphachange(players[onNum], .5f, colordark);
        players[onNum].transform.DOMove(playerspots[onNum].position + offset, smoothtime);
        // Wraps around: with 4 camera spots, index 3 steps to 0.
        if (onNum == camspots.Length-1)
        {
            onNum = 0;
        }
        else
        {
            onNum++;
        }

        players[onNum].transform.DOMove(playerspots[onNum].position, smoothtime);
        alphachange(players[onNum], 1, Color.white);

        currentcamspot = camspots[onNum].position;

        text1.text = names[onNum];

        CheckIfLocked();
    }

    public void CheckIfLocked()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a character without a saved P<index>
        // flag of 1 is locked, except index 0, which is always selectable.
        if (PlayerPrefs.GetInt("P" + onNum) == 1 || onNum == 0)
        {
            unlockplayer();
        } else {
            lockplayer();
        }
    }
    public void LeftButton()
    {
        alphachange(players[onNum], 0.5f, colordark);
        players[onNum].transform.DOMove(playerspots[onNum].position + offset, smoothtime);

        if (onNum == 0)
        {
            // Wraps backwards from 0 to the last camera spot, for example 3 when there are 4.
            onNum = camspots.Length-1;
        }
        else
        {
            onNum--;
        }

        players[onNum].transform.DOMove(playerspots[onNum].position, smoothtime);

        currentcamspot = camspots[onNum].position;

        text1.text = names[onNum];

        alphachange(players[onNum], 1, Color.white);

        CheckIfLocked();
    }

    public void alphachange(GameObject go, float to, Color color1)
    {
        SpriteRenderer[] renderers = go.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer r in renderers)
        {
            // Both tweens use smoothtime, the same duration as the movement tweens, so the fade,
            // tint and slide finish together.
            r.DOFade(to, smoothtime);
            r.DOColor(color1, smoothtime);
        }
    }

    public void donebutton()
    {
        // The choice is written to PlayerPrefs and to the live Game component.
        PlayerPrefs.SetInt("playerchar", onNum);
        gamescript.playerchar = onNum;

        GetComponent<Image>().DOFade(0, dropspeed);
        if (panels.Length > 0)
        {
            for (int i = 0; i < panels.Length; i++)
            {
                panels[i].transform.DOLocalMoveY(0, dropspeed);
            }
        }

        // disable runs only after the content has finished dropping. Deactivating then triggers
        // OnDisable, which destroys the spawned characters.
        everything.transform.DOLocalMoveY(-1600, dropspeed).OnComplete(disable);
    }

    void disable()
    {
        this.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        for (int i = 0; i < players.Length; i++)
        {
            Destroy(players[i]);
        }
    }
}
