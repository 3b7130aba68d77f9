using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour
{
    public Text txt;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Instantaneous rate from the last frame only, so it jumps each frame; 0.02s gives 50.
        float fps = 1 / Time.deltaTime;

        txt.text = fps.ToString();
    }
}
