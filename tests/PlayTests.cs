/*
 * Exercises one jump from button input to the result panel. It covers how presses and releases
 * advance the jump's steps under both control schemes, how tricks and flips add to the score while
 * airborne, which landings are accepted, and what Next does to level, jump and multiplier.
 * Complete saves the scores that unlock characters and trick slots. LandAfter lands still on the
 * finish after one trick frame with a chosen ad clock.
 */
using UnityEngine;
using Xunit;

public class PlayTests : SceneTest
{
    [Fact]
    public void JumpButtonWalksThroughCrouchJumpTricksAndSecondRound()
    {
        // Tap-and-hold is the default scheme, so the step changes on both press and release.
        StartJump(1, 2);
        Jump body = game.JumpScript;
        Assert.True(game.isNewControls);

        Press();
        Assert.Equal(1, body.step);
        Assert.Equal(Quaternion.Euler(10f, 0f, 0f), body.midBody.targetRotation);
        // A second press while already held does not move past step 1.
        Press();
        Assert.Equal(1, body.step);
        Release();
        Assert.Equal(2, body.step);
        Assert.NotEqual(Vector3.zero, body.NeckChest.GetComponent<Rigidbody>().velocity);
        Assert.NotEqual(Vector3.zero, body.backFoot.GetComponent<Rigidbody>().velocity);

        // The space key drives the same step as the on-screen press, here going into the tuck at
        // step 3.
        Host.Press(KeyCode.Space);
        Host.Frame();
        Assert.Equal(3, body.step);
        Assert.Equal(Quaternion.Euler(120f, 0f, 0f), body.frontFemur.targetRotation);
        Release();
        Assert.Equal(4, body.step);
        Assert.True(body.isReadyToLand);
        // Steps 4 and 6 are the ready-to-land states; step 5 is a second trick press, which clears
        // readiness.
        Press();
        Assert.Equal(5, body.step);
        Assert.False(body.isReadyToLand);
        Release();
        Assert.Equal(6, body.step);
        Assert.True(body.isReadyToLand);
        // Pressing from step 6 loops back to step 3 and marks the second round.
        Press();
        Assert.Equal(3, body.step);
        Assert.True(body.secondround);
    }

    [Fact]
    public void FourTapControlsAdvanceOnEveryPressAndIgnoreReleases()
    {
        // Saving 0 before Launch selects four-tap controls.
        PlayerPrefs.SetInt("isNewControls", 0);
        Launch();
        StartJump(1, 2);
        Jump body = game.JumpScript;

        // Each press advances one step whatever the release does, so four presses reach step 4 and
        // readiness.
        Press();
        Release();
        Assert.Equal(1, body.step);
        Press();
        Assert.Equal(2, body.step);
        Press();
        Release();
        Assert.Equal(3, body.step);
        Press();
        Assert.Equal(4, body.step);
        Assert.True(body.isReadyToLand);
    }

    [Fact]
    public void TrickButtonsCycleThroughUnlockedMovesWithoutRepeatingATrick()
    {
        // Fifteen saved scores (L2J1–L2J10 and L3J1–L3J5) unlock a second move at the next launch.
        Complete(15, 2);
        Launch();
        Assert.Equal(2, game.unlockScript.movesunlocked);

        int[] slot2 = new int[4];
        for (int i = 0; i < slot2.Length; i++)
        {
            // Slot 2's sprite index equals move2Num, while slot 1's below is offset by one.
            game.MoveButton2();
            slot2[i] = game.move2Num;
            Assert.Same(game.trickbuttonSprites[game.move2Num], game.move2Image.sprite);
        }

        // Slot 1 holds Tuck, so slot 2 steps from None past Tuck.
        Assert.Equal(new[] { 2, 3, 0, 2 }, slot2);

        int[] slot1 = new int[3];
        for (int i = 0; i < slot1.Length; i++)
        {
            game.MoveButton1();
            slot1[i] = game.move1Num;
            Assert.Same(game.trickbuttonSprites[game.move1Num + 1], game.move1Image.sprite);
        }

        // Slot 2 holds Pike, so slot 1 skips it.
        Assert.Equal(new[] { 2, 0, 2 }, slot1);
    }

