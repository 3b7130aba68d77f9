/*
 * Drives a looping exercise motion on a ragdoll by easing the target rotations of eight limb
 * joints back and forth between a rest pose and a bent pose. Awake finds the Jump component on the
 * same object, and Start takes its femur, calf, forearm and upperarm joints and builds start and
 * end angles from the front-limb settings. Each Update lerps every joint's targetRotation by
 * elapsed time, and Switch swaps start and end when a pass completes. OnEnable either records the
 * limbs' local rotations or restores them.
 */
using UnityEngine;
using DG.Tweening;

public class PushUp2 : MonoBehaviour
{

    public ConfigurableJoint frontFootStiff;
    public ConfigurableJoint backFootStiff;
    public ConfigurableJoint midBody;
    public ConfigurableJoint lowerBody;
    public ConfigurableJoint backFoot;
    public ConfigurableJoint frontFoot;
    public ConfigurableJoint backCalf;
    public ConfigurableJoint frontCalf;
    public ConfigurableJoint backFemur;
    public ConfigurableJoint frontFemur;
    public ConfigurableJoint backHand;
    public ConfigurableJoint frontHand;
    public ConfigurableJoint backForearm;
    public ConfigurableJoint frontForearm;
    public ConfigurableJoint backUpperarm;
    public ConfigurableJoint frontUpperarm;
    public ConfigurableJoint head;
    /// <summary>
    /// Local rotations captured by SaveInitRots on the first enable and written back by
    /// SetBackToInitRots on every later enable.
    /// </summary>
    public Quaternion backforearminitrot;
    public Quaternion frontforearminitrot;
    public Quaternion backupperinitrot;
    public Quaternion frontupperinitrot;
    public Quaternion frontfemurinitrot;
    public Quaternion backfemurinitrot;
    public Quaternion frontcalfinitrot;
    public Quaternion backcalfinitrot;
    private float rotNeck;
    private float rotMidBody;
    private float rotLowerBody;

    private float rotbackFoot;
    private float rotFrontFoot;
    private float rotbackCalf;
    private float rotFrontCalf;
    private float rotbackFemur;
    private float rotFrontFemur;

    private float rotBackHand;
    private float rotFrontHand;
    private float rotBackForearm;
    private float rotFrontForeArm;
    private float rotBackUpperArm;
    private float rotFrontUpperArm;

    private float rotHead;

    // new rotations
    public float newrotNeck;
    public float newrotMidBody;
    public float newrotLowerBody;

    /// <summary>
    /// Of these angles, Start reads only newrotFrontForeArm, newrotFrontUpperArm, newrotFrontCalf
    /// and newrotFrontFemur, as degrees about X, and the back limbs share the resulting poses.
    /// </summary>
    public float newrotbackFoot;
    public float newrotFrontFoot;
    public float newrotbackCalf;
    public float newrotFrontCalf;
    public float newrotbackFemur;
    public float newrotFrontFemur;
    public float newrotBackHand;
    public float newrotFrontHand;
    public float newrotBackForearm;
    public float newrotFrontForeArm;
    public float newrotBackUpperArm;
    public float newrotFrontUpperArm;
    public float newrotFrontUpperArm12;
    public float newrotBackUpperArm12;

    public float newrotHead;

    public Jump jumpScript;

    public float uppertimedown;
    public float forearmtimedown;
    public float uppertimeup;
    public float forearmtimeup;

    public Tween frontForeArmTween;
    public Tween backForeArmTween;

    /// <summary>
    /// Seconds since the current pass began; divided by timemulti it gives the pass progress, so
    /// timemulti is the length of one pass in seconds.
    /// </summary>
    public float timer;
    public float timemulti;

    /// <summary>
    /// Euler angles in degrees for each limb pair, with only X non-zero; Switch swaps each start
    /// with its end after every pass.
    /// </summary>
    public Vector3 startPosForeArm;
    public Vector3 endposForeArm;
    public Vector3 endposUpperArm;
    public Vector3 startPosUpperArm;
    public Vector3 startPosFemur;
    public Vector3 endPosFemur;
    public Vector3 startPosCalf;
    public Vector3 endPosCalf;
    

    

	// Use this for initialization
	void Start () {
        // Joint references come from Jump so both scripts drive the same joints, replacing
        // anything assigned here in the Inspector.
        frontFemur = jumpScript.frontFemur;
        backFemur = jumpScript.backFemur;
        frontCalf = jumpScript.frontCalf;
        backCalf = jumpScript.backCalf;
        frontForearm = jumpScript.frontForearm;
        backForearm = jumpScript.backForearm;
        frontUpperarm = jumpScript.frontUpperarm;
        backUpperarm = jumpScript.backUpperarm;

        Debug.Log("Setting Menu Workout Bros");

        uppertimedown = 3.5f;
        forearmtimedown = 2.5f;
        uppertimeup = 2.5f;
        forearmtimeup = 3.5f;
        

        // Each first pass starts at zero angles, so it bends from the joint's rest target toward
        // the Inspector angle about X.
        startPosForeArm = new Vector3(0, 0, 0);
        endposForeArm = new Vector3(newrotFrontForeArm, 0, 0);

        startPosUpperArm = new Vector3(0, 0, 0);
        endposUpperArm = new Vector3(newrotFrontUpperArm, 0, 0);

        startPosCalf = new Vector3(0, 0, 0);
        endPosCalf = new Vector3(newrotFrontCalf, 0, 0);

        startPosFemur = new Vector3(0, 0, 0);
        endPosFemur = new Vector3(newrotFrontFemur, 0, 0);

    }

