/*
 * Builds the arcade end-of-level panel each time it is enabled. It slides into place, sets the
 * title and button text from whether the level was won, and shows either a new-best group scored
 * from this run or a lower-score group scored from the stored best. Stars light up against the
 * level's three thresholds, and each pops in on a staggered tween whose start plays a sound chosen
 * through the shared delay1 field. It then calls the game's ScoretoPrefs and writes a readout
 * naming the next jump and, for multipliers of 1.5 or more, the jump streak. Two coroutines count
 * a shown score up from the jump score to its multiplied value while a ticker plays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverArcadePanel1 : MonoBehaviour
{
    public GameObject HighScoreGroup, LowerScoreGroup, LeaderboardGroup, SignInButton, Highspot, InSpot;
    public Text Nextlabel, MultiplierText, InfoLabel, LowerScore, LowerCurrentHigh, HighHighScore;
    public Transform LowStar1, LowStar2, LowStar3, HighStar1, HighStar2, HighStar3;
    public Game gameScript;

    void OnEnable()
    {
        // Slides the panel onto the in-game panel's position over half a second with a cubic
        // ease-out.
        transform.DOMove(gameScript.inGamePanel.transform.position, .5f).SetEase(Ease.OutCubic);

        // The level's best score is kept under "ALS" and the level number.
        string highscoreString = "ALS" + gameScript.Level.ToString();

        if (gameScript.isWinnerArcade)
        {
            PanelTitle.text = "Level Complete";
            ButtonLabel.text = "Next Level";
        }
        else
        {
            PanelTitle.text = "Game Over";
            ButtonLabel.text = "Play Again";
        }

        // The rounded score is compared with the stored best, which defaults to 0, and a tie
        // counts as a new best. For example, 149.6 rounds to 150, and against a stored 150 the
        // high-score group is shown.
        if(Mathf.RoundToInt(gameScript.levelArcadeScore) >= PlayerPrefs.GetInt(highscoreString, 0))
        {
            HighScoreGroup.SetActive(true);
            LowerScoreGroup.SetActive(false);
            HighHighScore.text = Mathf.RoundToInt(gameScript.levelArcadeScore).ToString();
            HighStar1.gameObject.SetActive(false);
            HighStar2.gameObject.SetActive(false);
            HighStar3.gameObject.SetActive(false);

            // Threshold rows are indexed by Level minus one, so level 1 reads row 0, with columns
            // 0 to 2 for one, two and three stars.
            int star1score = gameScript.ArcadeLevelStarScores[gameScript.Level - 1, 0];
            int star2score = gameScript.ArcadeLevelStarScores[gameScript.Level - 1, 1];
            int star3score = gameScript.ArcadeLevelStarScores[gameScript.Level - 1, 2];

            // Unlike the comparison with the best, the star checks use the unrounded score.
            if (gameScript.levelArcadeScore >= star1score)
            {
                HighStar1.gameObject.SetActive(true);
                Pop(HighStar1.gameObject, 0f);
            }

            if (gameScript.levelArcadeScore >= star2score)
            {
                HighStar2.gameObject.SetActive(true);
                Pop(HighStar2.gameObject, .5f);
            }

            if (gameScript.levelArcadeScore >= star3score)
            {
                HighStar3.gameObject.SetActive(true);
                Pop(HighStar3.gameObject, 1f);
            }
        }

        else
        {
            HighScoreGroup.SetActive(false);
            LowerScoreGroup.SetActive(true);
            LowerScore.text = Mathf.RoundToInt(gameScript.levelArcadeScore).ToString();
            LowerCurrentHigh.text = PlayerPrefs.GetInt(highscoreString).ToString();
            Debug.Log(highscoreString);
            int currentLevelHighscore = PlayerPrefs.GetInt(highscoreString);
            int star1score = gameScript.ArcadeLevelStarScores[gameScript.Level - 1, 0];
            int star2score = gameScript.ArcadeLevelStarScores[gameScript.Level - 1, 1];
            int star3score = gameScript.ArcadeLevelStarScores[gameScript.Level - 1, 2];

            LowStar1.gameObject.SetActive(false);
            LowStar2.gameObject.SetActive(false);
            LowStar3.gameObject.SetActive(false);

            // In this branch the stars reflect the stored best, not this run's score.
            if (currentLevelHighscore >= star1score)
            {
                LowStar1.gameObject.SetActive(true);
                Pop(LowStar1.gameObject, 0f);
            }

            if (currentLevelHighscore >= star2score)
            {
                LowStar2.gameObject.SetActive(true);
                Pop(LowStar2.gameObject, .25f);
            }

            if (currentLevelHighscore >= star3score)
            {
                LowStar3.gameObject.SetActive(true);
                Pop(LowStar3.gameObject, .5f);
            }
        }

        // Both branches have already read the stored best, so anything this call writes to prefs
        // does not change what the panel shows.
        gameScript.ScoretoPrefs();

        if (gameScript.scoreMultiplier >= 1.5f)
        {
            // The streak is the multiplier divided by 0.5, minus one. A multiplier of 2 gives 4 −
            // 1 = 3 jump streak, and 1.5 gives 2.
            secondstring = "  -  " + (gameScript.scoreMultiplier / .5f - 1f).ToString() + " jump streak";
        }
        else
            secondstring = string.Empty;




        int newJumpNumber, newLevelNumber;
        // Jumps up to 9 advance within the level, and jump 10 or more rolls over to jump 1 of the
        // next level. For example, Level 3 Jump 10 gives L4J1.
        if (gameScript.JumpNumber <= 9)
        {
            newJumpNumber = gameScript.JumpNumber + 1;
            newLevelNumber = gameScript.Level;
        }

        else
        {
            newLevelNumber = gameScript.Level + 1;
            newJumpNumber = 1;
        }

        string LevelJumpName = "L" + newLevelNumber + "J" + newJumpNumber;

        // GetInt returns 0 for a missing key, so a missing key and a stored 0 both lead to "Next
        // Jump Unlocked".
        if (PlayerPrefs.GetInt(LevelJumpName) == 0 || !PlayerPrefs.HasKey(LevelJumpName))
        {
            firststring = "Next Jump Unlocked";
        }

        else if (gameScript.isWinnerArcade)

            firststring = "Next Jump L" + newLevelNumber + "J" + newJumpNumber;

        else
            firststring = "Next Jump L" + newLevelNumber + "J1";

        ReadOutLabel.text = firststring + secondstring;

    }

    public Text NextMultiplierButton, LowMultiLabel, HighMultiLabel, ReadOutLabel;
    public GameObject LowMultiBox, HighMultiBox, NextMultiplierButtonBox;
    public AudioClip click;
    public AudioClip starbig;
    public AudioSource star1, star2, star3, star4, star5, star6, ticker;
    public String firststring;
    public String secondstring;
    public TextMeshProUGUI PanelTitle;
    public Text ButtonLabel;

    public bool winnerBool;

    public float delay1;

    public void SetLeaderboardFalse()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The scale punch and the rotation punch share one delay and duration, so they run together.
    /// </summary>
    public void Pop(GameObject pic, float delay)
    {
        // Only one delay is stored, so each star's tween stores its own delay again as it starts
        // and StarSound picks that star's source.
        delay1 = delay;
        pic.transform.DOPunchScale(Vector3.one, .5f, 2, 1).SetDelay(delay).OnStart(() => { delay1 = delay; StarSound(); });
        pic.transform.DOPunchRotation(new Vector3(0, 0, 180), .5f, 2, 1).SetDelay(delay);
    }

    /// <summary>
    /// Exact float comparisons mean only delays of 0, .5 and 1 select star1, star2 or star3.
    /// </summary>
    public void StarSound()
    {
        if (delay1 == 0f)
        {
            star1.PlayOneShot(starbig);
        }

        if (delay1 == .5f)
        {
            star2.PlayOneShot(starbig);
        }

        if (delay1 == 1f)
        {
            star3.PlayOneShot(starbig);
        }

    }

    /// <summary>
    /// Waits half a second, then counts the high score text from jumpScore up to jumpScore times
    /// the multiplier. Timer grows at half of deltaTime, so Lerp reaches t = 1 after about two
    /// seconds.
    /// </summary>
    IEnumerator CountMultiplierHigh()
    {
        yield return new WaitForSeconds(.5f);

        HighMultiBox.SetActive(true);
        HighMultiBox.transform.DOPunchScale(Vector3.one, 1f, 2, 1f);

        float scoreFrom = gameScript.jumpScore;
        float scoreTo = gameScript.jumpScore * gameScript.scoreMultiplier;

        float currentDisplayScore = scoreFrom;

        float Timer = 0;

        ticker.volume = .8f;
        ticker.Play();

        // Lerp clamps t at 1, so the display lands exactly on scoreTo and the loop ends. With a
        // multiplier of 1 or less the loop is skipped and the ticker stops at once.
        while (currentDisplayScore < scoreTo)
        {
            currentDisplayScore = Mathf.Lerp(scoreFrom, scoreTo, Timer);

            Timer += Time.deltaTime * .5f;

            HighHighScore.text = Mathf.RoundToInt(currentDisplayScore).ToString();

            yield return null;
        }

        ticker.Stop();
        HighMultiBox.SetActive(false);

        yield return null;
    }




    /// <summary>
    /// Same count-up as the high version, but for the lower-score text, with a smaller punch and a
    /// full-speed timer that finishes in about one second.
    /// </summary>
    IEnumerator CountMultiplierLow()
    {
        yield return new WaitForSeconds(.5f);

        LowMultiBox.SetActive(true);
        LowMultiBox.transform.DOPunchScale(Vector3.one * .5f, .5f, 2, 1f);

        float scoreFrom = gameScript.jumpScore;
        float scoreTo = gameScript.jumpScore * gameScript.scoreMultiplier;

        float currentDisplayScore = scoreFrom;

        float Timer = 0;

        ticker.Play();

        while (currentDisplayScore < scoreTo)
        {
            currentDisplayScore = Mathf.Lerp(scoreFrom, scoreTo, Timer);

            Timer += Time.deltaTime * 1f;

            LowerScore.text = Mathf.RoundToInt(currentDisplayScore).ToString();

            yield return null;
        }

        ticker.Stop();
        LowMultiBox.SetActive(false);

        yield return null;
    }

}
