/*
 * Loops the ragdoll's arm joints between a straight pose and a bent pose to play a push-up
 * animation in the menu. It takes the arm joint references from the Jump component on the same
 * object. On the first menu enable it stores the arms' local rotations, and on later enables it
 * restores them. Each frame, Update blends the joint target rotations over a one-second timer, and
 * Switch swaps the start and end poses so the arms bend and straighten in turn.
 */
using UnityEngine;
using DG.Tweening;

public class PushUp : MonoBehaviour
{
    /// <summary>
    /// Only the four arm joints are assigned from Jump and driven by Update.
    /// </summary>
    public ConfigurableJoint frontFootStiff, backFootStiff, midBody, lowerBody, backFoot, frontFoot, backCalf, frontCalf, backFemur,
    frontFemur, backHand, frontHand, backForearm, frontForearm, backUpperarm, frontUpperarm, head;

    /// <summary>
    /// These are local rotations saved on the first menu enable and reapplied on later enables.
    /// </summary>
    public Quaternion backforearminitrot, frontforearminitrot, backupperinitrot, frontupperinitrot;

    private float rotNeck, rotMidBody, rotLowerBody, rotbackFoot, rotFrontFoot, rotbackCalf, rotFrontCalf, rotbackFemur, rotFrontFemur, rotBackHand,
        rotFrontHand, rotBackForearm, rotFrontForeArm,rotBackUpperArm, rotFrontUpperArm, rotHead;
	public float newrotNeck, newrotMidBody, newrotLowerBody, newrotbackFoot, newrotFrontFoot, newrotbackCalf, newrotFrontCalf, newrotbackFemur, newrotFrontFemur, newrotBackHand,
        newrotFrontHand, newrotBackForearm, newrotFrontForeArm,newrotBackUpperArm, newrotFrontUpperArm,newrotFrontUpperArm12, newrotBackUpperArm12, newrotHead;
    public Jump jumpScript; 

	public float uppertimedown, forearmtimedown, uppertimeup, forearmtimeup;
	
	public Tween frontForeArmTween;
    public Tween backForeArmTween;

    /// <summary>
    /// Seconds elapsed in the current half-cycle; Switch resets it to 0.
    /// </summary>
    public float timer;
    /// <summary>
    /// Euler angles in degrees for the current start and end poses; Switch swaps them each second.
    /// </summary>
    public Vector3 startPosForeArm, endposForeArm, endposUpperArm, startPosUpperArm;

    void Start()
    {
        jumpScript = this.gameObject.GetComponent<Jump>();
        jumpScript.SwitchSortingLayerBody();

		frontForearm = jumpScript.frontForearm;
        backForearm = jumpScript.backForearm;
        frontUpperarm = jumpScript.frontUpperarm;
        backUpperarm = jumpScript.backUpperarm;

		Debug.Log("Setting Menu Workout Bros");

		uppertimedown = 3.5f;
		forearmtimedown = 2.5f;
		uppertimeup = 2.5f;
		forearmtimeup = 3.5f;

        // Only the front forearm and front upper-arm values feed the poses below: -120 degrees
        // about X for the forearms and 70 for the upper arms.
        newrotBackForearm = -120;
        newrotFrontForeArm = -120;
        newrotBackUpperArm = 70;
		newrotFrontUpperArm = 70;

        // Down has an empty body, so this call changes nothing.
        Down();
        startPosForeArm = new Vector3(0f, 0f, 0f);
        endposForeArm = new Vector3(newrotFrontForeArm, 0f, 0f);

        startPosUpperArm = new Vector3(0, 0f, 0f);
        endposUpperArm = new Vector3(newrotFrontUpperArm, 0, 0);

    }

    void OnEnable()
    {
        jumpScript = this.gameObject.GetComponent<Jump>();
        // Clearing the flag makes every later enable restore the saved rotations instead of
        // overwriting them.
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

    private void SaveInitRots()
    {
        frontForearm = jumpScript.frontForearm;
        backForearm = jumpScript.backForearm;
        frontUpperarm = jumpScript.frontUpperarm;
        backUpperarm = jumpScript.backUpperarm;
        // This captures transform rotations, not joint target rotations.
        backforearminitrot = backForearm.gameObject.transform.localRotation;
        frontforearminitrot = frontForearm.gameObject.transform.localRotation;
        backupperinitrot = backUpperarm.gameObject.transform.localRotation;
        frontupperinitrot = frontUpperarm.gameObject.transform.localRotation;
    }

    private void SetBackToInitRots()
    {
        backForearm.gameObject.transform.localRotation = backforearminitrot;
        frontForearm.gameObject.transform.localRotation = frontforearminitrot;
        backUpperarm.gameObject.transform.localRotation = backupperinitrot;
        frontUpperarm.gameObject.transform.localRotation = frontupperinitrot;
    }

    void Update()
    {

        timer += Time.deltaTime;
        // timer/1 is the blend fraction for a one-second period, and Quaternion.Lerp clamps it to
        // 0..1; at timer 0.5 the forearm target is roughly -60 degrees about X.
        backForearm.targetRotation = Quaternion.Lerp(Quaternion.Euler(startPosForeArm), Quaternion.Euler(endposForeArm), timer/1);
        frontForearm.targetRotation = Quaternion.Lerp(Quaternion.Euler(startPosForeArm), Quaternion.Euler(endposForeArm), timer/1);
        backUpperarm.targetRotation = Quaternion.Lerp(Quaternion.Euler(startPosUpperArm), Quaternion.Euler(endposUpperArm), timer/1);
        frontUpperarm.targetRotation = Quaternion.Lerp(Quaternion.Euler(startPosUpperArm), Quaternion.Euler(endposUpperArm), timer/1);
        // After one second, Switch reverses direction; any time past 1 is discarded rather than
        // carried over.
        if (timer / 1f >= 1) Switch();

    }

    void Switch()
    {
        timer = 0f;
        // Swapping both pose pairs makes the next second animate back the way it came.
        Vector3 temp = startPosForeArm;
        startPosForeArm = endposForeArm;
        endposForeArm = temp;

        Vector3 temp1 = startPosUpperArm;
        startPosUpperArm = endposUpperArm;
        endposUpperArm = temp1;
    }

    void Down()
    {

    }

	void Up()
    {

    }
}
