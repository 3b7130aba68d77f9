/*
 * Turns this object about z to follow one femur of the parent Jump. backlegbool picks the back
 * leg, otherwise the front leg. The target angle is -z*amount/180; with a femur at 90 and amount
 * 30, the result is -15 degrees.
 */
using UnityEngine;

public class ButtRotate : MonoBehaviour
{
    public Jump jumpscript;
    public Transform backleg;
    public Transform frontleg;
    public float amount;
    public bool backlegbool;

    void Awake()
    {
        // Requires a Jump on a parent with both femurs assigned.
        jumpscript = gameObject.GetComponentInParent<Jump>();
        backleg = jumpscript.backFemur.gameObject.transform;
        frontleg = jumpscript.frontFemur.gameObject.transform;

    }
    


    // Update is called once per frame
    void Update()
    {
        if (!backlegbool)
        {
            // eulerAngles.z lies in 0..360, so leg angles of 180 or more leave the last rotation
            // in place.
            if (frontleg.localRotation.eulerAngles.z < 180)
            {
                transform.localRotation = Quaternion.Euler(0, 0, (-frontleg.localRotation.eulerAngles.z * amount) / (180));
            }
        }
        else
        {
            if (backleg.localRotation.eulerAngles.z < 180)
            {
                transform.localRotation = Quaternion.Euler(0, 0, (-backleg.localRotation.eulerAngles.z * amount) / (180));
            }
        }
    }
}
