/*
 * Fills three menu labels from saved stats whenever the menu is enabled: the best score with its
 * level name, the best multiplier, and flips over flops.
 */
using UnityEngine;
using UnityEngine.UI;

public class menustats : MonoBehaviour
{
    public Text overallhighscorelabel;
    public Text overallhighmultiplierlabel;
    public Text flipflopratiolabel;
    void OnEnable()
    {
        // Missing keys show 0, and an empty level name leaves a trailing space.
        overallhighscorelabel.text = PlayerPrefs.GetInt("OverallHighScore", 0) + " " + PlayerPrefs.GetString("OverallHighScoreLevel", "");
        overallhighmultiplierlabel.text = PlayerPrefs.GetFloat("OverallHighMultiplier", 0) + "X";
        // For example, 12 flips and 3 flops show as "12/3".
        flipflopratiolabel.text = PlayerPrefs.GetInt("Flips", 0) + "/" + PlayerPrefs.GetInt("Flops", 0);
    }


    void Update()
    {
        
    }
}
