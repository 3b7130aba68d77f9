/*
 * Checks what the player sees: landscape and portrait twins swapping when the screen turns, the
 * game and menu cameras, title tweens and button sounds, play sounds and effects, ad and analytics
 * setup, and a few library components. O, Shown and GameUses look objects up by name in the scene.
 * Aspect changes the camera aspect and runs one frame so every aspect watcher reacts. Near
 * compares positions within a small tolerance, and Crash ends a jump early by striking the chest.
 */
using System.Linq;
using System.Reflection;
using DG.Tweening;
using Anima2D;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ViewTests : SceneTest
{
    /// <summary>
    /// Throws if the scene has no object by that name.
    /// </summary>
    private GameObject O(string name) => scene.objects[name];

    private MenuButtons Menu => scene.Get<MenuButtons>("MenuButtons");

    /// <summary>
    /// Strikes NeckChest at speed 12 one press into the jump, then runs a frame so the crash is
    /// handled and the crash panels open.
    /// </summary>
    private void Crash()
    {
        Press();
        Hit(game.JumpScript.NeckChest, 12f);
        Host.Frame();
    }

    /// <summary>
    /// Asserts that every named object's activeSelf equals shown.
    /// </summary>
    private void Shown(bool shown, params string[] names)
    {
        Assert.All(names, n => Assert.Equal(shown, O(n).activeSelf));
    }

    // Game uses the landscape ("") or portrait ("P") title, in-game panel and labels.
    private void GameUses(string side, string inGame)
    {
        Assert.Same(O("TitlePanel" + side), game.titlePanel);
        Assert.Same(O(inGame), game.inGamePanel);
        Assert.Same(O(inGame).GetComponent<CanvasGroup>(), game.inGamePanelCG);
        Assert.Equal(new[] { "Score", "Combo", "Multiplier" }.Select(n => scene.Get<Text>(n + "Label" + side)),
            new[] { game.scoreLabel, game.comboLabel, game.multiplierLabel });
        // Relies on the caller having set scoreMultiplier to 3 beforehand.
        Assert.Equal("3x", game.multiplierLabel.text);
    }

    private static void Near(Vector3 expected, Vector3 actual)
    {
        // Compares by distance so float drift under 0.001 passes, and names both vectors when it
        // fails.
        Assert.True((expected - actual).magnitude < 1e-3f, $"{expected} != {actual}");
    }

    private void Aspect(float aspect)
    {
        scene.camera.aspect = aspect;
        Host.Frame();
    }

    [Fact]
    public void TurningTheScreenSwapsEveryPanelToItsTwinAndKeepsTheOpenScreen()
    {
        // The aspect watcher is inactive until it is switched on here.
        O("AspectCheck").SetActive(true);
        CameraAspectCheck check = scene.Get<CameraAspectCheck>("AspectCheck");
        RectTransform bar = scene.Get<RectTransform>("TopBar");
        Transform cam = scene.camera.transform;
        // The bar's title hides below 1, so its threshold is raised.
        scene.Get<AspectShift>("TopBar").apectamounttoswitch = 1.6f;
        // With the threshold at 1.6, the bar sits at 60 below it and at 100 above.
        Aspect(1.5f);
        Assert.Equal(60f, bar.anchoredPosition.y);
        Aspect(1.8f);
        Assert.Equal(100f, bar.anchoredPosition.y);
        game.scoreMultiplier = 3f;
        // Level select is opened and moved to page 2 before the turn, so the test can check that
        // the open page carries over.
        Menu.MaintoLevel();
        Host.Run(0.6f, 0.1f);
        Menu.NextLevelPanel();
        Host.Run(0.3f, 0.1f);

        // In portrait at 0.6, the portrait level select and page 2 show, and the game points at
        // the portrait panels and labels. The camera moves to y 3, z -16 and keeps its x.
        Aspect(0.6f);
        Shown(false, "LevelSelect", "TitlePanelP");
        Shown(true, "LevelSelectP", "LevelPage2P");
        GameUses("P", "InGamePanelPortrait");
        Assert.True(check.isPortrait);
        Near(new Vector3(cam.localPosition.x, 3f, -16f), cam.localPosition);

        // Back in landscape at 1.5, every swap reverses and the camera returns to y 2, z -10.
        Aspect(1.5f);
        Shown(true, "LevelSelect", "LevelPage2");
        Shown(false, "LevelSelectP");
        GameUses("", "InGamePanel");
        Assert.False(check.isPortrait);
        Near(new Vector3(cam.localPosition.x, 2f, -10f), cam.localPosition);

        // A portrait tile fades the portrait level select.
        Aspect(0.6f);
        scene.Get<MenuLevelPanelP>("LevelPage2P").boxes[1].GetComponent<JumpPrefab>().StartLevelAtJump();
        Host.Run(0.6f, 0.1f);
        Assert.Equal(0f, O("LevelSelectP").GetComponent<CanvasGroup>().alpha);
        Shown(false, "LevelSelectP");
    }

    [Fact]
    public void InPlayPortraitTakesCrashAndInGamePanelsButASquareScreenKeepsThem()
    {
        O("AspectCheck").SetActive(true);
        StartJump(1, 2);
        Crash();
        // The in-game group is made non-interactable and the portrait group transparent, so the
        // swap's effect on both can be read afterwards.
        game.inGamePanelCG.interactable = false;
        game.inGamePanelCGP.alpha = 0f;
        // A square aspect of 1 is not portrait, so the landscape crash and in-game panels stay.
        Aspect(1f);
        Shown(true, "CrashPanelL", "InGamePanel");
        Assert.False(scene.Get<CameraAspectCheck>("AspectCheck").isPortrait);

        // At 0.6 both panels swap to their portrait twins. The portrait group shows at full alpha
        // but stays non-interactable, like the group it replaces.
        Aspect(0.6f);
        Shown(false, "CrashPanelL", "InGamePanel");
        Shown(true, "CrashPanel", "InGamePanelPortrait");
        Assert.Equal(1f, game.inGamePanelCGP.alpha);
        Assert.False(game.inGamePanelCGP.interactable);
    }

    [Fact]
    public void GameCameraFramesPlayerInterestAndConesAndFollowersKeepOffsets()
    {
        Transform cam = scene.camera.transform;
        Transform follower = O("SpawnFollower").transform;
        Transform spawn = O("L1J1Spawn").transform;
        Transform followCam = O("FollowCamera").transform;
        float x = cam.position.x;
        float sky = RenderSettings.skybox.GetFloat("_Rotation");
        Vector3 before = followCam.position;
        spawn.position += Vector3.right * 5f;
        Host.Frame();
        // One frame after the spawn moves: the menu camera steps 0.02, the skybox turns 0.25,
        // SpawnFollower keeps its (3, 2, 0) offset, the Tire sits at local y -0.2, and
        // FollowCamera moves a tenth of the way to (10, 4, -5).
        Assert.Equal(x + 0.02f, cam.position.x, 4);
        Assert.Equal(sky + 0.25f, RenderSettings.skybox.GetFloat("_Rotation"), 4);
        Assert.Equal(spawn.position + new Vector3(3f, 2f, 0f), follower.position);
        Assert.Equal(-0.2f, O("Tire").transform.localPosition.y, 4);
        Near(Vector3.Lerp(before, new Vector3(10f, 4f, -5f), 0.1f), followCam.position);
        // From 5.1 the camera steps back 0.02 to 5.08.
        cam.position = new Vector3(5.1f, cam.position.y, cam.position.z);
        Host.Frame();
        Assert.Equal(5.08f, cam.position.x, 4);

        // Character select, flagged as its button does, takes the menu camera to its spot.
        MenuCamera menuCamera = cam.GetComponent<MenuCamera>();
        menuCamera.charSelectSpot = new Vector3(0f, 1f, -6f);
        menuCamera.isOnCharacterSelect = true;
        // The menu camera reaches charSelectSpot within 1.5 s. Clearing the flag afterwards stops
        // it pulling there later in the test.
        Host.Run(1.5f);
        Near(menuCamera.charSelectSpot, cam.position);
        menuCamera.isOnCharacterSelect = false;

        StartJump(1, 2);
        Camera1 view = game.CameraScript;
        Vector3 p = view.player.transform.position;
        Vector3 from = cam.position;
        // Once a jump has started, the follower stays where it is put.
        follower.position = Vector3.zero;
        Host.Frame();
        // The target x is halfway between the player and 6, so a player at x 2 gives 4. Its z is
        // the player's z minus 10 minus camZadd at (x - 6) × 0.75, and the camera moves 3% of the
        // way there each frame.
        Assert.Equal((p.x + 6f) / 2f, view.NewSpot.x, 3);
        Assert.Equal(p.z - 10f - view.camZadd.Evaluate((p.x - 6f) * 0.75f), view.NewSpot.z, 3);
        Near(Vector3.Lerp(from, view.NewSpot, 0.03f), cam.position);
        Assert.Equal(Vector3.zero, follower.position);

        // Turning the front femur to 90° sets Butt's local z to 345 on the next frame.
        game.JumpScript.frontFemur.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
        Host.Frame();
        Assert.Equal(345f, game.JumpScript.lowerBody.transform.Find("Butt").localRotation.eulerAngles.z, 2);

        // In portrait at 0.625, the target z sits 2 further back than newZ.
        Aspect(0.625f);
        Host.Frame();
        Assert.Equal(view.newZ - 2f, view.NewSpot.z, 3);
        Aspect(1.5f);
        // After a crash the target takes the player's x directly, and its z uses 9 and camZadd at
        // |y|.
        Crash();
        p = view.player.transform.position;
        Assert.Equal(p.x, view.NewSpot.x);
        Assert.Equal(p.z - 9f - view.camZadd.Evaluate(Mathf.Abs(p.y)), view.NewSpot.z, 3);
    }

    [Fact]
    public void TitleEffectsTweenInAndEndInPlaceAndButtonsSound()
    {
        Transform sub = O("SubTitle").transform;
        Transform blink = O("Blink").transform;
        Transform play = O("PlayButton").transform;
        // After 0.1 s the subtitle is partway in, while Blink and PlayButton still wait at their
        // 600 offsets.
        Host.Run(0.1f);
        Assert.InRange(sub.localPosition.y, 1f, 599f);
        Assert.Equal(600f, blink.localPosition.x);
        Assert.Equal(-600f, play.localPosition.y);

        // By 1.5 s all three have reached 0 and the title is tilted 2°, while CharButton is still
        // scaling. Completing the tweens with id 14 brings CharButton to a scale of one.
        Host.Run(1.4f, 0.1f);
        Near(Vector3.zero, new Vector3(sub.localPosition.y, blink.localPosition.x, play.localPosition.y));
        Transform title = O("TitleText").transform;
        Assert.Equal(2f, title.localRotation.eulerAngles.z, 3);
        Assert.NotEqual(Vector3.one, O("CharButton").transform.localScale);
        DOTween.Complete(14);
        Assert.Equal(Vector3.one, O("CharButton").transform.localScale);

        // Earlier tweens are finished first, before the title is moved.
        DOTween.CompleteAll();
        title.localPosition = new Vector3(200f, 0f, 0f);
        // Re-enabling the title makes DropIn place it at movex, then tween it back over 0.6 s to
        // where it was.
        scene.Get<DropIn>("TitleText").movex = -300f;
        title.gameObject.SetActive(false);
        title.gameObject.SetActive(true);
        Assert.Equal(-300f, title.localPosition.x);
        Host.Run(0.6f, 0.1f);
        Assert.Equal(200f, title.localPosition.x);

        Transform centered = O("Centered").transform;
        centered.localPosition = new Vector3(50f, 50f, 0f);
        // Re-enabling Centered zeroes its local position.
        centered.gameObject.SetActive(false);
        centered.gameObject.SetActive(true);
        Assert.Equal(Vector3.zero, centered.localPosition);
        O("InPoint").transform.position = new Vector3(100f, 50f, 0f);
        O("TutorialComplete").SetActive(true);
        O("ClickSound").SetActive(true);
        // The play button moves TutorialComplete to InPoint's position within 0.52 s. It plays
        // whoosh on ClickSound and click on the button itself.
        scene.Get<Button>("PlayButton").onClick.Invoke();
        Host.Run(0.52f, 0.04f);
        Assert.Equal(new Vector3(100f, 50f, 0f), O("TutorialComplete").transform.position);
        Assert.Equal("whoosh", scene.Get<AudioSource>("ClickSound").played.Single().name);
        Assert.Equal("click", scene.Get<AudioSource>("PlayButton").played.Single().name);
        Assert.Equal("25", scene.Get<Text>("FpsLabel").text);
    }

    [Fact]
    public void PlayEffectsShowTheJumpSoundTheHitAndCleanUpAfterThemselves()
    {
        StartJump(1, 2);
        Host.Run(0.3f, 0.1f);
        // After 0.3 s the start label names the jump number.
        Assert.Equal("JUMP 2", scene.Get<TextMeshProUGUI>("JumpStartLabel").text);
        Sounds sounds = scene.Get<Sounds>("Audio1");
        Press();
        Release();
        // Take-off plays one whoosh; the crash then adds a mid-strength hit at volume 0.6 and a
        // grunt.
        Assert.StartsWith("whoosh", sounds.ManAudio1.played.Single().name);
        Crash();
        Assert.StartsWith("hitmid", sounds.ManAudio2.played.Last().name);
        Assert.Equal(0.6f, sounds.ManAudio2.volume, 4);
        Assert.StartsWith("gruntmid", sounds.ManAudio3.played.Last().name);

        // CrashNextLS is hidden while SkipButtonLS is active and shows again once it is turned
        // off.
        O("SkipButtonLS").SetActive(true);
        Shown(false, "CrashNextLS");
        O("SkipButtonLS").SetActive(false);
        Shown(true, "CrashNextLS");

        // A landing effect instance is still alive at 0.5 s and destroyed by 3 s, by which time
        // the start label is hidden too.
        GameObject effect = Object.Instantiate(game.landprefab);
        Host.Run(0.5f, 0.1f);
        Assert.True(effect);
        Host.Run(2.5f, 0.1f);
        Assert.False(effect);
        Shown(false, "JumpStartLabel");
    }

    [Fact]
    public void LaunchInitialisesAdsAndAnalyticsAndAdEventsReachTheGame()
    {
        // Clearing the three AppsFlyer fields shows that Launch sets them again.
        AppsFlyer.devKey = AppsFlyer.appId = AppsFlyer.callbackObject = null;
        Launch();
        Assert.True(Yodo1U3dAds.VideoIsReady());
        Assert.Equal("YOUR_APPSFLYER_DEV_KEY", AppsFlyer.devKey);
        Assert.Equal("YOUR_APP_ID", AppsFlyer.appId);
        Assert.Equal("AppsFlyerTrackerCallbacks", AppsFlyer.callbackObject);

        StartJump(1, 2);
        game.crashuipanel.SetActive(true);
        game.crashuipanel2.SetActive(true);
        // An interstitial hides both crash panels, and a rewarded video marks the reward.
        game.yodiscript.ShowInter();
        Shown(false, "CrashPanel", "CrashPanelL");
        game.yodiscript.ShowRewardedVid();
        Assert.True(game.yodiscript.GotRewarded);

        // With no ad ready nothing is shown or granted.
        Yodo1U3dAds.available = false;
        game.yodiscript.GotRewarded = false;
        // With ads unavailable the crash panel stays shown, and neither the reward nor inRWAd is
        // set.
        game.crashuipanel2.SetActive(true);
        game.yodiscript.ShowInter();
        game.yodiscript.ShowRewardedVid();
        Shown(true, "CrashPanelL");
        Assert.False(game.yodiscript.GotRewarded || game.yodiscript.inRWAd);
    }

    [Fact]
    public void LibraryPiecesReadWordsSpawnLabelsReadBackAssetsAndBlankRows()
    {
        TextMeshProUGUI text = scene.Get<TextMeshProUGUI>("Blink");
        text.text = "Flip the man";
        // Characters 5 to 7 of "Flip the man" are t, h and e.
        Assert.Equal("the", new TMP_WordInfo { textComponent = text, firstCharacterIndex = 5, lastCharacterIndex = 7 }.GetWord());

        Font font = new Font();
        GameObject bench = new GameObject("Bench");
        // The first Benchmark03 has no SpawnType set and makes three TextMeshPro labels. The
        // second, at type 1, makes two TextMesh labels with the given font and its material.
        bench.AddComponent<Benchmark03>().NumberOfNPC = 3;
        Benchmark03 legacy = bench.AddComponent<Benchmark03>();
        legacy.SpawnType = 1;
        legacy.NumberOfNPC = 2;
        legacy.TheFont = font;
        Host.Frame();
        // The spawned labels are found through the default Untagged tag and counted by component.
        GameObject[] made = GameObject.FindGameObjectsWithTag("Untagged");
        Assert.Equal(3, made.Select(g => g.GetComponent<TextMeshPro>())
            .Count(l => l != null && l.text == "@" && l.fontSize == 96f && l.alignment == TextAlignmentOptions.Center));
        Assert.Equal(2, made.Select(g => g.GetComponent<TextMesh>())
            .Count(m => m != null && m.text == "@" && m.font == font && m.GetComponent<Renderer>().sharedMaterial == font.material));

        SpriteMesh asset = new SpriteMesh();
        Sprite sprite = new Sprite();
        Mesh mesh = new Mesh();
        BindingFlags own = BindingFlags.NonPublic | BindingFlags.Instance;
        // The private backing fields are set through reflection, so the test can check that the
        // public sprite and sharedMesh properties return them.
        typeof(SpriteMesh).GetField("m_Sprite", own).SetValue(asset, sprite);
        typeof(SpriteMesh).GetField("m_SharedMesh", own).SetValue(asset, mesh);
        Assert.Same(sprite, asset.sprite);
        Assert.Same(mesh, asset.sharedMesh);

        CustomLeaderboardFiledsHolder1 row = scene.Get<CustomLeaderboardFiledsHolder1>("LeaderboardRow");
        row.rank.text = row.score.text = row.playerName.text = "1";
        // Disable blanks the rank, score and name texts.
        row.Disable();
        Assert.Equal(string.Empty, row.rank.text + row.score.text + row.playerName.text);
    }
}
