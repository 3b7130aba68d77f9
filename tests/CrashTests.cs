/*
 * Plays jumps through the shared scene fixture and checks crashes, off-finish landings, the crash
 * and in-game buttons, the tutorial and the how-to panel. Each test drives touches and collisions
 * by hand and then advances frames with Host, so that destruction and timed work have run before
 * the asserts. Crash and LandOffFinish build the two outcomes most tests start from: a fall on the
 * chest, and a landing at rest away from the finish.
 */
using UnityEngine;
using Xunit;

public class CrashTests : SceneTest
{
    // Takes off and hits the ground chest first at 12.
    private void Crash()
    {
        Press();
        Release();
        Hit(game.JumpScript.NeckChest, 12f);
        // One frame after the chest hit is enough for the crash panel to be up, as the crash test
        // asserts, so callers can press crash next right away.
        Host.Frame();
    }

    // Lands on its feet and stops, away from the finish.
    private void LandOffFinish()
    {
        // Every rigidbody under the jumper is zeroed first, so the foot touches down with the body
        // already still.
        foreach (Rigidbody part in game.JumpScript.GetComponentsInChildren<Rigidbody>())
        {
            part.velocity = Vector3.zero;
        }

        GameObject foot = game.JumpScript.backFoot.gameObject;
        // The collision is built by hand against the Crate, with a downward normal at the foot's
        // own position, and is sent straight to the foot with no physics step.
        Host.Send(foot, "OnCollisionEnter", new Collision(scene.objects["Crate"], Vector3.down, foot.transform.position));
    }

    [Fact]
    public void StoppingOffTheFinishRespawnsTheJumpWithObjectsReset()
    {
        StartJump(1, 2);
        GameObject crate = scene.objects["Crate"], cone = scene.objects["Cone1"], first = game.Player;
        Vector3 crateAt = crate.transform.position, coneAt = cone.transform.position;
        ReadyToLand();
        // The crate and cone are pushed and the cone is turned 90 degrees about z, so the asserts
        // after the frame pass only if the respawn puts them back.
        crate.transform.position += new Vector3(3f, -1f, 0f);
        cone.transform.position += Vector3.right;
        cone.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
        LandOffFinish();
        Assert.True(game.JumpScript.isLanding);
        Host.Frame();

        // A destroyed GameObject converts to false, so this checks that the first jumper is gone.
        // Step 0 and one jump in this jump describe its replacement.
        Assert.False(first);
        Assert.Equal(0, game.JumpScript.step);
        Assert.Equal(1, game.jumpsinjump);
        Assert.Equal(crateAt, crate.transform.position);
        Assert.Equal(coneAt, cone.transform.position);
        Assert.Equal(0f, cone.transform.rotation.eulerAngles.z, 3);
    }

    [Fact]
    public void CrashShowsPanelShakeBloodAndSoundsThenAnInterstitialOnceTheAdClockIsUp()
    {
        StartJump(1, 2);
        Press();
        Release();
        // The shake is checked on the camera's parent, whose position is saved before the hit and
        // must differ one frame after it.
        Transform rig = game.CameraScript.transform.parent;
        Vector3 rigAt = rig.position;
        Sounds sounds = scene.Get<Sounds>("Audio1");
        GameObject chest = game.JumpScript.NeckChest, crashed = game.Player;
        Hit(chest, 12f);
        Host.Frame();

        Assert.True(game.JumpScript.isCrashing);
        Assert.True(game.crashuipanel2.activeSelf);
        Assert.False(game.crashuipanel.activeSelf);
        Assert.NotEqual(rigAt, rig.position);
        Assert.Equal(0.6f, chest.GetComponentInChildren<ParticleSystem>().startSpeed, 3);
        Assert.Contains(sounds.ManAudio2.played, c => c.name.StartsWith("hitmid"));
        Assert.Contains(sounds.ManAudio3.played, c => c.name.StartsWith("gruntmid"));
        Assert.Equal(1, PlayerPrefs.GetInt("Flops"));

        // With the ad clock forced to 130, the next press leads within one frame to the clock back
        // near 0, the panel closed and a new jumper at step 0.
        game.adclock = 130f;
        game.crashnextbutton();
        Host.Frame();
        Assert.Equal(0f, game.adclock, 1);
        Assert.False(game.crashuipanel2.activeSelf);
        Assert.False(crashed);
        Assert.Equal(0, game.JumpScript.step);
    }

