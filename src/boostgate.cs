using UnityEngine;

public class boostgate : MonoBehaviour
{
    public GameObject buttongo;
    public float boostbuttonrandom = 0.5f;

    void OnEnable()
    {
        // A boost button is shown on about half of enables with the default 0.5, and only when a
        // video is ready.
        if(Random.Range(0.0f, 1.0f)< boostbuttonrandom && Yodo1U3dAds.VideoIsReady())
        {
            buttongo.SetActive(true);
        }
            
        else
            buttongo.SetActive(false);

    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
