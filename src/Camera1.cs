/*
 * Moves the camera each physics step toward a spot that frames the player, an optional point of
 * interest and the average x of the cones. FixedUpdate picks one of four cases from isCrashing and
 * the portrait flag copied from SwitchForAspect. Each case takes a distance back along z from
 * animation curves and a height, then eases toward that spot. The Jump script reached through
 * gamescript decides which foot object is followed while landing. conexaverage has to be called to
 * refresh coneaveragex, and cone must hold at least one object because cone[0] is read every step.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class Camera1 : MonoBehaviour {
	
	public GameObject player;
	public GameObject finish;
	public GameObject interest;
	public GameObject cone1;
	public GameObject[] cone;
	public float coneaveragex;
	public float breakAwayHeight;
	public Vector3 midpoint;
	public float camdist;
	public Transform GroundLevel;
	public GameObject manMenu;
    public Game gamescript;
    public Vector3 NewSpot;
    public bool isCrashing;
    public float timer;
    public Text xLabel;
    public Text yLabel;
    public float heightspread;
    public float widthspread;
    public bool isPortrait;
    public SwitchForAspect switchScript;
    public AnimationCurve camZadd;
    public AnimationCurve camZadd2;
    public AnimationCurve camYadd;
    public AnimationCurve camZaddP;
    public AnimationCurve camZadd2P;
    public AnimationCurve camYaddP;
    public AnimationCurve breakAwayHeightbyz;
    public float newRot;
    public float newX;
    public float newY;
    public float newZ;
    public float camHeight;
    public Camera camera;
    /// <summary>
    /// Set to 2 while landing and added to the player's y in the spread and midpoint sums, so the
    /// frame leans upward; otherwise 0.
    /// </summary>
    public float landfactor;
    public float aspecthigh;
    public float aspectlow;
    public float zaddhigh;
    public float zaddlow;
    /// <summary>
    /// Last camera aspect seen by aspectzadd, so tooadd is recomputed only when the aspect changes.
    /// </summary>
    public float aspect;
    public float tooadd;
    
    void Start () {
        switchScript = gameObject.GetComponent<SwitchForAspect>();
        camera = gameObject.GetComponent<Camera>();

        // Only a starting value: FixedUpdate overwrites isPortrait from SwitchForAspect on every
        // step.
        if (camera.aspect > 1f)
        {
            isPortrait = false;
        }
        else
        {
            isPortrait = true;
        }
        if (manMenu)
        {
            Destroy(manMenu);
        }
       
    }
    void FixedUpdate()
    {
        isPortrait = switchScript.isPortrait;
        // While landing, the camera starts following the front foot. When landing ends only
        // landfactor is cleared, and player is not set back.
        if (gamescript.JumpScript.isLanding && player != gamescript.JumpScript.frontFoot.gameObject)
        {
            player = gamescript.JumpScript.frontFoot.gameObject;
            landfactor = 2f;
            
        }
        if (!gamescript.JumpScript.isLanding)
        {
            if (landfactor != 0f)
            {
                landfactor = 0f;
            }

        }
        if (player)
        {

            if (interest)
            {
                // Example: player x 2, interest x 10 and coneaveragex 6 give widthspread 8 and
                // midpoint x 8 / 2 + 2 = 6, the centre of the three.
                widthspread = Mathf.Abs(Mathf.Max(player.transform.position.x, interest.transform.position.x, coneaveragex) - Mathf.Min(player.transform.position.x, interest.transform.position.x, coneaveragex));
                xLabel.text = widthspread.ToString();
                // Midpoint y is half the higher of the lifted player y and the first cone's y, and
                // z stays at the player's.
                midpoint = new Vector3((Mathf.Max(player.transform.position.x, interest.transform.position.x, coneaveragex) - Mathf.Min(player.transform.position.x, interest.transform.position.x, coneaveragex)) / 2 + Mathf.Min(player.transform.position.x, interest.transform.position.x, coneaveragex), Mathf.Max(player.transform.position.y + landfactor, cone[0].transform.position.y) / 2, player.transform.position.z);
            }
            else
            {
                widthspread = Mathf.Abs(Mathf.Max(player.transform.position.x, coneaveragex) - Mathf.Min(player.transform.position.x, coneaveragex));
                xLabel.text = widthspread.ToString();
                midpoint = new Vector3((Mathf.Max(player.transform.position.x, coneaveragex) - Mathf.Min(player.transform.position.x, coneaveragex)) / 2 + Mathf.Min(player.transform.position.x, coneaveragex), Mathf.Max(player.transform.position.y + landfactor, cone[0].transform.position.y) / 2, player.transform.position.z);
            }

            heightspread = Mathf.Abs(Mathf.Max(player.transform.position.y + landfactor, cone[0].transform.position.y));
            yLabel.text = heightspread.ToString();
            if (!isCrashing && !isPortrait)
            {
                // Scenes wider than they are tall use three quarters of the width. For example,
                // width 12 and height 6 evaluate camZadd at 9, and the result pushes the camera
                // back beyond the base 10 units.
                if(widthspread > heightspread)
                {
                    newZ = player.transform.position.z - 10f - camZadd.Evaluate(widthspread * 3 / 4);
                }
                else
                {
                    newZ = player.transform.position.z - 10f - camZadd.Evaluate(heightspread);
                }
                            

                breakAwayHeight = 0f;
                camHeight = 2.5f;
                // With breakAwayHeight at 0, any midpoint below y 0 holds the camera at height
                // 2.5.
                if (midpoint.y < breakAwayHeight)
                {

                    newY = camHeight;

                }
                else
                {
                    newY = midpoint.y;
                }

                newY += (camYadd.Evaluate(player.transform.position.z - newZ / 20)) * 10;

	            NewSpot = new Vector3(midpoint.x, newY, newZ);
                // Lerp fraction per step, 1.5 times the step length: the camera closes that share
                // of the remaining gap each step and slows as it nears NewSpot.
                timer = Time.deltaTime * 1.5f;
            }

            if (isCrashing && !isPortrait)
            {

                // Reads the newZ left from the previous step, before it is recomputed below from
                // the player's height.
                breakAwayHeight = breakAwayHeightbyz.Evaluate(newZ);
                camHeight = 3.5f;
                if (midpoint.y < breakAwayHeight)
                {

                    newY = camHeight;

                }
                else
                {
                    newY = midpoint.y;
                }
                newZ = player.transform.position.z - 9f - camZadd.Evaluate(Mathf.Abs(player.transform.position.y));
                newY += (camYadd.Evaluate(player.transform.position.z - newZ / 20)) * 10;
                // A crash tracks the player's own x rather than the midpoint, with a smaller
                // fraction so the camera trails further behind.
                NewSpot = new Vector3(player.transform.position.x, newY, newZ);
               
                timer = Time.deltaTime * 0.8f;
            }

            if (!isCrashing && isPortrait)
            {
                // Portrait uses the height only when it exceeds the width by more than 7, scaled
                // by 0.65; otherwise the width alone sets the distance.
                if ((widthspread + 7f) < heightspread)
                {
                    newZ = player.transform.position.z - 10f - camZaddP.Evaluate(heightspread * 0.65f);
                }
                else
                {
                    newZ = player.transform.position.z - 10f - camZaddP.Evaluate(widthspread);
                }


                breakAwayHeight =  breakAwayHeightbyz.Evaluate(Mathf.Abs(newZ)/10);
                camHeight = 2.5f;
                // In this case newY starts from midpoint.y with no floor applied.
                newY = midpoint.y;
                newY += (camYaddP.Evaluate((player.transform.position.z - newZ - 1f) / 20));

                // aspectzadd adds a z offset that depends on the screen aspect.
                NewSpot = new Vector3(midpoint.x, newY, newZ + aspectzadd());
                timer = Time.deltaTime * 1.5f;
            }

            if (isCrashing && isPortrait)
            {

                breakAwayHeight = breakAwayHeightbyz.Evaluate(newZ);
                camHeight = 3.5f;
                if (midpoint.y < breakAwayHeight)
                {

                    newY = camHeight;

                }
                else
                {
                    newY = midpoint.y;
                }
                newZ = player.transform.position.z - 9f - camZaddP.Evaluate(Mathf.Abs(player.transform.position.y));
                newY += (camYaddP.Evaluate((player.transform.position.z - newZ) / 20));
                NewSpot = new Vector3(player.transform.position.x, newY, newZ);
               
                // Portrait crashes ease at 0.4 times the step length, the slowest of the four
                // cases.
                timer = Time.deltaTime * 0.4f;
            }
            // The four blocks cover every combination of the two flags, so exactly one of them has
            // just set NewSpot and timer.
            transform.position = Vector3.Lerp(transform.position, NewSpot, timer);
        }
        
	}
    public void conexaverage()
    {
        // Sums the cone x positions and divides by their count; for example, cones at 4, 6 and 11
        // give 7.
        float x = 0;
        foreach(GameObject Cone in cone)
        {
            x = x+Cone.transform.position.x;
        }
        coneaveragex = x / cone.Length;
    }
    public float aspectzadd()
    {
        if (aspect != camera.aspect)
        {
            aspect = camera.aspect;
            // Maps aspect linearly from aspectlow..aspecthigh onto zaddlow..zaddhigh with no
            // clamping. With low 0.5, high 0.75, zaddlow 0 and zaddhigh -4, an aspect of 0.625
            // gives 0.5 * -4 = -2, and aspects outside the range extrapolate.
            tooadd = ((aspect - aspectlow) / (aspecthigh - aspectlow)) * (zaddhigh - zaddlow) + zaddlow;
        }
        return tooadd;
    }
    
}