    [Fact]
    public void SkipButtonAfterFourCrashesAndItsVideoMovesOnToTheFirstUnreachedJump()
    {
        StartJump(1, 2);
        // Both skip buttons must stay hidden before each of the first four crashes and appear only
        // after the fourth press of crash next.
        for (int tries = 1; tries <= 4; tries++)
        {
            Assert.False(game.skipbutton.activeSelf);
            Crash();
            game.crashnextbutton();
        }

        Assert.True(game.skipbutton.activeSelf && game.skipbuttonLS.activeSelf);
        game.yodiscript.ShowRewardedVid();
        // Before any frame, jump 3 of level 1 is already saved as -1, the value a level tile shows
        // as UNLOCKED. The next frame then moves play to jump 3 and sets the ad clock to 60.
        Assert.Equal(-1, PlayerPrefs.GetInt("L1J3"));
        Host.Frame();

        Assert.Equal(3, game.JumpNumber);
        Assert.False(game.yodiscript.GotRewarded);
        Assert.Equal(60f, game.adclock, 1);
        Assert.False(game.skipbutton.activeSelf);
        Assert.False(game.crashuipanel2.activeSelf);
    }

    [Fact]
    public void InGameButtonsStepThroughReachedJumpsRetryTurnAndGoHome()
    {
        StartJump(1, 3);
        // On jump 3, the furthest one set up here, forward is disabled. After going back to jump 2
        // it is enabled again, and two presses of Next stop at 3.
        game.ButtonCheckForward();
        Assert.False(game.ForwardJumpButton.interactable);
        game.BackButton();
        Assert.Equal(2, game.JumpNumber);
        game.ButtonCheckForward();
        Assert.True(game.ForwardJumpButton.interactable);
        game.NextButton();
        game.NextButton();
        Assert.Equal(3, game.JumpNumber);

        game.scoreMultiplier = 1.5f;
        GameObject before = game.Player;
        // Retry is pressed twice before a single frame. The old jumper must still be gone and the
        // multiplier back at 1.
        game.ResetJumpButton();
        game.ResetJumpButton();
        Host.Frame();
        Assert.False(before);
        Assert.Equal(1f, game.scoreMultiplier);

        // Each turn mirrors the chest about y: 180 degrees facing left, 0 facing right again.
        game.SwitchPlayerDirection();
        Assert.False(game.JumpScript.facingRight);
        Assert.Equal(180f, game.JumpScript.NeckChest.transform.eulerAngles.y, 1);
        game.SwitchPlayerDirection();
        Assert.True(game.JumpScript.facingRight);
        Assert.Equal(0f, game.JumpScript.NeckChest.transform.eulerAngles.y, 1);

        Crash();
        game.HomeButton();
        // Home needs 0.3 seconds of frames before the title is up and the menu camera has taken
        // over from the game camera.
        Host.Run(0.3f);
        Assert.True(game.titlePanel.activeSelf);
        Assert.False(game.crashuipanel.activeSelf || game.crashuipanel2.activeSelf);
        Assert.False(game.Player);
        Assert.True(game.CameraScript.GetComponent<MenuCamera>().enabled);
        Assert.False(game.CameraScript.enabled);
    }

    [Fact]
    public void BackAndNextWrapAcrossLevelsAndBackFromTheFirstJumpReplaysIt()
    {
        // Back from level 2 jump 1 goes to level 1 jump 10, and Next returns. From level 8 jump
        // 10, Next wraps to level 1 jump 1.
        StartJump(2, 1);
        game.BackButton();
        Assert.Equal((1, 10), (game.Level, game.JumpNumber));
        game.NextButton();
        Assert.Equal((2, 1), (game.Level, game.JumpNumber));

        StartJump(8, 10);
        game.NextButton();
        Assert.Equal((1, 1), (game.Level, game.JumpNumber));
        GameObject before = game.Player;
        // Back on the very first jump stays on 1, 1 and only replaces the jumper.
        game.BackButton();
        Host.Frame();
        Assert.Equal((1, 1), (game.Level, game.JumpNumber));
        Assert.False(before);
    }