    private void Awake()
    {
        // Awake runs before OnEnable, so jumpScript is already set when OnEnable reads its
        // gameScript.
        jumpScript = gameObject.GetComponent<Jump>();
    }

    private void OnEnable()
    {
        // The flag lives on the shared game script, so only the first enable records rest
        // rotations; clearing it makes every later enable restore them, undoing the pose left by
        // the previous run.
        if (jumpScript.gameScript.menuFirstTime)
        {
            SaveInitRots();
            jumpScript.gameScript.menuFirstTime = false;
        }
        else
        {
            SetBackToInitRots();
        }
        
        
    }

    void SaveInitRots()
    {
        // OnEnable runs before Start on the first activation, so the arm joints are fetched from
        // Jump here before their rotations are read.
        frontForearm = jumpScript.frontForearm;
        backForearm = jumpScript.backForearm;
        frontUpperarm = jumpScript.frontUpperarm;
        backUpperarm = jumpScript.backUpperarm;

        backforearminitrot = backForearm.gameObject.transform.localRotation;
        frontforearminitrot = frontForearm.gameObject.transform.localRotation;
        backupperinitrot = backUpperarm.gameObject.transform.localRotation;
        frontupperinitrot = frontUpperarm.gameObject.transform.localRotation;
        backfemurinitrot = backFemur.gameObject.transform.localRotation;
        backcalfinitrot = backCalf.gameObject.transform.localRotation;
        frontfemurinitrot = frontFemur.gameObject.transform.localRotation;
        frontcalfinitrot = frontCalf.gameObject.transform.localRotation;



    }

    void SetBackToInitRots()
    {
        // Sets transform rotations directly rather than joint targets, snapping the limbs back to
        // the recorded pose.
        backForearm.gameObject.transform.localRotation = backforearminitrot;
        frontForearm.gameObject.transform.localRotation = frontforearminitrot;
        backUpperarm.gameObject.transform.localRotation = backupperinitrot;
        frontUpperarm.gameObject.transform.localRotation = frontupperinitrot;
        backFemur.gameObject.transform.localRotation = backfemurinitrot;
        backCalf.gameObject.transform.localRotation = backcalfinitrot;
        frontFemur.gameObject.transform.localRotation = frontfemurinitrot;
        frontCalf.gameObject.transform.localRotation = frontcalfinitrot;
    }

    // Update is called once per frame
    void Update()
    {
        // Quaternion.Lerp clamps its fraction to 0..1; with timemulti 2, after 1 second each
        // target sits halfway between start and end. Back and front joints of a pair get identical
        // targets.
        timer += Time.deltaTime;
        backForearm.targetRotation = Quaternion.Lerp(Quaternion.Euler(startPosForeArm), Quaternion.Euler(endposForeArm), timer/timemulti);
        frontForearm.targetRotation = Quaternion.Lerp(Quaternion.Euler(startPosForeArm), Quaternion.Euler(endposForeArm), timer / timemulti);
        backUpperarm.targetRotation = Quaternion.Lerp(Quaternion.Euler(startPosUpperArm), Quaternion.Euler(endposUpperArm), timer / timemulti);
        frontUpperarm.targetRotation = Quaternion.Lerp(Quaternion.Euler(startPosUpperArm), Quaternion.Euler(endposUpperArm), timer / timemulti);
        backCalf.targetRotation = Quaternion.Lerp(Quaternion.Euler(startPosCalf), Quaternion.Euler(endPosCalf), timer / timemulti);
        frontCalf.targetRotation = Quaternion.Lerp(Quaternion.Euler(startPosCalf), Quaternion.Euler(endPosCalf), timer / timemulti);
        backFemur.targetRotation = Quaternion.Lerp(Quaternion.Euler(startPosFemur), Quaternion.Euler(endPosFemur), timer / timemulti);
        frontFemur.targetRotation = Quaternion.Lerp(Quaternion.Euler(startPosFemur), Quaternion.Euler(endPosFemur), timer / timemulti);

        // Once the pass completes, Switch swaps the ends and resets timer, so the next frame
        // starts easing back the other way.
        if(timer/timemulti >= 1)
        {
            Switch();
        }
    }

    void Switch()
    {
        // Any overshoot past timemulti is dropped, so each pass restarts exactly at its new start
        // angle.
        timer = 0;
        Vector3 temp = startPosForeArm;
        startPosForeArm = endposForeArm;
        endposForeArm = temp;

        temp = startPosUpperArm;
        startPosUpperArm = endposUpperArm;
        endposUpperArm = temp;


        temp = startPosCalf;
        startPosCalf = endPosCalf;
        endPosCalf = temp;

        temp = startPosFemur;
        startPosFemur = endPosFemur;
        endPosFemur = temp;

    }


    void Down()
    {
    }

    void Up()
    {
    }

}
