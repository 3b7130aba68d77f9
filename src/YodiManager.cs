/*
 * Connects the game to the Yodo1 MAS ad SDK. Awake starts the SDK and registers callbacks for
 * interstitial and rewarded-video events. Each handled interstitial event hands control back to
 * Game.afterinterad. The three rewarded-video entry points set the rwfrommenu and rwboost flags
 * before showing a video. When that video's Finish event arrives, onrewardedyodi reads those flags
 * to choose which PlayerPrefs key gets the reward and whether the unlock timer and counter
 * advance.
 */
using UnityEngine;
using Yodo1.MAS;
using UnityEngine.SceneManagement;
using System;


public class YodiManager : MonoBehaviour
{



    /// <summary>
    /// Each ad callback dereferences this, so it must be set before any ad event arrives.
    /// </summary>
    public Game gamescript;

    /// <summary>
    /// Set true in onrewardedyodi; nothing in this class resets it.
    /// </summary>
    public bool GotRewarded;



    /// <summary>
    /// True only for the level-page video, where Game.levelKey becomes the reward target.
    /// </summary>
    public bool rwfrommenu;

    public bool adclosed;

    /// <summary>
    /// Set by the skip and boost videos, and cleared by every handled rewarded event.
    /// </summary>
    public bool inRWAd;

    public bool clicked;

    /// <summary>
    /// Boost videos also advance the unlock timer, although their reward key is chosen the same way
    /// as for skip videos.
    /// </summary>
    public bool rwboost;




    private void Awake()
    {
        Yodo1U3dAds.InitializeSdk();

        // Click, close, show success and show failure all call Game.afterinterad, so the game
        // resumes whether or not the ad actually played.
        Yodo1U3dSDK.setInterstitialAdDelegate((adEvent, error) =>
        {
            Debug.Log("InterstitialAdDelegate:" + adEvent + "\n"
                + error);
            switch (adEvent)
            {
                case Yodo1U3dConstants.AdEvent.AdEventClick:
                    Debug.Log("Interstital ad has been clicked.");
                    gamescript.afterinterad();
                    break;
                case Yodo1U3dConstants.AdEvent.AdEventClose:
                    Debug.Log("Interstital ad has been closed.");
                    gamescript.afterinterad();
                    break;
                case Yodo1U3dConstants.AdEvent.AdEventShowSuccess:
                    Debug.Log("Interstital ad has been shown successful.");
                    gamescript.afterinterad();
                    break;
                case Yodo1U3dConstants.AdEvent.AdEventShowFail:
                     gamescript.afterinterad();
                    Debug.Log("Interstital ad has been show failed, the error message:" + error);
                    break;
            }
        });

        Yodo1U3dSDK.setRewardVideoDelegate((adEvent, error) =>
        {
            Debug.Log("RewardVideoDelegate:" + adEvent + "\n"
                + error);
            switch (adEvent)
            {
                case Yodo1U3dConstants.AdEvent.AdEventClick:
                    Debug.Log("Rewarded video ad has been clicked.");
                    inRWAd = false;
                    break;
                case Yodo1U3dConstants.AdEvent.AdEventClose:
                    Debug.Log("Rewarded video ad has been closed.");
                    // Closing only raises this flag; a close without a Finish event grants no
                    // reward.
                    adclosed = true;
                    inRWAd = false;
                    break;
                case Yodo1U3dConstants.AdEvent.AdEventShowSuccess:
                    Debug.Log("Rewarded video ad has shown successful.");
                    inRWAd = false;
                    break;
                case Yodo1U3dConstants.AdEvent.AdEventShowFail:
                    Debug.Log("Rewarded video ad show failed, the error message:" + error);
                    inRWAd = false;
                    break;
                // Finish is the only event that grants a reward.
                case Yodo1U3dConstants.AdEvent.AdEventFinish:
                    Debug.Log("Rewarded video ad has been played finish, give rewards to the player.");
                    inRWAd = false;
                    onrewardedyodi();
                    break;
            }
        });


    }



    /// <summary>
    /// Scans levels 1 to 8, jumps 1 to 10, in order, for the first "L{level}J{jump}" key never
    /// saved (-5 is the unset default). If L1J1 to L1J10 are saved, it returns "L2J1". It returns
    /// null once all 80 keys are saved, and then no key is saved.
    /// </summary>
    public string findJumptoReward()
    {
        for (int levelIndex = 0; levelIndex <= 7; levelIndex++)
        {
            for (int jumpIndex = 0; jumpIndex <= 9; jumpIndex++)
            {
                string jumpKey = "L" + (levelIndex + 1).ToString() + "J" + (jumpIndex + 1).ToString();
                if (PlayerPrefs.GetInt(jumpKey, -5) == -5)
                {
                    return jumpKey;
                }
            }
        }
        return null;
    }


    /// <summary>
    /// Runs only on the Finish event. A video from the level page saves -1 to the tile that offered
    /// it (Game.levelKey); the skip and boost videos save it to the first unsaved level key.
    /// </summary>
    public void onrewardedyodi()
    {
        GotRewarded = true;
        string rewardKey = rwfrommenu ? gamescript.levelKey : findJumptoReward();
        if (rewardKey != null)
        {
            PlayerPrefs.SetInt(rewardKey, -1);
        }
        // Only menu and boost rewards restart the unlock timer and raise howManyUnlocks; a plain
        // skip video leaves both unchanged.
        if (rwfrommenu || rwboost)
        {
            gamescript.startUnlockTimer = System.DateTime.Now;
            // ToBinary turns the DateTime into a long, which is stored as a string so it can later
            // be rebuilt with DateTime.FromBinary.
            PlayerPrefs.SetString("PrefsTime", gamescript.startUnlockTimer.ToBinary().ToString());
            gamescript.howManyUnlocks += 1;
            PlayerPrefs.SetInt("howManyUnlocks", gamescript.howManyUnlocks);
        }

    }

    public void ShowInter()
    {
        // When no interstitial is ready, nothing is shown, no event fires and Game.afterinterad is
        // not called.
        if (Yodo1U3dAds.InterstitialIsReady())
        {
            Yodo1U3dAds.ShowInterstitial();
        }
    }

    public void ShowRewardedVidMenu()
    {
        if (Yodo1U3dAds.VideoIsReady())
        {
            // Unlike the other two video entry points, this one leaves inRWAd unchanged.
            rwfrommenu = true;
            rwboost = false;
            Yodo1U3dAds.ShowVideo();
        }
    }

    public void ShowRewardedBoostButton()
    {
        if (Yodo1U3dAds.VideoIsReady())
        {
            rwfrommenu = false;
            inRWAd = true;
            rwboost = true;
            Yodo1U3dAds.ShowVideo();
        }
    }

    /// <summary>
    /// Both flags are false here, so the reward goes to the first unsaved level key and the unlock
    /// timer stays untouched.
    /// </summary>
    public void ShowRewardedVid()
    {

        if (Yodo1U3dAds.VideoIsReady())
        {
            rwfrommenu = false;
            inRWAd = true;
            rwboost = false;
            Yodo1U3dAds.ShowVideo();
        }
    }

}