    [Fact]
    public void TutorialFreezesTimeAtEachPromptAndFollowsTheFourInputs()
    {
        StartJump(1, 1);
        Tutorial tut = game.tutscript;
        Assert.True(game.tutpanel.activeSelf);
        Assert.Equal("Touch & Hold to START YOUR CROUCH", tut.touchreleaselabelLS.text);

        // Sends one touch, then runs frames until time stops, capped at 50 frames so that a prompt
        // that never pauses fails the asserts instead of looping forever. Returns the new text of
        // touchreleaselabelLS.
        string Prompt(bool down, int step, float wait)
        {
            if (down)
            {
                tut.downevent();
            }
            else
            {
                tut.upevent();
            }

            int frames = 0;
            do
            {
                Host.Frame();
            }
            while (Time.timeScale > 0f && ++frames < 50);

            Assert.Equal(step, game.JumpScript.step);
            Assert.Equal(0f, Time.timeScale);
            // The pause must come within 0.05 seconds after the prompt's own time on the tutorial
            // timer.
            Assert.InRange(tut.timer, wait, wait + 0.05f);
            Assert.Equal(string.Empty, tut.touchreleaselabel.text);
            return tut.touchreleaselabelLS.text;
        }

        Assert.Equal("Release to JUMP", Prompt(true, 1, tut.time1));
        Assert.Equal("Touch and Hold to FLIP", Prompt(false, 2, tut.time2));
        Assert.Equal("Release to get READY TO LAND", Prompt(true, 3, tut.time3));
        // The last release brings no pause: two frames later the jumper is at step 4 with time
        // back at 1, and the success label shows only after Program.SetDown.
        tut.upevent();
        Host.Frame();
        Host.Frame();
        Assert.Equal(4, game.JumpScript.step);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(tut.successlabel.activeSelf);
        Program.SetDown(game);
        Host.Frame();
        Assert.True(tut.successlabel.activeSelf);
    }

    [Fact]
    public void TutorialReopensAfterMoreThanEightMissesOnJumpTwo()
    {
        // With jump 3 already saved at 100, the tutorial must stay closed through eight crashes on
        // jump 2 and open after the ninth, with the jump count reset to 0.
        PlayerPrefs.SetInt("L1J3", 100);
        StartJump(1, 2);
        for (int tries = 1; tries <= 9; tries++)
        {
            Assert.False(game.tutpanel.activeSelf);
            Crash();
            game.crashnextbutton();
        }

        Assert.True(game.tutpanel.activeSelf);
        Assert.Equal(0, game.jumpsinjump);
        Assert.Equal("Touch & Hold to START YOUR CROUCH", game.tutscript.touchreleaselabelLS.text);
    }

    [Fact]
    public void HowToPanelShowsTheWordingOfTheControlsAndGlidesIn()
    {
        HowToMonolith how = game.monolithScript;
        // With the old controls the taptapword object shows. The panel, placed at x 500, must
        // reach monoSpot's position (0, 20, 0) within 2.05 seconds.
        game.isNewControls = false;
        game.monolith.transform.position = new Vector3(500f, 0f, 0f);
        how.monoSpot.transform.position = new Vector3(0f, 20f, 0f);
        game.monolith.SetActive(true);
        Assert.True(how.taptapword.activeSelf);
        Assert.False(how.tapholdwords.activeSelf);
        Host.Run(2.05f);
        Assert.Equal(new Vector3(0f, 20f, 0f), game.monolith.transform.position);

        game.disableMonolith();
        // After disableMonolith, reopening with the new controls swaps which wording object is
        // active.
        game.isNewControls = true;
        game.monolith.SetActive(true);
        Assert.True(how.tapholdwords.activeSelf);
        Assert.False(how.taptapword.activeSelf);
    }

    [Fact]
    public void WithoutAnAdCrashNextRespawnsAtOnceAndOffersNoSkip()
    {
        // With no ad, one crash takes three jumps in this jump to four, the ad clock keeps
        // counting past 130 instead of resetting, and no fade or skip button appears.
        Yodo1U3dAds.available = false;
        StartJump(1, 2);
        game.jumpsinjump = 3;
        GameObject crashed = game.Player;
        Crash();
        game.adclock = 130f;
        game.crashnextbutton();
        Host.Frame();

        Assert.False(crashed);
        Assert.True(game.adclock > 130f);
        Assert.False(game.blackfadeimage.gameObject.activeSelf);
        Assert.False(game.skipbutton.activeSelf || game.skipbuttonLS.activeSelf);
        Assert.Equal(4, game.jumpsinjump);
    }

    [Fact]
    public void HitsWhileStandingOrLandingDoNotCrash()
    {
        StartJump(1, 2);
        // A head hit while standing and a chest hit after landing must both leave isCrashing
        // false, even before the frame, and record no flop.
        Hit(game.JumpScript.head.gameObject, 12f);
        ReadyToLand();
        LandOffFinish();
        Hit(game.JumpScript.NeckChest, 12f);
        Assert.False(game.JumpScript.isCrashing);
        Host.Frame();

        Assert.False(game.crashuipanel.activeSelf || game.crashuipanel2.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Flops"));
    }
}