    [Fact]
    public void FlipsAndTricksScoreWhileAirborne()
    {
        StartJump(1, 2);
        // Press, release, press starts slot 1's trick, which scores 75 at once.
        Press();
        Release();
        Press();
        Assert.Equal(75f, game.jumpScore);
        // Held for 0.4 s in 0.1 s frames, the trick adds 85 per second: 75 + 34 = 109.
        Host.Run(0.4f, 0.1f);
        Assert.Equal(75f + 0.4f * 85f, game.jumpScore, 3);
        Release();
        float trick = game.jumpScore;

        // Flips score on top of the trick: after 210° the total is trick + 200, after another 405°
        // trick + 500, and after 300° more trick + 1500. The combo label names both the trick and
        // the flip.
        Turn(210f, 20f);
        Assert.Equal(trick + 200f, game.jumpScore, 3);
        Assert.Equal("Tuck BackFlip", game.comboLabel.text);
        Turn(405f, 20f);
        Assert.Equal(trick + 500f, game.jumpScore, 3);
        Turn(300f, 20f);
        Assert.Equal(trick + 1500f, game.jumpScore, 3);
        Assert.Equal("Tuck Triple Backflip", game.comboLabel.text);
        // A retry scores only its own trick.
        game.ResetJumpButton();
        Host.Frame();
        Press();
        Release();
        Press();
        Assert.Equal(75f, game.jumpScore);
    }

    [Fact]
    public void FrontflipsScoreThreeHundredFourHundredAndThousand()
    {
        StartJump(1, 2);
        Press();
        Release();
        // Negative turns are frontflips, named with no trick in front. -210° scores 300, another
        // -405° makes 700 and a further -300° makes 1700.
        Turn(-210f, -20f);
        Assert.Equal(300f, game.jumpScore, 3);
        Assert.Equal(" Frontflip", game.comboLabel.text);
        Turn(-405f, -20f);
        Assert.Equal(700f, game.jumpScore, 3);
        Turn(-300f, -20f);
        Assert.Equal(1700f, game.jumpScore, 3);
        Assert.Equal(" Triple Frontflip", game.comboLabel.text);
    }

    [Fact]
    public void LandingStillOnTheFinishCountsUnlocksThenShowsTheResult()
    {
        StartJump(1, 2);
        // One unlock event is already counted at the start of this jump.
        Assert.Equal(1, game.unlockScript.UnlockEvents);
        ReadyToLand();
        Program.SetDown(game);
        Assert.True(game.JumpScript.isLanding);
        // 0.8 s still on the finish counts one more unlock event before any panel appears; another
        // 0.8 s brings up the leaderboard, not the rate box.
        Host.Run(0.8f, 0.1f);
        Assert.Equal(2, game.unlockScript.UnlockEvents);
        Assert.False(game.leaderboardPanel.activeSelf);
        Host.Run(0.8f, 0.1f);
        Assert.True(game.leaderboardPanel.activeSelf);
        Assert.False(game.RateBox.activeSelf);
    }

    [Fact]
    public void LandingIsRejectedWhenNotReadyOrTiltedTooFar()
    {
        StartJump(1, 2);
        Press();
        Release();
        // Setting down mid-trick, before readiness, is not taken as a landing.
        Press();
        Program.SetDown(game);
        Host.Frame();
        Assert.False(game.JumpScript.isLanding);

        Release();
        Assert.True(game.JumpScript.isReadyToLand);
        // Tilting NeckChest 60° about z while ready also blocks landing for the full 1.6 s, so no
        // unlock is counted and no panel opens.
        game.JumpScript.NeckChest.transform.localRotation = Quaternion.Euler(0f, 0f, 60f);
        Program.SetDown(game);
        Host.Run(1.6f, 0.1f);
        Assert.False(game.JumpScript.isLanding);
        Assert.Equal(1, game.unlockScript.UnlockEvents);
        Assert.False(game.leaderboardPanel.activeSelf);
    }

    [Fact]
    public void RateBoxTakesThePlaceOfTheResultUntilRated()
    {
        // With the ad clock at 200 the rate box replaces the leaderboard; once RateClicked is
        // saved, the same landing shows the leaderboard.
        StartJump(3, 5);
        LandAfter(200f);
        Assert.True(game.RateBox.activeSelf);
        Assert.False(game.leaderboardPanel.activeSelf);

        PlayerPrefs.SetInt("RateClicked", 1);
        game.RateBox.SetActive(false);
        StartJump(3, 6);
        LandAfter(200f);
        Assert.False(game.RateBox.activeSelf);
        Assert.True(game.leaderboardPanel.activeSelf);
    }

