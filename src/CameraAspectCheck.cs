using UnityEngine;

/// <summary>
/// Tracks whether the camera is taller than wide; an aspect of exactly 1 never flips the flag once
/// set.
/// </summary>
public class CameraAspectCheck : MonoBehaviour
{
    public Camera camera;
    public bool isPortrait;
    // Start is called before the first frame update
    void Start()
    {
        if (camera.aspect < 1)
        {
            isPortrait = true;
        }
        else
        {
            isPortrait = false;
        }
    }

    // Update is called once per frame
    void LateUpdate()
    {
        Debug.Log(camera.aspect);
        // Only switches on a strict crossing of 1, so a square view keeps the last state.
        if (!isPortrait && camera.aspect < 1)
        {
            isPortrait = true;
        }

        if (isPortrait && camera.aspect > 1)
        {
            isPortrait = false;
        }
    }
}
