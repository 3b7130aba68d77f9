using UnityEngine;

/// <summary>
/// Pans the menu camera between Spot1 and Spot2, turns the skybox, and switches the camera height
/// and depth between landscape and portrait.
/// </summary>
public class MenuCamera : MonoBehaviour
{
    public GameObject Spot1;
    public GameObject Spot1B; //Menu camera position in first position in portrait mode
    public GameObject Spot2;
    public GameObject Spot3;
    public float panSpeed = 1;
    public float skyspeed = .25f;
    public float skyRotation = 15f;
    public float distance;
    public float timer;
    public Vector3 newSpot;
    public Vector3 oldSpot;
    public Vector3 otherNewSpot;
    public Vector3 charSelectSpot; //Where the Character Selection Camera Sits
    public Vector3 ogspot;
    public bool isOnCharacterSelect;
    public float timer2;

    //Portrait Mode Camera Shifts
    public float portraitZ;
    public float portraitY;
    public float landscapeZ;
    public float landscapeY;

    public bool isPortrait;

    public Camera camera;

    public Vector3 speed = Vector3.zero;
    // Use this for initialization
    void Start()
    {
        camera = gameObject.GetComponentInParent<Camera>();

        skyRotation = 15f;
        // Aspect above 1 counts as landscape; exactly 1 is treated as portrait here.
        if (camera.aspect > 1f)
        {
            transform.localPosition = new Vector3(Spot1.transform.position.x, landscapeY, landscapeZ);
            isPortrait = false;
        }

        else
        {
            transform.localPosition = new Vector3(Spot1B.transform.position.x, portraitY, portraitZ);
            isPortrait = true;
        }






        distance = transform.position.z;
        newSpot = new Vector3(Spot1.transform.position.x, transform.position.y, distance); //Set the new spot the camera will pan towards
        oldSpot = new Vector3(Spot3.transform.position.x, transform.position.y, distance);
      
        ogspot = transform.position;
    }

    void OnEnable()
    {

    }

    void FixedUpdate()
    {

        // Re-checked each step so a rotation swaps y and z but keeps the current pan x. At aspect
        // exactly 1 neither branch fires and the layout is kept.
        if (camera.aspect > 1  && isPortrait)
        {

            transform.localPosition = new Vector3(transform.localPosition.x, landscapeY, landscapeZ);
            isPortrait = false;
        }

        if(camera.aspect<1 && !isPortrait)
        {

            transform.localPosition = new Vector3(transform.localPosition.x, portraitY, portraitZ);
            isPortrait = true;

        }
            if (isOnCharacterSelect)
        {

            // Captures the starting point once; timer2 must be reset to 0 for the next move to
            // character select.
            if (timer2 == 0)
            {
                oldSpot = transform.position;

            }

            if (timer2 < 1)
            {
                timer2 += Time.deltaTime;
                // Uses timer2 as SmoothDamp's smooth time, growing from 0 to 1, from the current
                // position, so the move eases and stops after about one second of frames.
                transform.position = Vector3.SmoothDamp(transform.position, charSelectSpot, ref speed, timer2);


            }

        }
        else
        {

            // Flips direction once the camera passes outside the Spot1 to Spot2 range; the speed
            // is per physics step, not scaled by time.
            if (transform.position.x > Spot2.transform.position.x)
            {
                panSpeed = -panSpeed; //If panning bounds are violates swap the pan speed direction

            }

            if (transform.position.x < Spot1.transform.position.x)
            {
                panSpeed = -panSpeed; //If panning bounds are violates swap the pan speed direction

            }

            // Vector3.left times a negative, so positive panSpeed moves toward +x.
            transform.position -= Vector3.left * panSpeed; // Move the camera

            skyRotation += skyspeed;
            // Keeps the angle in 0..360 so the float does not grow without bound.
            skyRotation %= 360.0f;
                RenderSettings.skybox.SetFloat("_Rotation", skyRotation);

        }
        }

    public void ShowLevel(int level)
    {

        // Only levels 1 and 2 set pan targets; any other value only changes distance.
        distance = 6f;
        if (level == 1)
        {
            otherNewSpot = new Vector3(Spot3.transform.position.x, transform.position.y, distance);
            oldSpot = otherNewSpot;
            newSpot = new Vector3(Spot2.transform.position.x, transform.position.y, distance);

        }

        if (level == 2)
        {
            otherNewSpot = new Vector3(Spot2.transform.position.x, transform.position.y, distance);
            oldSpot = otherNewSpot;
            newSpot = new Vector3(Spot1.transform.position.x, transform.position.y, distance);
        }


    }
}