    [Fact]
    public void ResultPanelShowsStarsSavesTheBestAndNextRaisesTheMultiplier()
    {
        StartJump(1, 2);
        // At 3x, the 75-point trick saves 225 as the new best for L1J2 and earns two stars.
        game.scoreMultiplier = 3f;
        LandAfter(0f);
        LandedPanel result = game.LandedPanelScript;
        Assert.True(result.HighScoreGroup.activeSelf);
        Assert.True(result.HighStar1.gameObject.activeSelf);
        Assert.True(result.HighStar2.gameObject.activeSelf);
        Assert.False(result.HighStar3.gameObject.activeSelf);
        Assert.Equal(225, PlayerPrefs.GetInt("L1J2"));
        Assert.Equal("Next Jump Unlocked  -  5 jump streak", result.ReadOutLabel.text);

        // Next raises the multiplier from 3 to 3.5, moves to jump 3 and resets the step to 0.
        game.NextButtonFromSuccessPanel();
        Host.Frame();
        Assert.Equal(3.5f, game.scoreMultiplier);
        Assert.Equal(1, game.Level);
        Assert.Equal(3, game.JumpNumber);
        Assert.Equal(0, game.JumpScript.step);

        // The next jump is scored on its own trick alone.
        LandAfter(0f);
        Assert.Equal(Mathf.RoundToInt(75f * 3.5f), PlayerPrefs.GetInt("L1J3"));
    }

    [Fact]
    public void LowerScoreKeepsTheStoredBest()
    {
        // The stored 500 beats this landing, so the lower-score group shows it and the pref keeps
        // 500.
        PlayerPrefs.SetInt("L1J2", 500);
        StartJump(1, 2);
        LandAfter(0f);
        LandedPanel result = game.LandedPanelScript;
        Assert.True(result.LowerScoreGroup.activeSelf);
        Assert.False(result.HighScoreGroup.activeSelf);
        Assert.Equal("500", result.LowerCurrentHigh.text);
        Assert.Equal(500, PlayerPrefs.GetInt("L1J2"));
    }

    [Fact]
    public void NextAfterLastJumpGoesOnToTheNextLevelAndFromLevelEightToLevelOne()
    {
        // Finishing jump 10 moves to jump 1 of the next level with the multiplier at 1.5.
        StartJump(2, 10);
        LandAfter(0f);
        game.NextButtonFromSuccessPanel();
        Host.Frame();
        Assert.Equal(3, game.Level);
        Assert.Equal(1, game.JumpNumber);
        Assert.Equal(1.5f, game.scoreMultiplier);
        Host.Run(0.8f, 0.1f);

        StartJump(8, 10);
        LandAfter(0f);
        // With rwboost set, finishing level 8 wraps to level 1 at multiplier 2 and clears the
        // flag.
        game.yodiscript.rwboost = true;
        game.NextButtonFromSuccessPanel();
        Host.Frame();
        Assert.Equal(1, game.Level);
        Assert.Equal(1, game.JumpNumber);
        Assert.Equal(2f, game.scoreMultiplier);
        Assert.False(game.yodiscript.rwboost);
    }

    [Fact]
    public void CompletedJumpsOpenTheSecondCharacterAndMoreMoves()
    {
        // Fourteen scores from level 4 are saved before launch, which reads movesunlocked as 1.
        // Only checkUnlock raises it to 2, and the second character stays locked.
        Complete(14, 4);
        Launch();
        StartJump(1, 2);
        Assert.Equal(1, game.unlockScript.movesunlocked);
        game.unlockScript.checkUnlock();
        Assert.Equal(2, game.unlockScript.movesunlocked);
        Assert.Equal(0, PlayerPrefs.GetInt("P1"));

        // Four more saved scores and another check bring the unlock count to 20 and unlock P1.
        Complete(4, 6);
        game.unlockScript.checkUnlock();
        Assert.Equal(20, game.unlockScript.UnlockEvents);
        Assert.Equal(1, PlayerPrefs.GetInt("P1"));
    }

    /// <summary>
    /// Saves a score for count jumps from level startLevel on, ten to a level.
    /// </summary>
    private static void Complete(int count, int startLevel)
    {
        // i / 10 picks the level and i % 10 + 1 the jump, so Complete(15, 2) writes L2J1–L2J10
        // then L3J1–L3J5, each with 100.
        for (int i = 0; i < count; i++)
        {
            PlayerPrefs.SetInt("L" + (startLevel + i / 10) + "J" + (i % 10 + 1), 100);
        }
    }

    /// <summary>
    /// Jumps, does slot 1's trick for a frame (75 points) and lands still on the finish with
    /// the ad clock at adclock, then waits for what follows.
    /// </summary>
    private void LandAfter(float adclock)
    {
        ReadyToLand();
        // Set before SetDown so the decision after landing sees it; 200 brings up the rate box,
        // while 0 leads to the result panel.
        game.adclock = adclock;
        Program.SetDown(game);
        // Fails here if the landing was refused, rather than later on a missing panel.
        Assert.True(game.JumpScript.isLanding);
        // 1.6 s covers the two 0.8 s waits between touchdown and the result.
        Host.Run(1.6f, 0.1f);
    }
}
