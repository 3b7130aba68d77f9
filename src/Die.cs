/*
 * Reacts to each collision of a body part. After ignoring layer 15, it may start the crash, charge
 * health, shake the camera rig, and spawn blood, hit-ray and sound effects scaled by impact speed.
 * References to Jump, Camera1, Game, the particle prefabs and Sounds are found by tag, either in
 * Start or on first use. A crash starts only on a hit while the player is neither landing nor
 * already crashing; it flips flags on both Jump and Camera1 before calling Jump.Die.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class Die : MonoBehaviour {
    public Jump jumpScript;
    public Game gameScript;
    public Camera1 cameraScript;
    public ParticleSystem blood;
    public ParticleSystem bloodprefab;
    public ParticleSystem hitrays;
    public ParticleSystem hitraysprefab;
    public Text HitStrength;
    public Sounds soundsScript;


    // Use this for initialization
    void Start () {
        if (GameObject.FindGameObjectWithTag("Player"))
        {
            jumpScript = GameObject.FindGameObjectWithTag("Player").GetComponent<Jump>();
        }
        cameraScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera1>();
        bloodprefab = GameObject.FindGameObjectWithTag("BloodParticle").GetComponent<ParticleSystem>();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter(Collision col)
    {

        
        // Collisions on layer 15 cause no effects and no state changes.
        if (col.gameObject.layer == 15)
        {
            return;
        }
        if (gameScript == null)
        {
            gameScript = GameObject.FindGameObjectWithTag("_manager").GetComponent<Game>();
        }

        if (jumpScript == null && GameObject.FindGameObjectWithTag("Player"))
        {
            jumpScript = GameObject.FindGameObjectWithTag("Player").GetComponent<Jump>();
        }
        if (cameraScript == null)
        {
            cameraScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera1>();
        }
        // Hits faster than 8 during a crash shake the camera's parent, so Camera1 still drives its
        // own position inside the shaking rig. Strength is relative velocity / 60 per axis; for
        // example, a 12 unit/s hit along x shakes 0.2 on x.
        if (col.relativeVelocity.magnitude > 8 && jumpScript && jumpScript.isCrashing)
        {
            GameObject camstuff = cameraScript.gameObject.transform.parent.gameObject;
            camstuff.transform.DOShakePosition(1f, col.relativeVelocity / 60, 12, 45f, false);

        }

        // Starts the crash. Setting both isCrashing flags sends later hits to the else branch and
        // switches Camera1 to its crash framing.
        if (jumpScript && jumpScript.isLanding == false && jumpScript.isCrashing == false && jumpScript.step != 0)
        {
            if (gameScript == null)
            {
                gameScript = GameObject.FindGameObjectWithTag("_manager").GetComponent<Game>();
            }
            if (gameScript.gameMode == 1)
            {
                gameScript.MoveHealth(col.relativeVelocity.magnitude, gameObject.name);
            }
            gameScript.EnableButtons();
            gameScript.Measure = false;
            gameScript.countScore = false;
            gameScript.scoreLabel.text = string.Empty;
            gameScript.startCoRoutinekilltext();
            gameScript.adEvents = gameScript.adEvents + 1;
            // Persistent count of crashes, starting from 0 when the key is absent.
            PlayerPrefs.SetInt("Flops", (PlayerPrefs.GetInt("Flops", 0) + 1));
            GameObject camstuff = cameraScript.gameObject.transform.parent.gameObject;
            camstuff.transform.DOShakePosition(1f, col.relativeVelocity / 60, 12, 45f, false);
            jumpScript.isReadyToJump = false;
            jumpScript.isCrashing = true;
            cameraScript.isCrashing = true;
            jumpScript.Die();

        }
        // Once crashing, every later hit above 5 costs health in game mode 1; the hit that starts
        // the crash has paid in the block above.
        else if (col.relativeVelocity.magnitude > 5 && jumpScript && jumpScript.isCrashing)
        {
            if (gameScript.gameMode == 1)
            {
                gameScript.MoveHealth(col.relativeVelocity.magnitude, gameObject.name);
            }
        }



        // contacts[0] is read for every collision that passes the layer check, before any speed
        // threshold is tested.
        ContactPoint contact = col.contacts[0];
        if (col.relativeVelocity.magnitude > 5)
        {
            if (bloodprefab == null)
            {
                bloodprefab = GameObject.FindGameObjectWithTag("BloodParticle").GetComponent<ParticleSystem>();
            }
            // Spawned 0.1 nearer the camera, which sits at lower z, and parented to this body so
            // it moves with it. A 12.6 hit gives a start speed of 0.63 and 13 particles.
            blood = Instantiate(bloodprefab, new Vector3(contact.point.x, contact.point.y, contact.point.z - 0.1f), Quaternion.identity);
            blood.transform.parent = gameObject.transform;
            blood.startSpeed = col.relativeVelocity.magnitude / 20;
            blood.Emit(Mathf.RoundToInt(col.relativeVelocity.magnitude));
        }
        if (col.relativeVelocity.magnitude > 5)
        {
            if (hitraysprefab == null)
            {
                hitraysprefab = GameObject.FindGameObjectWithTag("HitRayParticle").GetComponent<ParticleSystem>();
            }

            hitrays = Instantiate(hitraysprefab, new Vector3(contact.point.x, contact.point.y, contact.point.z - 0.2f), Quaternion.identity);
            hitrays.Play();
            // Each hit-ray copy is destroyed after 2 seconds, while blood copies stay on the body.
            Destroy(hitrays.gameObject, 2f);
        }

        // Hits above 3 play the hit sound, and hits above 9 add a grunt.
        if (col.relativeVelocity.magnitude > 3)
        {
            if (soundsScript == null)
            {

                soundsScript = GameObject.FindGameObjectWithTag("Audio1").GetComponent<Sounds>();
            }

            soundsScript.HitAudio(col);
            if (col.relativeVelocity.magnitude > 9)
            {
                soundsScript.GruntAudio(col);
            }
        }
    }
    void OnCollisionStay(Collision col)
    {

    }

}
