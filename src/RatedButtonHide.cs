/*
 * Each time this object is enabled, shows the rate button only when the stored RatedClicked flag
 * isn't 1 and stored Flips exceed seven.
 */
using UnityEngine;

public class RatedButtonHide : MonoBehaviour
{

    public GameObject RateButton;

    void OnEnable()
    {
        if (PlayerPrefs.GetInt("RatedClicked", 0) == 1 || PlayerPrefs.GetInt("Flips", 0) <= 7)
        {
            RateButton.SetActive(false);
        }
        else
        {
            RateButton.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
    
    }
}
