using UnityEngine;

public class RateLink : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void RateLinker()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.superflip");
        // Recorded even if the store page fails to open, so RatedButtonHide hides the button from
        // then on.
        PlayerPrefs.SetInt("RatedClicked", 1);
    }
}
