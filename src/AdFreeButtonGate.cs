using UnityEngine;

public class AdFreeButtonGate : MonoBehaviour
{
    public GameObject AdFreeButton;

    // Start is called before the first frame update
    void Start()
    {
        
    }
    /// <summary>
    /// Re-checks every time the object is enabled, not only on first load.
    /// </summary>
    private void OnEnable()
    {
        setAdFreeActive();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void setAdFreeActive()
    {
        // A missing PlayerPrefs key reads as 0, so players with no saved flips also take this
        // branch.
        if (PlayerPrefs.GetInt("isAdFree") == 1|| PlayerPrefs.GetInt("Flips") <= 5)
        {
            AdFreeButton.SetActive(false);
        }
        else
        {
            AdFreeButton.SetActive(true);
        }
        AdFreeButton.SetActive(false);
    }
}
