/*
 * Drives the title and level-select menus through MenuButtons and the level tiles and checks what
 * the player sees. Tile state is read from named children of each tile: its points text, its
 * timer, stars, lock and video offer. Saved scores in PlayerPrefs and the unlock start time set
 * what a page shows, and Host frames let the page refresh and the fades run. Scores of -1 read as
 * UNLOCKED, and the countdown for the first locked tile grows with each unlock.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    private MenuButtons Menu => scene.Get<MenuButtons>("MenuButtons");

    /// <summary>
    /// Boxes are indexed by the jump number itself, 1 to 10, not from 0.
    /// </summary>
    private GameObject Tile(int level, int jump) => scene.Get<MenuLevelPanelP>("LevelPage" + level).boxes[jump];

    private static string Points(GameObject tile) => tile.transform.Find("PointsLabel").GetComponent<Text>().text;

    private static bool Shows(GameObject tile, string part) => tile.transform.Find(part).gameObject.activeSelf;

    /// <summary>
    /// The Timer text must parse as a TimeSpan, for example 00:04:59, so a change of format breaks
    /// every countdown assert.
    /// </summary>
    private static TimeSpan Countdown(GameObject tile) =>
        TimeSpan.Parse(tile.transform.Find("Timer").GetComponent<TextMeshProUGUI>().text);

    [Fact]
    public void LaunchKeepsTheUnlockTimerAndMenuPlayersPumpAndComeBackToTheirPose()
    {
        // Launch has already saved the unlock start under PrefsTime as DateTime.ToBinary text,
        // within a minute of now. A relaunch with another saved value must restore it exactly.
        Assert.Equal(game.startUnlockTimer.ToBinary().ToString(), PlayerPrefs.GetString("PrefsTime"));
        Assert.True((DateTime.Now - game.startUnlockTimer).TotalMinutes < 1);
        DateTime saved = new DateTime(2020, 5, 17, 8, 30, 0);
        PlayerPrefs.SetString("PrefsTime", saved.ToBinary().ToString());
        Launch();
        Assert.Equal(saved, game.startUnlockTimer);

        Jump pushUp = scene.Get<Jump>("MenuPlayer1");
        Jump pushUp2 = scene.Get<Jump>("MenuPlayer2");
        Quaternion early = pushUp.frontForearm.targetRotation;
        Host.Run(0.4f);
        Assert.True(pushUp.frontForearm.targetRotation != early);
        // For unit quaternions a positive dot is cos(θ/2). Below 0.95 means a turn of more than
        // about 36 degrees from rest, and below 0.99 more than about 16 degrees.
        Assert.True(Quaternion.Dot(pushUp.frontForearm.targetRotation, Quaternion.identity) < 0.95f);
        Assert.True(Quaternion.Dot(pushUp2.frontForearm.targetRotation, Quaternion.identity) < 0.99f);

        StartJump(1, 2);
        Assert.False(pushUp.gameObject.activeSelf);
        // The poses are bent 50 degrees while the menu players are hidden. Home plus 0.3 seconds
        // of frames must bring them back to identity.
        pushUp.frontForearm.transform.localRotation = Quaternion.Euler(0f, 0f, 50f);
        pushUp2.backForearm.transform.localRotation = Quaternion.Euler(0f, 0f, 50f);
        pushUp2.frontCalf.transform.localRotation = Quaternion.Euler(0f, 0f, 50f);
        game.HomeButton();
        Host.Run(0.3f);
        Assert.True(pushUp.gameObject.activeSelf && pushUp2.gameObject.activeSelf);
        Assert.True(pushUp.frontForearm.transform.localRotation == Quaternion.identity);
        Assert.True(pushUp2.backForearm.transform.localRotation == Quaternion.identity);
        Assert.True(pushUp2.frontCalf.transform.localRotation == Quaternion.identity);
    }

    [Fact]
    public void FirstLaunchGoesStraightToTheTutorial()
    {
        FirstLaunch();

        Assert.Equal(1, game.Level);
        Assert.Equal(1, game.JumpNumber);
        Assert.Equal(scene.objects["L1J1Spawn"].transform.position, game.Player.transform.position);
        Assert.False(scene.objects["TitlePanel"].activeSelf);
        Assert.False(scene.objects["TitlePanelP"].activeSelf);
        Assert.True(scene.objects["InGamePanel"].activeSelf);
        Assert.True(game.tutpanel.activeSelf);
        Assert.False(scene.objects["MenuPlayer1"].activeSelf);
        // The -5 default tells a saved 0 apart from a missing key.
        Assert.Equal(0, PlayerPrefs.GetInt("L1J1", -5));
    }

    [Fact]
    public void TitleOpensTheLastLevelPageOrTheTutorialForANewPlayer()
    {
        // Two page turns from the title leave onLevelClassic at 3, and after going back to the
        // title the level button reopens page 3, not page 1.
        Menu.MaintoLevel();
        Menu.NextLevelPanel();
        Menu.NextLevelPanel();
        Host.Run(0.3f);
        Assert.False(scene.objects["TitlePanel"].activeSelf);
        Assert.Equal(3, Menu.onLevelClassic);

        Menu.PanelToMain();
        Host.Run(0.3f);
        Assert.True(scene.objects["TitlePanel"].activeSelf);
        Assert.False(scene.objects["LevelSelect"].activeSelf);

        Menu.MaintoLevel();
        Host.Run(0.3f);
        Assert.True(scene.objects["LevelSelect"].activeSelf);
        Assert.True(scene.objects["LevelPage3"].activeSelf);
        Assert.False(scene.objects["LevelPage1"].activeSelf);
        Assert.Equal(3, Menu.onLevelPanel);

        Menu.PanelToMain();
        Host.Run(0.3f);
        // With every pref deleted, the same button skips level select and starts level 1 jump 1
        // with the tutorial.
        PlayerPrefs.DeleteAll();
        Menu.MaintoLevel();
        Host.Run(0.3f);
        Assert.False(scene.objects["TitlePanel"].activeSelf);
        Assert.False(scene.objects["LevelSelect"].activeSelf);
        Assert.Equal(1, game.Level);
        Assert.Equal(1, game.JumpNumber);
        Assert.True(game.tutpanel.activeSelf);
        Assert.True(scene.objects["InGamePanel"].activeSelf);
    }

    [Fact]
    public void LevelPageLabelsItsTilesAndOffersTheVideoWhenTheCountdownRunsOut()
    {
        PlayerPrefs.SetInt("L1J1", 350);
        PlayerPrefs.SetInt("L2J1", -1);
        // With the unlock started 5 minutes ago, tile 3, the first one after the unplayed jump 2,
        // shows about 5 minutes left, so the first countdown is 10 minutes. levelKey names that
        // tile.
        game.startUnlockTimer = DateTime.Now.AddMinutes(-5);
        Menu.MaintoLevel();
        Host.Frame();

        Assert.Equal(10, scene.objects["LevelPage1"].GetComponentsInChildren<JumpPrefab>().Length);
        Assert.Equal("350 pts", Points(Tile(1, 1)));
        Assert.Equal("New", Points(Tile(1, 2)));
        Assert.True(Shows(Tile(1, 3), "Timer"));
        Assert.InRange(Countdown(Tile(1, 3)), TimeSpan.FromMinutes(4.9), TimeSpan.FromMinutes(5));
        Assert.Equal("L1J3", game.levelKey);

        // At 10.5 minutes the countdown is over: the video offer replaces the timer and the tile
        // button stays disabled.
        game.startUnlockTimer = DateTime.Now.AddMinutes(-10.5);
        Host.Frame();
        Assert.True(Shows(Tile(1, 3), "LevelUnlockVideo"));
        Assert.False(Shows(Tile(1, 3), "Timer"));
        Assert.False(Tile(1, 3).GetComponent<Button>().interactable);

        // The video opens the tile that offers it, not the unreached jump 2.
        game.yodiscript.ShowRewardedVidMenu();
        Host.Frame();
        Assert.Equal("UNLOCKED", Points(Tile(1, 3)));
        Assert.Equal("New", Points(Tile(1, 2)));

        // Level 2 jump 1 was saved as -1 before the page opened, and that value reads UNLOCKED.
        Menu.NextLevelPanel();
        Host.Frame();
        Assert.Equal("UNLOCKED", Points(Tile(2, 1)));
    }

    [Fact]
    public void LevelPagesWrapFromEightToOneAndFromOneToEight()
    {
        Menu.MaintoLevel();
        Host.Run(0.6f);

        // Back from page 1 wraps to 8 and next from 8 wraps to 1. After 0.3 seconds the shown page
        // sits at InPoint.
        Menu.BackLevelPanel();
        Host.Run(0.3f);
        Assert.Equal(8, Menu.onLevelPanel);
        Assert.Equal(8, Menu.onLevelClassic);
        Assert.True(scene.objects["LevelPage8"].activeSelf);
        Assert.False(scene.objects["LevelPage1"].activeSelf);

        Menu.NextLevelPanel();
        Host.Run(0.3f);
        Assert.Equal(1, Menu.onLevelPanel);
        Assert.True(scene.objects["LevelPage1"].activeSelf);
        Assert.False(scene.objects["LevelPage8"].activeSelf);
        Assert.Equal(scene.objects["InPoint"].transform.position, scene.objects["LevelPage1"].transform.position);
    }

    [Fact]
    public void TilesAfterAnUnplayedJumpAreLockedAndPlayedOnesShowPointsAndStars()
    {
        PlayerPrefs.SetInt("L1J1", 250);
        Menu.MaintoLevel();
        Host.Frame();

        GameObject played = Tile(1, 1);
        Assert.True(played.GetComponent<Button>().interactable);
        Assert.Equal("250 pts", Points(played));
        // 250 points earn the first two big stars, and the third place shows its small star
        // instead.
        Assert.True(Shows(played, "BigStar1") && Shows(played, "BigStar2"));
        Assert.False(Shows(played, "BigStar3"));
        Assert.True(Shows(played, "SmallStar3"));
        Assert.False(Shows(played, "lock"));

        Assert.Equal("New", Points(Tile(1, 2)));
        Assert.True(Tile(1, 2).GetComponent<Button>().interactable);
        for (int jump = 3; jump <= 10; jump++)
        {
            GameObject locked = Tile(1, jump);
            Assert.False(locked.GetComponent<Button>().interactable);
            Assert.True(Shows(locked, "lock") && Shows(locked, "fadedbox"));
            Assert.False(Shows(locked, "PointsLabel"));
            // Only the first locked tile, jump 3, carries the countdown.
            Assert.Equal(jump == 3, Shows(locked, "Timer"));
        }
    }

    [Fact]
    public void UnlockCountdownGrowsTenMinutesWithEachUnlock()
    {
        // The countdown is 10 minutes plus 10 per unlock. Started 15 minutes ago, 1 unlock leaves
        // 20 − 15 = 5 and 2 unlocks leave 30 − 15 = 15. With 0 unlocks, 15.5 minutes is past 10,
        // so the video shows.
        game.startUnlockTimer = DateTime.Now.AddMinutes(-15);
        game.howManyUnlocks = 1;
        Menu.MaintoLevel();
        Host.Frame();
        Assert.InRange(Countdown(Tile(1, 3)), TimeSpan.FromMinutes(4.9), TimeSpan.FromMinutes(5));

        game.howManyUnlocks = 2;
        Host.Frame();
        Assert.InRange(Countdown(Tile(1, 3)), TimeSpan.FromMinutes(14.9), TimeSpan.FromMinutes(15));
        Assert.False(Shows(Tile(1, 3), "LevelUnlockVideo"));

        game.startUnlockTimer = DateTime.Now.AddMinutes(-15.5);
        game.howManyUnlocks = 0;
        Host.Frame();
        Assert.True(Shows(Tile(1, 3), "LevelUnlockVideo"));
    }

    [Fact]
    public void StartingATileSetsUpItsJumpShowsItsLabelAndFadesThePanels()
    {
        // Jump 10 of level 1 is saved at 300, and the level 2 spawn is turned 180 degrees about y,
        // so the jumper must start facing left.
        PlayerPrefs.SetInt("L1J10", 300);
        scene.objects["L2J1Spawn"].transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        Menu.MaintoLevel();
        Menu.NextLevelPanel();
        Host.Run(0.3f);
        Tile(2, 1).GetComponent<JumpPrefab>().StartLevelAtJump();

        Assert.Equal(2, game.Level);
        Assert.Equal(1, game.JumpNumber);
        Assert.Equal(scene.objects["L2J1Spawn"].transform.position, game.Player.transform.position);
        Assert.False(game.JumpScript.facingRight);
        Assert.True(scene.objects["L2J1Finish"].activeSelf);
        Assert.True(scene.objects["InGamePanel"].activeSelf);
        TextMeshProUGUI label = scene.Get<TextMeshProUGUI>("JumpStartLabel");

        // At 0.3 seconds the label reads Level 2 with both panels mid-fade. By 0.56 level select
        // is hidden at alpha 0, and by 1.86 the label reads JUMP 1 with the game panel nearly
        // opaque.
        Host.Run(0.3f);
        Assert.Equal("Level 2", label.text);
        Assert.InRange(scene.Get<CanvasGroup>("LevelSelect").alpha, 0.01f, 0.99f);
        Assert.InRange(scene.Get<CanvasGroup>("InGamePanel").alpha, 0.01f, 0.99f);
        Host.Run(0.26f);
        Assert.False(scene.objects["LevelSelect"].activeSelf);
        Assert.Equal(0f, scene.Get<CanvasGroup>("LevelSelect").alpha);
        Host.Run(1.3f);
        Assert.Equal("JUMP 1", label.text);
        Assert.True(scene.Get<CanvasGroup>("InGamePanel").alpha > 0.9f);

        game.HomeButton();
        Host.Run(0.6f);
        Menu.MaintoLevel();
        Host.Frame();
        // Starting jump 3 afterwards shows JUMP 3 and faces right, so the earlier left turn does
        // not carry over.
        Tile(2, 3).GetComponent<JumpPrefab>().StartLevelAtJump();
        Host.Run(0.3f);
        Assert.Equal(3, game.JumpNumber);
        Assert.Equal("JUMP 3", label.text);
        Assert.True(game.JumpScript.facingRight);
    }
}
