/*
 * Drives arcade mode, the boost offer, settings, character select and the menu stats through the
 * shared scene, saving PlayerPrefs before each step that reads them. StartArcade walks the menu to
 * an arcade card and starts it at a chosen jump. Fly, FlyAndLand and Hit build a whole jump or a
 * strike on one body part out of the base input and collision calls. Each test then reads results
 * back from game fields, UI text and saved prefs, so the order of the save, launch and act calls
 * inside a test matters.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ModeTests : SceneTest
{
    /// <summary>
    /// Opens the arcade menu, steps back through the panels until the card for level is current,
    /// then starts it at jump. The loop only ends once BackLevelPanel reaches level, so level must
    /// be a page that stepping back can reach. One frame runs before the card is fetched and
    /// another after it starts, so callers read state after the switch has been processed.
    /// </summary>
    private ArcadeMenuLevelPanel StartArcade(int jump = 1, int level = 1)
    {
        MenuButtons menu = scene.Get<MenuButtons>("MenuButtons");
        menu.MaintoArcadeLevel();
        while (menu.onLevelPanel != level)
        {
            menu.BackLevelPanel();
        }

        Host.Frame();
        ArcadeMenuLevelPanel card = scene.Get<ArcadeMenuLevelPanel>("ArcadePage" + level);
        // Set before StartLevelAtJump; StartArcade(10) is how the level-complete test begins on
        // the tenth jump.
        card.jumpNumber = jump;
        card.StartLevelAtJump();
        Host.Frame();
        return card;
    }

    // Crouch, take off, tuck while the body turns backwards, ready to land.
    private void Fly(int degrees)
    {
        Press();
        Release();
        game.jumpclickeddown();
        Turn(degrees, 20f);
        Release();
    }

    /// <summary>
    /// Flies, sets the man down through Program.SetDown, then runs wait seconds so the landing and
    /// the panel that follows have been processed. The tests wait 1.5 s after a single flip and 1.9
    /// s after a double.
    /// </summary>
    private void FlyAndLand(int degrees, float wait)
    {
        Fly(degrees);
        Program.SetDown(game);
        Host.Run(wait);
    }

    /// <summary>
    /// Finds the body part by transform name under the jump rig and strikes it at speed. First
    /// throws if no child has that name, so part must match exactly, as Head, NeckChest, FrontFemur
    /// or BackCalf do.
    /// </summary>
    private void Hit(string part, float speed)
    {
        Hit(game.JumpScript.GetComponentsInChildren<Transform>().First(t => t.name == part).gameObject, speed);
    }

    [Fact]
    public void ArcadeCardStartsItsLevelAtFullHealthThatHitsLowerAndJumpsRestore()
    {
        // The card shows ALS1 as its score label and ALC1 as its completed count, so both must be
        // saved before the arcade menu opens.
        PlayerPrefs.SetInt("ALS1", 1100);
        PlayerPrefs.SetInt("ALC1", 4);
        ArcadeMenuLevelPanel card = StartArcade();

        Assert.True(card.arcadestartbutton.interactable);
        Assert.False(card.lockpic.activeSelf);
        // 1100 points earns the second big star but not the third.
        Assert.True(card.bigstar2.activeSelf);
        Assert.False(card.bigstar3.activeSelf);
        Assert.Equal("1100 pts", card.scorelabel.GetComponent<Text>().text);
        Assert.Equal("Completed: 4/10", card.completedlabel.GetComponent<Text>().text);
        Assert.Equal(1, game.gameMode);
        Assert.Equal(100f, game.health);

        Fly(0);
        // A head strike at 45 after a straight flight drops health below the starting 100.
        Hit("Head", 45f);
        float hurt = game.health;
        Assert.True(hurt < 100f);
        // After a 0.9 s wait, crashnextbutton and one frame leave the game ready for another
        // attempt, which FlyAndLand then lands with a full flip.
        Host.Run(0.9f);
        game.crashnextbutton();
        Host.Frame();
        FlyAndLand(360, 1.5f);

        // A landed flip gives back part of what the hit took, and the jump count moves from 1 to
        // 2.
        Assert.True(game.health > hurt);
        Assert.Equal(2, game.JumpNumber);

        // The same flight again banks the same score at the raised multiplier, without the first.
        float first = game.levelArcadeScore;
        FlyAndLand(360, 1.5f);
        Assert.Equal(first * 2.5f, game.levelArcadeScore, 2);
    }

    [Fact]
    public void ArcadeCardsStayLockedUntilTheirFirstJumpScoresAboveFifty()
    {
        // 50 is not above the bar and 51 is, so level 2 stays locked and level 3 opens; level 4
        // has no saved jump and stays locked.
        PlayerPrefs.SetInt("L2J1", 50);
        PlayerPrefs.SetInt("L3J1", 51);
        MenuButtons menu = scene.Get<MenuButtons>("MenuButtons");
        menu.MaintoArcadeLevel();
        // NextLevelPanel runs before each Get, so the cards are fetched in order for pages 2, 3
        // and 4.
        ArcadeMenuLevelPanel[] cards = new[] { 2, 3, 4 }.Select(n =>
        {
            menu.NextLevelPanel();
            return scene.Get<ArcadeMenuLevelPanel>("ArcadePage" + n);
        }).ToArray();

        Assert.Equal(new[] { false, true, false }, cards.Select(c => c.arcadestartbutton.interactable));
        Assert.Equal(new[] { true, false, true }, cards.Select(c => c.lockpic.activeSelf));
        Assert.Equal(0.33f, cards[0].fadedbox.GetComponent<CanvasGroup>().alpha);

        // Turned to portrait, the arcade pages go on and are remembered as arcade pages.
        scene.camera.aspect = 0.6f;
        Host.Frame();
        menu.NextLevelPanel();
        // Three steps from page 1 plus one more in portrait give an arcade index of 5, while the
        // classic index stays at 1.
        Assert.Equal((5, 1), (menu.onLevelArcade, menu.onLevelClassic));
    }

    [Fact]
    public void ArcadeHitsCostCappedHealthAndEmptyHealthEndsInAGameOverThatReplaysTheLevel()
    {
        StartArcade();
        Fly(0);
        // The first head strike at 45 costs 10, taking health from 100 to 90.
        Hit("Head", 45f);
        Assert.Equal(90f, game.health);
        float health = game.health;
        // Each part has its own cap. Counting from 90: a second head strike costs 10 (80),
        // NeckChest at 15 costs 5 (75), FrontFemur at 45 costs 5 (70) and BackCalf at 12 costs 3
        // (67).
        Hit("Head", 45f);
        Assert.Equal(health - 10f, game.health);
        Hit("NeckChest", 15f);
        Assert.Equal(health - 15f, game.health);
        Hit("FrontFemur", 45f);
        Assert.Equal(health - 20f, game.health);
        Hit("BackCalf", 12f);
        Assert.Equal(health - 23f, game.health);
        // From 67, eight 10-point strikes would remove 80, so health must stop at 0 rather than go
        // negative.
        for (int i = 0; i < 8; i++)
        {
            Hit("Head", 45f);
        }

        Assert.Equal(0f, game.health);

        // Going on from the crash with no health left opens the arcade game-over panel within 0.6
        // s, titled Game Over with a Play Again button.
        game.crashnextbutton();
        Host.Run(0.6f);
        GameOverArcadePanel1 over = game.GameOverPanelScript;
        Assert.True(over.gameObject.activeSelf);
        Assert.Equal("Game Over", over.PanelTitle.text);
        Assert.Equal("Play Again", over.ButtonLabel.text);

        // Play Again restarts the same level from jump 1 at full health.
        game.NextButtonFromArcadeGameover();
        Assert.Equal(1, game.Level);
        Assert.Equal(1, game.JumpNumber);
        Assert.Equal(100f, game.health);
    }

    [Fact]
    public void CompletingArcadeJumpTenShowsLevelCompleteStoresTheLevelAndNextOpensTheNextLevel()
    {
        // Starts on the last jump of level 1, so one double flip (720) and a landing finish the
        // level.
        StartArcade(10);
        FlyAndLand(720, 1.9f);

        GameOverArcadePanel1 over = game.GameOverPanelScript;
        Assert.True(over.gameObject.activeSelf);
        Assert.Equal("Level Complete", over.PanelTitle.text);
        Assert.Equal("Next Level", over.ButtonLabel.text);
        // The banked score is rounded and must fall in 450–1049, which earns one high star and not
        // two. The same value is saved as ALS1, and ALC1 becomes 10.
        int score = Mathf.RoundToInt(game.levelArcadeScore);
        Assert.InRange(score, 450, 1049);
        Assert.Equal(score.ToString(), over.HighHighScore.text);
        Assert.True(over.HighStar1.gameObject.activeSelf);
        Assert.False(over.HighStar2.gameObject.activeSelf);
        Assert.Equal(score, PlayerPrefs.GetInt("ALS1"));
        Assert.Equal(10, PlayerPrefs.GetInt("ALC1"));
        Assert.Equal(100f, game.health);

        // Next Level moves to level 2, restarts at jump 1 and clears the banked arcade score.
        game.NextButtonFromArcadeGameover();
        Assert.Equal(2, game.Level);
        Assert.Equal(1, game.JumpNumber);
        Assert.Equal(0f, game.levelArcadeScore);

        // Winning level 8 goes on to level 1.
        game.HomeButton();
        // HomeButton and a second's wait return to the menu, so StartArcade can walk to card 8.
        Host.Run(1f);
        StartArcade(10, 8);
        FlyAndLand(720, 1.9f);
        game.NextButtonFromArcadeGameover();
        Assert.Equal(1, game.Level);
    }

    [Fact]
    public void BoostVideoRaisesTheNextMultiplierByOne()
    {
        // boostbuttonrandom 1 makes the gate's draw always offer the boost, so the button appears
        // after the landing.
        scene.Get<boostgate>("BoostGate").boostbuttonrandom = 1f;
        StartJump(1, 2);
        FlyAndLand(360, 1.5f);

        GameObject boost = scene.objects["BoostButton"];
        Assert.True(boost.activeSelf);
        Assert.Equal("2X", scene.Get<TextMeshProUGUI>("BoostMultiplier").text);

        // Pressing the boost hides it and sets the landed panel's next-multiplier text to 2X. Next
        // then applies it, giving a multiplier of 2 on jump 3.
        boost.GetComponent<boostbuttonscript>().buttondown();
        Host.Frame();
        Assert.Equal("2X", game.LandedPanelScript.NextMultiplierButton.text);
        Assert.False(boost.activeSelf);

        game.NextButtonFromSuccessPanel();
        Assert.Equal(2f, game.scoreMultiplier);
        Assert.Equal(3, game.JumpNumber);
    }

    [Fact]
    public void BoostIsNotOfferedWithoutAReadyVideoOrWhenTheDrawMisses()
    {
        boostgate gate = scene.Get<boostgate>("BoostGate");
        gate.boostbuttonrandom = 1f;
        // First blocker: the draw would hit but no video is ready, so the landing goes straight to
        // the leaderboard with no boost button.
        Yodo1U3dAds.available = false;
        StartJump(1, 2);
        FlyAndLand(360, 1.5f);
        Assert.True(game.leaderboardPanel.activeSelf);
        Assert.False(gate.buttongo.activeSelf);

        Yodo1U3dAds.available = true;
        // Second blocker: a video is ready but the draw is 0. Disabling and re-enabling the gate
        // makes it decide again, and the button stays hidden.
        gate.boostbuttonrandom = 0f;
        gate.gameObject.SetActive(false);
        gate.gameObject.SetActive(true);
        Assert.False(gate.buttongo.activeSelf);
    }

    [Fact]
    public void SettingsShowAndSetVolumesAndSaveTheControlScheme()
    {
        // Only the music volume is saved before the first Launch, so the effects mixer value is
        // left unset.
        PlayerPrefs.SetFloat("musicvolumeprefs", 0.5f);
        Launch();
        // Music saved alone leaves the effects at the mixer's own level.
        Assert.False(game.mixer.GetFloat("FXXVolume", out _));
        // With the effects volume saved too, a second launch opens the sliders at both saved
        // values, with tap-and-hold selected rather than four-tap.
        PlayerPrefs.SetFloat("fxvolumeprefs", 0.25f);
        Launch();
        game.SettingsButtonOnLevelSelect();
        SettingsPanel settings = scene.Get<SettingsPanel>("Settings");
        Assert.True(settings.gameObject.activeSelf);
        Assert.Equal(0.5f, settings.musicvolume.value, 3);
        Assert.Equal(0.25f, settings.fxvolume.value, 3);
        Assert.True(settings.tapandhold.isOn);
        Assert.False(settings.tap4.isOn);

        settings.musicvolume.value = 0.1f;
        settings.OnChangeMusicSlider();
        settings.fxvolume.value = 0f;
        settings.OnChangeFxSlider();
        // Slider changes go to the mixer and to prefs: 0.1 reads back as -20 dB for music, and 0
        // as -80 for effects.
        game.mixer.GetFloat("MusicVolume", out float music);
        game.mixer.GetFloat("FXXVolume", out float fx);
        Assert.Equal(-20f, music, 3);
        Assert.Equal(-80f, fx);
        Assert.Equal(0.1f, PlayerPrefs.GetFloat("musicvolumeprefs"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("fxvolumeprefs"));

        // The four-tap toggle switches to the old controls at once and saves 0; the popup's yes
        // then turns new controls back on and saves 1.
        settings.onTap4Toggle();
        Assert.False(game.isNewControls);
        Assert.Equal(0, PlayerPrefs.GetInt("isNewControls"));
        scene.Get<ControlsPopUp>("ControlsPopUp").yesSet();
        Assert.True(game.isNewControls);
        Assert.Equal(1, PlayerPrefs.GetInt("isNewControls"));

        // Done closes the settings panel once its 0.3 s exit has run.
        game.DoneButtonFromSettings();
        Host.Run(0.3f);
        Assert.False(settings.gameObject.activeSelf);
    }

    [Fact]
    public void CharacterSelectWrapsBothWaysAndDoneSavesTheCharacter()
    {
        // P1 set to 1 makes the character button pulse.
        PlayerPrefs.SetInt("P1", 1);
        Assert.True(scene.objects["CharButtonPulse"].activeSelf);
        scene.Get<Button>("CharButton").onClick.Invoke();
        scene.Get<charselectbutton>("CharButton").OpenCharSelect();
        Host.Frame();
        CharSelectPanelScript select = scene.Get<CharSelectPanelScript>("CharSelectL");
        Assert.All(select.players, p => Assert.True(p.activeInHierarchy));
        Assert.Equal("Flip", select.text1.text);

        // There are two characters. Right from Flip (0) gives Flop (1), right again wraps to 0,
        // and left from 0 wraps back to 1.
        select.RightButton();
        Assert.Equal("Flop", select.text1.text);
        Assert.True(select.donebutton1.interactable);
        select.RightButton();
        Assert.Equal(0, select.onNum);
        select.LeftButton();
        Assert.Equal(1, select.onNum);

        // Done saves onNum 1 as playerchar and hides the panel after 0.3 s. It also destroys the
        // character models, so each entry compares equal to null.
        select.donebutton();
        Host.Run(0.3f);
        Assert.Equal(1, PlayerPrefs.GetInt("playerchar"));
        Assert.Equal(1, game.playerchar);
        Assert.False(select.gameObject.activeSelf);
        Assert.All(select.players, p => Assert.True(p == null));

        // Once a character has been chosen, a relaunch no longer shows the pulse.
        Launch();
        Assert.False(scene.objects["CharButtonPulse"].activeSelf);
    }

    [Fact]
    public void LockedCharacterShowsItsJumpCountAndKeepsDoneDisabled()
    {
        // P1 is not saved here, so the second character is locked.
        scene.Get<charselectbutton>("CharButton").OpenCharSelect();
        Host.Frame();
        CharSelectPanelScript select = scene.Get<CharSelectPanelScript>("CharSelectL");
        select.RightButton();
        Host.Run(0.5f);

        Assert.False(select.donebutton1.interactable);
        // The lock text counts completed jumps against 20, and the lock image fades to 0.8 alpha
        // within the 0.5 s run.
        Assert.Equal("1/20 jumps completed", select.locktext.text);
        Assert.Equal(0.8f, select.lock1.color.a, 2);

        // Going back to the unlocked first character re-enables Done.
        select.LeftButton();
        Assert.True(select.donebutton1.interactable);
    }

    [Fact]
    public void MenuStatsShowRecordsAndRatingAndResetClearProgress()
    {
        // Stats read these prefs at launch, so they must be saved before Launch.
        PlayerPrefs.SetInt("OverallHighScore", 1234);
        PlayerPrefs.SetString("OverallHighScoreLevel", "L2J3");
        PlayerPrefs.SetFloat("OverallHighMultiplier", 3.5f);
        PlayerPrefs.SetInt("Flips", 8);
        PlayerPrefs.SetInt("Flops", 4);
        Launch();
        menustats stats = scene.Get<menustats>("Stats");
        // The score and level are joined by a space, the multiplier gets an X suffix, and flips
        // and flops are shown as 8/4.
        Assert.Equal("1234 L2J3", stats.overallhighscorelabel.text);
        Assert.Equal("3.5X", stats.overallhighmultiplierlabel.text);
        Assert.Equal("8/4", stats.flipflopratiolabel.text);
        Assert.True(scene.objects["RateButton"].activeSelf);
        Assert.False(scene.objects["AdFreeButton"].activeSelf);

        // RateLinker leaves a store link in Application.lastURL, and a relaunch afterwards hides
        // the rate button.
        scene.Get<RateLink>("Stats").RateLinker();
        Assert.Contains("play.google.com/store/apps", Application.lastURL);
        Launch();
        Assert.False(scene.objects["RateButton"].activeSelf);

        game.RateBox.SetActive(true);
        // Later still counts as a rate click: it saves RateClicked 1, closes the box and shows the
        // leaderboard within 0.8 s.
        game.RateBox.GetComponent<ratebox>().onLaterClick();
        Host.Run(0.8f);
        Assert.Equal(1, PlayerPrefs.GetInt("RateClicked"));
        Assert.False(game.RateBox.activeSelf);
        Assert.True(game.leaderboardPanel.activeSelf);

        debugsettings debug = scene.Get<debugsettings>("Debug");
        debug.gameObject.SetActive(true);
        Assert.Equal("0.5", debug.text1.text);
        Assert.Equal("120", debug.text2.text);

        // Reset removes the per-jump and overall high-score keys outright, so HasKey is false for
        // both.
        game.ResestScoresButton();
        Assert.False(PlayerPrefs.HasKey("L1J1"));
        Assert.False(PlayerPrefs.HasKey("OverallHighScore"));
    }
}
