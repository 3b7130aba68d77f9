/*
 * Shows the next score multiplier as scoreMultiplier+1 with "X"; a value of 1 displays "2X".
 * Pressing the button asks YodiManager to show a rewarded boost video. LateUpdate polls for the
 * reward and then updates the start button's label and hides this display.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class boostbuttonscript : MonoBehaviour
{
    public YodiManager yodiscript;
    public TextMeshProUGUI tmmulti;
    public Text startmulti;
    public Transform startbuttonmulti;
    public Game gamescriptl;

    // Start is called before the first frame update
    void Start()
    {
        
    }
    void OnEnable()
    {
        tmmulti.text = (gamescriptl.scoreMultiplier + 1).ToString() + "X";
        // The punch animation plays each time the object is enabled.
        tmmulti.transform.DOPunchScale(new Vector3(0.5f, 0.5f, 0.5f), 2f, 4, 1);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Both flags must be set; GotRewarded is cleared at once so the reward is handled in only
        // one frame.
        if (yodiscript.GotRewarded && yodiscript.rwboost)
        {
            yodiscript.GotRewarded = false;

            startmulti.text = (gamescriptl.scoreMultiplier + 1).ToString() + "X";
            startbuttonmulti.DOPunchScale(new Vector3(0.25f, 0.25f, 0.25f), 2f, 4, 1);
            // Hides the parent of the multiplier text, taking the offer display away after the
            // reward.
            tmmulti.transform.parent.gameObject.SetActive(false);
        }

    }
    public void buttondown()
    {
        yodiscript.ShowRewardedBoostButton();
    }
}
