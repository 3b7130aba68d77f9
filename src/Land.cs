/*
 * Decides from a collision whether the player counts as landed on this object. checkForLanding
 * takes the vector from the first contact point to the player's chest, shifts it by the chest's
 * velocity, and measures its angle from world up. It calls Jump.Land only when that angle is
 * inside ±50° and this object's own rotation is upright. checkForLoseLanding applies the same
 * angle test in reverse to cancel a landing. The Jump and Sounds components are found by the tags
 * "Player" and "Audio1" and cached.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using TMPro;
using DG.Tweening;

public class Land : MonoBehaviour
{

    public Jump jumpScript;
    public Sounds soundScript;

    public Text landangle;
    public Text landVelocities;
    public Text landanglevectext;
    public Text landadjustedsumvectext;
    public Text landadjustedsumangletext;

    public float landanglefloat;
    public Vector3 landanglevec;
    public Vector3 landVector;
    public Vector3 landadjustedsumvec;
    public float landadjustedsumangle;
    public GameObject landprefab1;

    public Rigidbody bodyRB;


    // Use this for initialization
    void Start()
    {
        if (GameObject.FindGameObjectWithTag("Player"))
        {
            jumpScript = GameObject.FindGameObjectWithTag("Player").GetComponent<Jump>();
            soundScript = GameObject.FindGameObjectWithTag("Audio1").GetComponent<Sounds>();
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void OnCollisionEnter(Collision col)
    {
        // When the cached Jump is missing, this collision only triggers the lookup; landing is
        // checked from the next collision on.
        if (jumpScript == null)
        {
            if (GameObject.FindGameObjectWithTag("Player"))
            {
                jumpScript = GameObject.FindGameObjectWithTag("Player").GetComponent<Jump>();
            }
        }
        else if (!jumpScript.isLanding)
        {
            checkForLanding(col);
        }
    }

    public void onCollisionStay(Collision col)
    {
        if (jumpScript == null)
        {
            if (GameObject.FindGameObjectWithTag("Player"))
            {
                jumpScript = GameObject.FindGameObjectWithTag("Player").GetComponent<Jump>();
            }
        }
        else if (!jumpScript.isLanding)
        {
            checkForLanding(col);
        }
    }

    public void checkForLanding(Collision col)
    {
        if (soundScript == null)
        {
            soundScript = GameObject.FindGameObjectWithTag("Audio1").GetComponent<Sounds>();
        }
        if (jumpScript == null && GameObject.FindGameObjectWithTag("Player"))
        {
            jumpScript = GameObject.FindGameObjectWithTag("Player").GetComponent<Jump>();
        }
        if (jumpScript)
        {
            bodyRB = jumpScript.NeckChest.GetComponent<Rigidbody>();
            landVector = bodyRB.velocity;

            Vector3 forwardaxis;
            // The axis flips with facing, so the sign of the angle is mirrored for each direction.
            if (!jumpScript.facingRight)
            {
                forwardaxis = Vector3.forward;
            }
            else
            {
                forwardaxis = Vector3.back;
            }



            landanglevec = bodyRB.gameObject.transform.position - col.contacts[0].point;
            // Velocity is scaled down before being added, so a fast movement tilts the vector.
            // Example: the chest is 1 unit straight above the contact with velocity (-8, -20, 0),
            // so (0,1,0) + (-1,-1,0) = (-1,0,0). That gives 90° about the forward axis, outside
            // ±50°, so there is no landing.
            landadjustedsumvec = landanglevec + new Vector3(landVector.x / 8, landVector.y / 20);
            landadjustedsumangle = AngleSigned(Vector3.up, landadjustedsumvec,forwardaxis);



            // Setting isLanding and clearing isReadyToLand right after Land() keeps later contacts
            // from landing the player again.
            if (!jumpScript.isCrashing && jumpScript.isReadyToLand && !jumpScript.isLanding && landadjustedsumangle > -50 && landadjustedsumangle < 50 && FootUprightCheck())
            {
                jumpScript.timerlandingfoot = 0;
                jumpScript.Land();
                jumpScript.isLanding = true;
                jumpScript.isReadyToLand = false;
                jumpScript.isReadyToJump = false;
                soundScript.LandAudio();
                // On the finish trigger, a half-scale copy of Game's landprefab is placed at the
                // contact point.
                if (jumpScript.gameScript.onFinishTrigger)
                {
                    GameObject prefab = Instantiate(jumpScript.gameScript.landprefab);
                    prefab.transform.localScale = new Vector3(.5f, .5f, .5f);
                    prefab.transform.position = col.contacts[0].point;
                }
            }
        }
    }

    public void checkForLoseLanding(Collision col)
    {
        if (soundScript == null)
        {
            soundScript = GameObject.FindGameObjectWithTag("Audio1").GetComponent<Sounds>();
        }
        if (jumpScript == null && GameObject.FindGameObjectWithTag("Player"))
        {
            jumpScript = GameObject.FindGameObjectWithTag("Player").GetComponent<Jump>();
        }

        if (jumpScript)
        {
            bodyRB = jumpScript.NeckChest.GetComponent<Rigidbody>();
            landVector = bodyRB.velocity;

            Vector3 forwardaxis;
            if (!jumpScript.facingRight)
            {
                forwardaxis = Vector3.forward;
            }
            else
            {
                forwardaxis = Vector3.back;
            }


            landanglevec = bodyRB.gameObject.transform.position - col.contacts[0].point;
            landadjustedsumvec = landanglevec + new Vector3(landVector.x / 8, landVector.y / 20);
            landadjustedsumangle = AngleSigned(Vector3.up, landadjustedsumvec,forwardaxis);

            // Reverses the landing state when the angle leaves ±50° during a landing, putting the
            // jump back at step 5 and ready to land and jump again.
            if (!jumpScript.isCrashing && jumpScript.isLanding && (landadjustedsumangle < -50 || (!jumpScript.isCrashing && jumpScript.isLanding && landadjustedsumangle > 50)))
            {
                jumpScript.UnFreezeFreezeFootRotation();
                jumpScript.jumpclicked = true;
                jumpScript.step = 5;
                jumpScript.isLanding = false;
                jumpScript.isReadyToLand = true;
                jumpScript.isReadyToJump = true;
            }
        }
    }

    /// <summary>
    /// Returns the angle from v1 to v2 in degrees, from -180 to 180, signed by which way it turns
    /// about n. Example: with v1 up, v2 (1,1,0) and n forward, the cross product is (0,0,-1) and
    /// its dot with n is -1. The dot of v1 and v2 is 1, so atan2(-1,1) gives -45.
    /// </summary>
    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        return Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(v1, v2)), Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }

    public bool FootUprightCheck()
    {
        // Euler angles come back in the range 0 to 360, so this accepts a tilt about z of under
        // 90° either way; 300 is treated as -60.
        if (gameObject.transform.rotation.eulerAngles.z < 90 || gameObject.transform.rotation.eulerAngles.z > 270)
        {

            return true;
        }

        return false;
    }

}
