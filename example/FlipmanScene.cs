/*
 * Builds one fixed scene graph entirely in code and wires the scripts' public fields to each
 * other. Load resets Host, registers a callback under the scene name and loads it; the callback
 * runs Build, which calls the Build steps in a fixed order because later steps read what earlier
 * ones left in fields and in the objects dictionary. Every object is made through Obj, which
 * records it by name, so later steps and Get look things up by name, and the last object built
 * under a name wins. FillEmptyFields runs last and gives every script outside a recorded prefab a
 * new object in each public engine-typed field still null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the "Flipman" scene in code, as the engine would read it from the scene file: only the
/// objects the scripts reach, their public fields filled as the scene fills them. Load registers
/// the builder and loads the scene; the last built scene is Current.
/// </summary>
public class FlipmanScene
{
    /// <summary>
    /// Set only inside the callback registered in Load, when Build finishes, so it holds the most
    /// recently built scene.
    /// </summary>
    public static FlipmanScene Current;

    /// <summary>
    /// The Game on "_manager", created first in Build; nearly every later step hands it to some
    /// script's field.
    /// </summary>
    public Game game;
    public Camera camera;
    /// <summary>
    /// Every object made through Obj, keyed by its name. Names repeat (each ragdoll's parts, both
    /// tile prefabs' children, preview children), and a repeated name replaces the earlier entry.
    /// </summary>
    public readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

    /// <summary>
    /// The objects handed to Prefab. FillEmptyFields skips any object whose root is in this set.
    /// </summary>
    private readonly HashSet<GameObject> prefabs = new HashSet<GameObject>();
    /// <summary>
    /// The AudioSource on "Music". It must exist before BuildTilePrefab and BuildMenus, which give
    /// it to JumpPrefab, MenuButtons and the arcade cards.
    /// </summary>
    private AudioSource music;
    private AudioMixer mixer;
    private GameObject tilePrefab;
    private GameObject tilePrefabP;
    /// <summary>
    /// Default parent for Ui. It stays null until Build creates "Canvas" just before BuildPanels,
    /// so Ui calls made earlier would get no parent.
    /// </summary>
    private Transform canvas;

    /// <summary>
    /// Points PlayerPrefs at prefsFile, then builds and loads the scene on a fresh engine.
    /// </summary>
    public static FlipmanScene Load(string prefsFile)
    {
        // Runs before the scene is registered or loaded, so the reset cannot discard the
        // registration.
        Host.Reset(prefsFile);
        // The lambda assigns Current, so Load returns Current as it stands once LoadScene returns.
        Host.RegisterScene("Flipman", () => Current = new FlipmanScene().Build());
        SceneManager.LoadScene("Flipman");
        return Current;
    }

    /// <summary>
    /// The component T on the object built under that name.
    /// </summary>
    public T Get<T>(string name) => objects[name].GetComponent<T>();

    /// <summary>
    /// Parents without keeping world position, so x and y are local offsets from the parent. A null
    /// tag keeps the object's default tag. The object is registered under its name, replacing any
    /// earlier entry with that name.
    /// </summary>
    private GameObject Obj(string name, Transform parent = null, bool active = true, string tag = null, float x = 0f, float y = 0f)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }

        go.transform.localPosition = new Vector3(x, y, 0f);
        // With no tag given, the existing tag is written back unchanged.
        go.tag = tag ?? go.tag;
        // Active state is applied after parenting and positioning. Callers pass false for objects
        // meant to start hidden.
        go.SetActive(active);
        objects[name] = go;
        return go;
    }

    private GameObject Prefab(GameObject go)
    {
        // Records the object passed in, not the one Host.MakePrefab returns, because
        // FillEmptyFields compares against transform.root.gameObject of objects in the dictionary.
        prefabs.Add(go);
        return Host.MakePrefab(go);
    }

    private GameObject Ui(string name, Transform parent, bool active = true, string tag = null)
    {
        // A null parent means the canvas, so on-screen items that pass null become direct children
        // of "Canvas".
        GameObject go = Obj(name, parent ?? canvas, active, tag);
        go.AddComponent<RectTransform>();
        return go;
    }

    /// <summary>
    /// Returns the added component rather than the GameObject, so callers can assign it straight to
    /// a typed field.
    /// </summary>
    private T Ui<T>(string name, Transform parent, bool active = true) where T : Component =>
        Ui(name, parent, active).AddComponent<T>();

    /// <summary>
    /// Unlike Obj and Ui, panels start inactive unless the caller passes active: true, and each
    /// carries a CanvasGroup.
    /// </summary>
    private GameObject Panel(string name, Transform parent = null, bool active = false, string tag = null)
    {
        GameObject go = Ui(name, parent, active, tag);
        go.AddComponent<CanvasGroup>();
        return go;
    }

    /// <summary>
    /// Order matters: game must exist before any step that hands it out, music before the tile
    /// prefabs, tilePrefab and canvas before BuildPanels, BuildPanels before the steps that read
    /// "InPoint" or the in-game panels, BuildMenus before BuildResults sets Settings'
    /// landedPanelScript, BuildResults before BuildExtras reads "BoostGate", and FillEmptyFields
    /// last so it sees every field set above.
    /// </summary>
    private FlipmanScene Build()
    {
        GameObject manager = Obj("_manager", tag: "_manager");
        game = manager.AddComponent<Game>();
        manager.AddComponent<AudioSource>();
        Unlock unlock = manager.AddComponent<Unlock>();
        YodiManager yodi = manager.AddComponent<YodiManager>();
        manager.AddComponent<appsflyerManager>();
        // One mixer object, later given to both Game and SettingsPanel.
        mixer = new AudioMixer();
        music = Obj("Music").AddComponent<AudioSource>();
        // Unlock and YodiManager point back at the same Game that points at them.
        unlock.gamescript = game;
        yodi.gamescript = game;
        game.unlockScript = unlock;
        game.yodiscript = yodi;
        game.mixer = mixer;
        game.levelforrate = 3;
        game.jumpforrate = 5;
        game.adclockforrate = 100f;
        // Eleven sprites named "trick0" through "trick10".
        game.trickbuttonSprites = Enumerable.Range(0, 11).Select(i => new Sprite { name = "trick" + i }).ToArray();

        BuildCamera();
        BuildEffects();
        BuildCourse();
        game.playerprefabs = new[] { Prefab(BuildBody("Player", "Player", true)), Prefab(BuildBody("Player2", "Player", true)) };
        BuildMenuPlayers();
        tilePrefab = BuildTilePrefab("JumpTile");
        tilePrefabP = BuildTilePrefab("JumpTileP");
        canvas = Obj("Canvas").AddComponent<RectTransform>();
        BuildPanels();
        BuildMenus();
        BuildInGame();
        BuildResults();
        BuildTutorial();
        BuildExtras();

        startOnFirstLoad first = Obj("FirstLoad").AddComponent<startOnFirstLoad>();
        first.gameObject.AddComponent<AudioSource>();
        first.titlepanel = objects["TitlePanel"];
        first.titlepanel2 = objects["TitlePanelP"];
        first.gameScript = game;
        first.musicsource = music;
        FillEmptyFields();
        return this;
    }

    private void BuildCamera()
    {
        GameObject rig = Obj("CameraRig");
        // Child of the rig at local y 3. The Camera, Camera1, MenuCamera and SwitchForAspect all
        // sit on this object, and later steps find the last two through camera.GetComponent.
        GameObject cam = Obj("MainCamera", rig.transform, tag: "MainCamera", y: 3f);
        camera = cam.AddComponent<Camera>();
        Camera1 follow = cam.AddComponent<Camera1>();
        // The follow script starts disabled, so the menu camera setup applies first.
        follow.enabled = false;
        follow.gamescript = game;
        // Zoom rises linearly from 0 at time 0 to 20 at time 40. Lift goes from 0 at -2 to 0.2 at
        // 2.
        AnimationCurve zoom = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(40f, 20f));
        AnimationCurve lift = new AnimationCurve(new Keyframe(-2f, 0f), new Keyframe(2f, 0.2f));
        // All four Z curves are the same AnimationCurve object, so changing its keys changes all
        // four. The two Y curves likewise share lift.
        follow.camZadd = follow.camZadd2 = follow.camZaddP = follow.camZadd2P = zoom;
        follow.camYadd = follow.camYaddP = lift;
        follow.breakAwayHeightbyz = new AnimationCurve(new Keyframe(-30f, 4f), new Keyframe(0f, 1f));
        follow.aspectlow = 0.5f;
        follow.aspecthigh = 0.75f;
        follow.zaddlow = 0f;
        follow.zaddhigh = -4f;
        MenuCamera menuCamera = cam.AddComponent<MenuCamera>();
        // The menu camera's spots are root objects placed only along x, at -5, -3, 5 and 8.
        menuCamera.Spot1 = Obj("Spot1", x: -5f);
        menuCamera.Spot1B = Obj("Spot1B", x: -3f);
        menuCamera.Spot2 = Obj("Spot2", x: 5f);
        menuCamera.Spot3 = Obj("Spot3", x: 8f);
        menuCamera.panSpeed = 0.02f;
        menuCamera.landscapeY = 2f;
        menuCamera.landscapeZ = -10f;
        menuCamera.portraitY = 3f;
        menuCamera.portraitZ = -16f;
        cam.AddComponent<SwitchForAspect>();
        // BuildPanels and BuildMenus read this back as the camera follow script.
        game.CameraScript = follow;
    }

    private void BuildEffects()
    {
        Sounds sounds = Obj("Audio1", tag: "Audio1").AddComponent<Sounds>();
        sounds.ManAudio1 = sounds.gameObject.AddComponent<AudioSource>();
        sounds.ManAudio2 = sounds.gameObject.AddComponent<AudioSource>();
        sounds.ManAudio3 = sounds.gameObject.AddComponent<AudioSource>();
        sounds.gamescript = game;
        // Reflection fills every public AudioClip[] field of Sounds with four clips named after
        // the field. A field named X gets X0, X1, X2 and X3.
        foreach (FieldInfo f in typeof(Sounds).GetFields().Where(f => f.FieldType == typeof(AudioClip[])))
        {
            f.SetValue(sounds, Enumerable.Range(0, 4).Select(i => new AudioClip(f.Name + i)).ToArray());
        }

        foreach (string tag in new[] { "BloodParticle", "HitRayParticle", "Sparkle" })
        {
            // Each particle object is named and tagged with the same string.
            Obj(tag, tag: tag).AddComponent<ParticleSystem>();
        }

        // The ParticleSystem and PSDestroy are added to the object Prefab returns, after it has
        // been recorded in prefabs.
        game.landprefab = Prefab(Obj("LandEffect"));
        game.landprefab.AddComponent<ParticleSystem>();
        game.landprefab.AddComponent<PSDestroy>();
        // The land effect, blood and hit rays are short bursts that do not loop.
        foreach (ParticleSystem burst in new[] { game.landprefab, objects["BloodParticle"], objects["HitRayParticle"] }.Select(o => o.GetComponent<ParticleSystem>()))
        {
            // Half-second non-looping bursts. The Sparkle system is left out, so it keeps its
            // defaults.
            burst.loop = false;
            burst.duration = 0.5f;
        }
    }

    /// <summary>
    /// Eight levels of ten jumps: each spawn faces the next finish, ten units on; finishes wait
    /// inactive. One set of camera interest, cones, a checkpoint and objects to reset serves all.
    /// </summary>
    private void BuildCourse()
    {
        // The group objects are tagged with their own names, for example "Level3Spawn" and
        // "Level3Finish".
        for (int level = 1; level <= 8; level++)
        {
            GameObject spawns = Obj("Level" + level + "Spawn", tag: "Level" + level + "Spawn");
            GameObject finishes = Obj("Level" + level + "Finish", tag: "Level" + level + "Finish");
            for (int jump = 1; jump <= 10; jump++)
            {
                // Levels sit 1000 units apart and jumps 40 apart. Level 2, jump 3 gives x = 2000 +
                // 120 = 2120, with its finish at 2130. Level 1 runs from 1040 to 1400, and level 8
                // ends at 8400.
                float x = level * 1000f + jump * 40f;
                Obj("L" + level + "J" + jump + "Spawn", spawns.transform, x: x).AddComponent<SpawnTag>();
                // Finish objects are created inactive and carry the collider and trigger that
                // report to Game.
                GameObject finish = Obj("L" + level + "J" + jump + "Finish", finishes.transform, false, x: x + 10f);
                finish.AddComponent<Collider>();
                finish.AddComponent<FinishTrigger>().gameScript = game;
            }
        }

        Obj("CameraInterest", tag: "CameraInterest", x: 10f, y: 4f);
        Obj("Cone1", tag: "Cone", x: 4f);
        Obj("Cone2", tag: "Cone", x: 8f);
        Obj("Checkpoint", tag: "Checkpoint", x: 5f).AddComponent<CheckpointTrigger>().gameScript = game;
        // The only object tagged "ForReset".
        Obj("Crate", tag: "ForReset", x: 6f, y: 1f);
    }

    /// <summary>
    /// A ragdoll: Jump on the root, the chest carrying the body below it, a joint, rigidbody and
    /// sprite on every part. With gameplay the body parts crash (Die), the feet land (Land) and
    /// the back foot carries the collider named FootBackCollider.
    /// </summary>
    private GameObject BuildBody(string name, string tag, bool gameplay)
    {
        // The root carries the given tag and no Rigidbody. The physics lives on NeckChest and the
        // jointed parts under it.
        GameObject root = Obj(name, tag: tag);
        Jump jump = root.AddComponent<Jump>();
        // Chest at local y 2 above the root. The parts below are offsets from their parents, so
        // they chain down from here.
        jump.NeckChest = Obj("NeckChest", root.transform, y: 2f);
        jump.NeckChest.AddComponent<Rigidbody>();
        jump.NeckChest.AddComponent<SpriteRenderer>();
        if (gameplay)
        {
            jump.NeckChest.AddComponent<Die>();
        }

        // Local helper that captures gameplay. With crash false (only the feet), the part gets no
        // Die even on a gameplay body.
        ConfigurableJoint Part(string part, Transform parent, float y, bool crash = true)
        {
            GameObject go = Obj(part, parent, y: y);
            go.AddComponent<Rigidbody>();
            go.AddComponent<SpriteRenderer>();
            if (gameplay && crash)
            {
                go.AddComponent<Die>();
            }

            ConfigurableJoint joint = go.AddComponent<ConfigurableJoint>();
            // Every joint gets the same slerp drive: spring 1000, damper 50, no force limit.
            joint.slerpDrive = new JointDrive { positionSpring = 1000f, positionDamper = 50f, maximumForce = float.MaxValue };
            return joint;
        }

        Transform chest = jump.NeckChest.transform;
        // Heights add up from the chest. The front hand sits at 2 - 0.1 - 0.3 - 0.3 = 1.3 above
        // the root, and each foot at 2 - 0.4 - 0.4 - 0.3 - 0.4 - 0.4 = 0.1.
        jump.head = Part("Head", chest, 0.5f);
        jump.frontUpperarm = Part("FrontUpperarm", chest, -0.1f);
        jump.frontForearm = Part("FrontForearm", jump.frontUpperarm.transform, -0.3f);
        jump.frontHand = Part("FrontHand", jump.frontForearm.transform, -0.3f);
        jump.backUpperarm = Part("BackUpperarm", chest, -0.1f);
        jump.backForearm = Part("BackForearm", jump.backUpperarm.transform, -0.3f);
        jump.backHand = Part("BackHand", jump.backForearm.transform, -0.3f);
        jump.midBody = Part("MidBody", chest, -0.4f);
        jump.lowerBody = Part("LowerBody", jump.midBody.transform, -0.4f);
        jump.frontFemur = Part("FrontFemur", jump.lowerBody.transform, -0.3f);
        jump.frontCalf = Part("FrontCalf", jump.frontFemur.transform, -0.4f);
        jump.frontFoot = Part("FrontFoot", jump.frontCalf.transform, -0.4f, false);
        jump.backFemur = Part("BackFemur", jump.lowerBody.transform, -0.3f);
        jump.backCalf = Part("BackCalf", jump.backFemur.transform, -0.4f);
        jump.backFoot = Part("BackFoot", jump.backCalf.transform, -0.4f, false);
        // The collider sits at the back foot's own origin with no offset. Menu bodies get it too.
        Obj("FootBackCollider", jump.backFoot.transform).AddComponent<Collider>();
        Obj("Butt", jump.lowerBody.transform).AddComponent<ButtRotate>().amount = 30f;
        if (gameplay)
        {
            // Land goes only on the two feet, the parts that were built without Die.
            jump.frontFoot.gameObject.AddComponent<Land>();
            jump.backFoot.gameObject.AddComponent<Land>();
        }

        // Each call reuses the same part names, so once Build is done, entries such as
        // objects["Head"] refer to the last body built, MenuPlayer2.
        return root;
    }

    private void BuildMenuPlayers()
    {
        // Menu bodies use gameplay false, so they have no Die or Land scripts, and they are not
        // passed to Prefab.
        GameObject first = BuildBody("MenuPlayer1", "MenuPlayer", false);
        // The bodies have no parent, so setting world position here places them at x -3 and x 3.
        first.transform.position = new Vector3(-3f, 0f, 0f);
        first.AddComponent<PushUp>();
        GameObject second = BuildBody("MenuPlayer2", "MenuPlayer", false);
        second.transform.position = new Vector3(3f, 0f, 0f);
        PushUp2 pump = second.AddComponent<PushUp2>();
        Jump body = second.GetComponent<Jump>();
        // PushUp2 drives the same limb joints that Jump holds on this body.
        pump.backForearm = body.backForearm;
        pump.frontForearm = body.frontForearm;
        pump.backUpperarm = body.backUpperarm;
        pump.frontUpperarm = body.frontUpperarm;
        pump.backFemur = body.backFemur;
        pump.frontFemur = body.frontFemur;
        pump.backCalf = body.backCalf;
        pump.frontCalf = body.frontCalf;
        // All rest rotations start as identity, so the target angles below are measured from an
        // unrotated limb.
        pump.backforearminitrot = pump.frontforearminitrot = pump.backupperinitrot = pump.frontupperinitrot = Quaternion.identity;
        pump.backfemurinitrot = pump.frontfemurinitrot = pump.backcalfinitrot = pump.frontcalfinitrot = Quaternion.identity;
        pump.timemulti = 2f;
        pump.newrotFrontForeArm = -100f;
        pump.newrotFrontUpperArm = 60f;
        pump.newrotFrontCalf = -40f;
        pump.newrotFrontFemur = 40f;
    }

    /// <summary>
    /// The level-select tile: a button with JumpPrefab and the parts MenuLevelPanelP looks up.
    /// </summary>
    private GameObject BuildTilePrefab(string name)
    {
        // Built with Obj rather than Ui, so the tile is a root object outside the canvas even
        // though it has a RectTransform.
        GameObject tile = Obj(name);
        tile.AddComponent<RectTransform>();
        tile.AddComponent<Button>();
        JumpPrefab jumpPrefab = tile.AddComponent<JumpPrefab>();
        jumpPrefab.musicsource = music;
        jumpPrefab.sound = new AudioClip("start");
        // Big stars, lock, faded box and video badge start hidden. Small stars and the border
        // start shown.
        foreach (string part in new[] { "BigStar1", "BigStar2", "BigStar3", "lock", "fadedbox", "LevelUnlockVideo" })
        {
            Obj(part, tile.transform, false);
        }

        foreach (string part in new[] { "SmallStar1", "SmallStar2", "SmallStar3", "Boarder" })
        {
            Obj(part, tile.transform);
        }

        Obj("PointsLabel", tile.transform).AddComponent<Text>();
        Obj("JumpNumLabel", tile.transform).AddComponent<TextMeshProUGUI>();
        Obj("Timer", tile.transform, false).AddComponent<TextMeshProUGUI>();
        // Registered as a prefab, so FillEmptyFields skips the JumpPrefab on it. Both tiles use
        // the same child names, so the dictionary keeps JumpTileP's children.
        return Prefab(tile);
    }

    private void BuildPanels()
    {
        // Both title panels start active and tagged "UIPanel". BuildExtras later fills the
        // landscape one.
        Panel("TitlePanel", active: true, tag: "UIPanel");
        Panel("TitlePanelP", active: true, tag: "UIPanel");
        Ui("Dark", null);
        Ui("InPoint", null);
        // Landscape in-game panel, tagged and active. Its portrait twin stays untagged, and Game
        // holds it both as an object and through its CanvasGroup.
        GameObject land = Panel("InGamePanel", active: true, tag: "InGamePanel");
        GameObject port = Panel("InGamePanelPortrait", active: true);
        game.inGamePanelCGP = port.GetComponent<CanvasGroup>();
        game.inGamePanelP = port;
        // BuildInGame finds the landscape panel again as this button's parent.
        game.inGamePanelJumpButton = Ui("JumpButton", land.transform);
        game.inGamePanelJumpButtonP = Ui("JumpButtonP", port.transform);
        game.otherButtonsCG = Panel("OtherButtons", land.transform, true).GetComponent<CanvasGroup>();
        // SwitchForAspect was added to the camera in BuildCamera. This and later steps fetch it
        // again rather than keeping a field.
        SwitchForAspect aspect = camera.GetComponent<SwitchForAspect>();
        aspect.gamescript = game;
        aspect.cam1script = game.CameraScript;
        aspect.ingamepanelland = land;
        aspect.ingamepanelportrait = port;
        aspect.igc = land.GetComponent<CanvasGroup>();
        aspect.igcp = game.inGamePanelCGP;
        aspect.titlePanelLandscape = objects["TitlePanel"];
        aspect.titlePanelPortrait = objects["TitlePanelP"];
        aspect.darkpanel = objects["Dark"];
        // Reads tilePrefab, so BuildTilePrefab must already have run.
        aspect.JPScript = tilePrefab.GetComponent<JumpPrefab>();
        // An empty suffix builds the landscape set and "P" the portrait set, for example
        // "ScoreLabel" and "ScoreLabelP".
        foreach (string side in new[] { "", "P" })
        {
            Transform parent = side == "" ? land.transform : port.transform;
            Ui<Text>("ScoreLabel" + side, parent);
            Ui<Text>("ComboLabel" + side, parent);
            Ui<Text>("MultiplierLabel" + side, parent);
            Ui("MultiplierBorder" + side, parent);
            Ui("ScorePoint" + side, parent);
            Ui("ComboPoint" + side, parent);
        }

        aspect.scorelabelland = Get<Text>("ScoreLabel");
        aspect.scorelabelP = Get<Text>("ScoreLabelP");
        aspect.combolabelland = Get<Text>("ComboLabel");
        aspect.combolabelP = Get<Text>("ComboLabelP");
        aspect.multilabelland = Get<Text>("MultiplierLabel");
        aspect.multilabelP = Get<Text>("MultiplierLabelP");
        aspect.multiborderland = objects["MultiplierBorder"];
        aspect.multiborderP = objects["MultiplierBorderP"];
        aspect.scorelabelpointland = objects["ScorePoint"].transform;
        aspect.scorelabelpointP = objects["ScorePointP"].transform;
        aspect.combolabelpointland = objects["ComboPoint"].transform;
        aspect.combolabelpointP = objects["ComboPointP"].transform;
    }

    /// <summary>
    /// Title, classic and arcade level select (eight pages each, landscape and portrait),
    /// settings and character select.
    /// </summary>
    private void BuildMenus()
    {
        MenuButtons menu = Obj("MenuButtons").AddComponent<MenuButtons>();
        menu.gamescript = game;
        menu.musicsource = music;
        menu.inPoint = objects["InPoint"];
        menu.cameraScript1 = camera.GetComponent<MenuCamera>();
        menu.cameraScript2 = game.CameraScript;
        SwitchForAspect aspect = camera.GetComponent<SwitchForAspect>();
        aspect.menubuttonsscript = menu;
        // The chained assignment gives Game, MenuButtons and SwitchForAspect the same panel
        // object.
        game.LevelSelectPanel = menu.levelpanelparent = aspect.levelpanelparent = Panel("LevelSelect");
        game.LevelSelectPanelP = menu.levelpanelparentP = aspect.levelpanelparentp = Panel("LevelSelectP");
        game.ArcadeLevelSelectPanel = menu.arcadeLevelPanelParent = aspect.arcadeLevelPanelParent = Panel("ArcadeLevelSelect");
        game.ArcadeLevelSelectPanelP = menu.arcadeLevelPanelParentP = aspect.arcardelevelpanelparentp = Panel("ArcadeLevelSelectP");
        // Each tile prefab learns its own side's level-select panel. Only the portrait tile is
        // also given an in-game panel here.
        tilePrefab.GetComponent<JumpPrefab>().levelPanel = menu.levelpanelparent;
        tilePrefabP.GetComponent<JumpPrefab>().levelPanel = menu.levelpanelparentP;
        tilePrefabP.GetComponent<JumpPrefab>().inGamePanel = game.inGamePanelP;
        foreach (string side in new[] { "", "P" })
        {
            for (int level = 1; level <= 8; level++)
            {
                // Eight level pages per side under that side's level-select panel, each built from
                // that side's tile prefab. Pages start hidden.
                LevelPage("LevelPage" + level + side, objects["LevelSelect" + side].transform, level, side == "" ? tilePrefab : tilePrefabP);
                // Arcade pages are created hidden and then filled in by ArcadeCard.
                ArcadeCard(Ui("ArcadePage" + level + side, objects["ArcadeLevelSelect" + side].transform, false), level);
            }
        }

        // Panel starts inactive, and the sliders and toggles sit under it. BuildResults later
        // gives it the landed-panel script.
        SettingsPanel settings = Panel("Settings").AddComponent<SettingsPanel>();
        settings.gamescript = game;
        settings.mixer = mixer;
        settings.fxvolume = Ui<Slider>("FxSlider", settings.transform);
        settings.musicvolume = Ui<Slider>("MusicSlider", settings.transform);
        settings.tapandhold = Ui<Toggle>("TapHold", settings.transform);
        settings.tap4 = Ui<Toggle>("Tap4", settings.transform);
        game.SettingsPanell = aspect.settingsPanel = settings.gameObject;
        Panel("ControlsPopUp").AddComponent<ControlsPopUp>().gamescript = game;

        // Suffix "L" or "P" here, unlike the "" or "P" used elsewhere. isPortrait is true only for
        // "P".
        foreach (string side in new[] { "L", "P" })
        {
            GameObject panel = Panel("CharSelect" + side);
            panel.AddComponent<Image>();
            CharSelectPanelScript select = panel.AddComponent<CharSelectPanelScript>();
            select.gamescript = game;
            select.unlockscript = game.unlockScript;
            // Both camera fields refer to the one scene camera.
            select.camer1 = select.camer2 = camera;
            select.isPortrait = side == "P";
            select.everything = Ui("Everything" + side, panel.transform);
            select.lock1 = Ui<Image>("Lock" + side, panel.transform);
            select.locktext = Ui<TextMeshProUGUI>("LockText" + side, panel.transform);
            select.text1 = Ui<TextMeshProUGUI>("CharName" + side, panel.transform);
            select.donebutton1 = Ui<Button>("Done" + side, panel.transform);
            select.names = new[] { "Flip", "Flop" };
            // Two camera spots and two player spots per side, at x 100 and 110, paired with the
            // two preview prefabs by index.
            select.camspots = new[] { Obj("CamSpot0" + side, x: 100f).transform, Obj("CamSpot1" + side, x: 110f).transform };
            select.playerspots = new[] { Obj("PlayerSpot0" + side, x: 100f).transform, Obj("PlayerSpot1" + side, x: 110f).transform };
            select.playersprefabs = new[] { Prefab(Preview("Preview0" + side)), Prefab(Preview("Preview1" + side)) };
            // Two empty slots. FillEmptyFields only fills single-object fields, so these stay
            // null.
            select.players = new GameObject[2];
            select.offset = new Vector3(0f, 0f, 3f);
            select.colordark = new Color(0.3f, 0.3f, 0.3f);
            select.smoothtime = select.dropspeed = select.fadespeed = 0.25f;
            select.fadeto = 0.8f;
        }

        game.charselectpanelL = aspect.CharSelectLand = objects["CharSelectL"];
        game.charselectpanelP = aspect.CharSelectPort = objects["CharSelectP"];
    }

    private GameObject Preview(string name)
    {
        // Every preview reuses the child names "Body" and "Sprite", so the dictionary keeps only
        // the last preview's children.
        GameObject preview = Obj(name);
        Obj("Body", preview.transform).AddComponent<Rigidbody>();
        Obj("Sprite", preview.transform).AddComponent<SpriteRenderer>();
        return preview;
    }

    private void LevelPage(string name, Transform parent, int level, GameObject prefab)
    {
        GameObject page = Ui(name, parent, false);
        MenuLevelPanelP panel = page.AddComponent<MenuLevelPanelP>();
        panel.LevelNum = level;
        panel.prefab = prefab;
        panel.gamescript = game;
        // Each page's spawn point is a child of the page, named after it with "Spawn" added.
        panel.spawnPoint = Ui(name + "Spawn", page.transform);
    }

    private void ArcadeCard(GameObject page, int level)
    {
        ArcadeMenuLevelPanel card = page.AddComponent<ArcadeMenuLevelPanel>();
        // Both level fields get the same number, and every card starts at jump 1.
        card.LevelNum = card.Level = level;
        card.jumpNumber = 1;
        card.gamescript = card.gameScript = game;
        card.musicsource = music;
        card.arcadestartbutton = Ui<Button>(page.name + "Start", page.transform);
        // The faded box is a CanvasGroup panel passed active: true, unlike the hidden stars and
        // the default for panels.
        card.fadedbox = Panel(page.name + "Faded", page.transform, true);
        card.scorelabel = Ui<Text>(page.name + "Score", page.transform).gameObject;
        card.completedlabel = Ui<Text>(page.name + "Completed", page.transform).gameObject;
        card.lockpic = Ui(page.name + "Lock", page.transform);
        card.bigstar1 = Ui(page.name + "BigStar1", page.transform, false);
        card.bigstar2 = Ui(page.name + "BigStar2", page.transform, false);
        card.bigstar3 = Ui(page.name + "BigStar3", page.transform, false);
        card.smallstar1 = Ui(page.name + "SmallStar1", page.transform);
        card.smallstar2 = Ui(page.name + "SmallStar2", page.transform);
        card.smallstar3 = Ui(page.name + "SmallStar3", page.transform);
    }

    /// <summary>
    /// What the in-game panels hold: health, trick buttons, skip and crash panels, rate box and
    /// the jump title labels.
    /// </summary>
    private void BuildInGame()
    {
        // The landscape in-game panel, reached through the jump button BuildPanels put on it.
        Transform land = game.inGamePanelJumpButton.transform.parent;
        Transform port = game.inGamePanelP.transform;
        SwitchForAspect aspect = camera.GetComponent<SwitchForAspect>();
        foreach (string side in new[] { "", "P" })
        {
            Transform parent = side == "" ? land : port;
            // Health groups start hidden. Bar, border and heart sit inside them.
            GameObject group = Ui("HealthGroup" + side, parent, false);
            Ui<Image>("HealthBar" + side, group.transform);
            Ui<Image>("HealthBoarder" + side, group.transform);
            Ui<Image>("HealthHeart" + side, group.transform);
            Ui("ClassicButtons" + side, parent);
            Ui<Image>("Move1Image" + side, parent);
            Ui<Image>("Move2Image" + side, parent);
            Ui<Text>("HighScoreLabel" + side, parent);
        }

        game.HealthGroup = aspect.healthbargrouplandscape = objects["HealthGroup"];
        game.HealthGroupP = aspect.healthbargroupportrait = objects["HealthGroupP"];
        game.healthBar = objects["HealthBar"];
        game.healthBarP = objects["HealthBarP"];
        game.healthBarBoarder = objects["HealthBoarder"];
        game.healthBarBoarderP = objects["HealthBoarderP"];
        game.healthHeart = objects["HealthHeart"];
        game.healthHeartP = objects["HealthHeartP"];
        game.classicmodeuibuttons = objects["ClassicButtons"];
        game.classicmodeuibuttonsP = objects["ClassicButtonsP"];
        game.move1Image = Get<Image>("Move1Image");
        game.move1ImageP = Get<Image>("Move1ImageP");
        game.move2Image = Get<Image>("Move2Image");
        game.move2ImageP = Get<Image>("Move2ImageP");
        game.highScoreLabel = Get<Text>("HighScoreLabel");
        game.highScoreLabelP = Get<Text>("HighScoreLabelP");
        // The forward button exists only on the landscape panel.
        game.ForwardJumpButton = Ui<Button>("Forward", land);

        // Note the pairing: the unsuffixed "CrashPanel" goes to crashpanelP and "CrashPanelL" to
        // crashpanelL.
        game.crashuipanel = aspect.crashpanelP = Panel("CrashPanel");
        game.crashuipanel2 = aspect.crashpanelL = Panel("CrashPanelL");
        // An empty suffix stands for CrashPanel and "LS" for CrashPanelL. Each skip button starts
        // hidden and is tied to the next button in its own panel.
        foreach (string side in new[] { "", "LS" })
        {
            GameObject crash = side == "" ? game.crashuipanel : game.crashuipanel2;
            GameObject next = Ui("CrashNext" + side, crash.transform);
            GameObject skip = Ui("SkipButton" + side, crash.transform, false);
            skip.AddComponent<skipbuttonscript>().nextbutton = next;
        }

        game.skipbutton = objects["SkipButton"];
        game.skipbuttonLS = objects["SkipButtonLS"];
        ratebox rate = Panel("RateBox").AddComponent<ratebox>();
        rate.gscript = game;
        // The rate box and the landed panels share "InPoint", created in BuildPanels.
        rate.inpoint = objects["InPoint"].transform;
        game.RateBox = rate.gameObject;
        foreach (string label in new[] { "JumpStartLabel", "JumpStartLabel2" })
        {
            // Built as panels, so both labels start inactive with a CanvasGroup.
            GameObject go = Panel(label);
            go.AddComponent<TextMeshProUGUI>();
            go.AddComponent<JumpLevelLabelEffect>();
        }

        game.jumpstartlabel = objects["JumpStartLabel"];
        game.jumpstartlabel2 = objects["JumpStartLabel2"];
        // Null parent puts the fade image directly under the canvas, hidden.
        game.blackfadeimage = Ui<Image>("BlackFade", null, false);
    }

    /// <summary>
    /// Result panels, arcade game-over panels and the tutorial-complete panel, landscape and
    /// portrait, with the boost offer on the landscape result panel.
    /// </summary>
    private void BuildResults()
    {
        SwitchForAspect aspect = camera.GetComponent<SwitchForAspect>();
        foreach (string side in new[] { "", "P" })
        {
            // Per side: a landed panel, an arcade game-over panel, and a tutorial-complete panel
            // tied to that side's landed panel.
            LandedPanel landed = Panel("ResultPanel" + side).AddComponent<LandedPanel>();
            landed.gameScript = game;
            landed.InSpot = objects["InPoint"];
            landed.NextMultiplierButton = Ui<Text>("NextMultiplier" + side, landed.transform);
            landed.NextMultiplierButtonBox = Ui<Button>("NextButton" + side, landed.transform).gameObject;
            GameOverArcadePanel1 over = Panel("GameOverPanel" + side).AddComponent<GameOverArcadePanel1>();
            over.gameScript = game;
            over.PanelTitle = Ui<TextMeshProUGUI>("GameOverTitle" + side, over.transform);
            HowToCompletePanel complete = Panel("TutorialComplete" + side).AddComponent<HowToCompletePanel>();
            complete.landedPanelScript = landed;
        }

        game.leaderboardPanel = aspect.leaderboard = objects["ResultPanel"];
        game.leaderboardPanelP = aspect.leaderboardp = objects["ResultPanelP"];
        // Game is given only the landscape instances of the landed and game-over scripts.
        game.LandedPanelScript = Get<LandedPanel>("ResultPanel");
        game.gameoverpanelobject = aspect.arcadegameover = objects["GameOverPanel"];
        game.gameoverpanelobjectP = aspect.arcadegameoverp = objects["GameOverPanelP"];
        game.GameOverPanelScript = Get<GameOverArcadePanel1>("GameOverPanel");
        game.tutorialcompletePanel = aspect.tutcomplete = objects["TutorialComplete"];
        aspect.tutcompletep = objects["TutorialCompleteP"];
        // Settings was built in BuildMenus, before any landed panel existed, so its link is set
        // here.
        Get<SettingsPanel>("Settings").landedPanelScript = game.LandedPanelScript;

        // The boost gate sits on the landscape result panel. Its button starts hidden, and
        // BuildExtras later looks the gate up by name.
        boostgate gate = Ui("BoostGate", game.leaderboardPanel.transform).AddComponent<boostgate>();
        GameObject boostButton = Ui("BoostButton", gate.transform, false);
        boostbuttonscript boost = boostButton.AddComponent<boostbuttonscript>();
        gate.buttongo = boostButton;
        boost.yodiscript = game.yodiscript;
        boost.gamescriptl = game;
        boost.tmmulti = Ui<TextMeshProUGUI>("BoostMultiplier", boostButton.transform);
        // The boost reads the landscape landed panel's multiplier label and button.
        boost.startmulti = game.LandedPanelScript.NextMultiplierButton;
        boost.startbuttonmulti = game.LandedPanelScript.NextMultiplierButtonBox.transform;
    }

    private void BuildTutorial()
    {
        GameObject panel = Panel("Tutorial");
        Tutorial tutorial = panel.AddComponent<Tutorial>();
        tutorial.gamescript = game;
        tutorial.button = Ui("TutorialButton", panel.transform, false);
        foreach (string black in new[] { "BlackBack", "BlackForward" })
        {
            // Both black images start hidden and carry fadeinonenable.
            Ui<Image>(black, panel.transform, false).gameObject.AddComponent<fadeinonenable>();
        }

        tutorial.blackback = objects["BlackBack"];
        tutorial.blackforward = objects["BlackForward"];
        tutorial.successlabel = Ui("SuccessLabel", panel.transform, false);
        // Nine step times cycle 0.3, 0.2, 0.4 three times over.
        tutorial.time1 = tutorial.time4 = tutorial.time7 = 0.3f;
        tutorial.time2 = tutorial.time5 = tutorial.time8 = 0.2f;
        tutorial.time3 = tutorial.time6 = tutorial.time9 = 0.4f;
        game.tutpanel = panel;
        game.tutscript = tutorial;
        foreach (string side in new[] { "", "P" })
        {
            // Monoliths and their spots have a null parent, so they go directly under the canvas.
            // The monoliths start hidden.
            HowToMonolith monolith = Ui("Monolith" + side, null, false).AddComponent<HowToMonolith>();
            monolith.gamescript = game;
            monolith.monoSpot = Ui("MonoSpot" + side, null);
            monolith.monooutspot = Ui("MonoOutSpot" + side, null);
        }

        game.monolith = objects["Monolith"];
        game.monolithP = objects["MonolithP"];
        game.monolithScript = Get<HowToMonolith>("Monolith");
        game.monolithScriptP = Get<HowToMonolith>("MonolithP");
    }

    /// <summary>
    /// The title's extras: stats, rating, ad-free gate, debug read-out, the character button's
    /// pulse, menu effects and followers.
    /// </summary>
    private void BuildExtras()
    {
        Transform title = objects["TitlePanel"].transform;
        // Title text, play button and character button all sit under the landscape title panel
        // only.
        Ui<Text>("TitleText", title).gameObject.AddComponent<DropIn>();
        GameObject play = Ui("PlayButton", title);
        play.AddComponent<Button>();
        play.AddComponent<CanvasGroup>();
        play.AddComponent<TextMeshProUGUI>();
        play.AddComponent<PlayPulseTween>();
        play.AddComponent<PlayButtonSound>().sound = new AudioClip("click");
        GameObject charButton = Ui("CharButton", title);
        charButton.AddComponent<charselectbutton>();
        charButton.AddComponent<PulseTween>();
        newcharselect pulse = Ui("CharButtonPulse", charButton.transform).AddComponent<newcharselect>();
        // The Button is added to the character button itself, and the newcharselect script on its
        // child is pointed at it.
        pulse.button1 = charButton.AddComponent<Button>();
        pulse.prefsstring = "charselect";
        pulse.vec1 = Vector3.one * 0.2f;
        pulse.time1 = 1f;
        pulse.vibe1 = 4;

        GameObject stats = Panel("Stats", title, true);
        stats.AddComponent<menustats>();
        stats.AddComponent<RatedButtonHide>().RateButton = Ui("RateButton", stats.transform);
        stats.AddComponent<RateLink>();
        stats.AddComponent<AdFreeButtonGate>().AdFreeButton = Ui("AdFreeButton", stats.transform);
        debugsettings debug = Panel("Debug").AddComponent<debugsettings>();
        debug.gamescript = game;
        // Needs "BoostGate" from BuildResults. Get throws if no object has that name.
        debug.boostgates = Get<boostgate>("BoostGate");

        Ui<Text>("SubTitle", title).gameObject.AddComponent<DropIn2>();
        Ui<TextMeshProUGUI>("Blink", title).gameObject.AddComponent<DropIn3>();
        Ui("Centered", title).AddComponent<CenterOnEnable>();
        // The same AspectShift is read back through Get to set its other two fields.
        Ui("TopBar", null).AddComponent<AspectShift>().up = 100f;
        Get<AspectShift>("TopBar").downamount = 40f;
        Get<AspectShift>("TopBar").apectamounttoswitch = 1f;
        GameObject sound = Ui("ClickSound", title, false);
        sound.AddComponent<AudioSource>();
        playsound clip = sound.AddComponent<playsound>();
        clip.playawake1 = true;
        clip.sound1 = new AudioClip("whoosh");
        // The playsound uses the AudioSource added to this object two lines up.
        clip.audios = sound.GetComponent<AudioSource>();
        Text fps = Ui<Text>("FpsLabel", title);
        fps.gameObject.AddComponent<FPS>().txt = fps;
        Ui("LeaderboardRow", title).AddComponent<CustomLeaderboardFiledsHolder1>();
        // Created inactive. It holds the scene camera.
        Obj("AspectCheck", active: false).AddComponent<CameraAspectCheck>().camera = camera;

        GameObject wheel = Obj("Wheel", x: 20f);
        TireScript tire = Obj("Tire", wheel.transform).AddComponent<TireScript>();
        tire.UpperTire = Obj("UpperTire", wheel.transform, y: 1f);
        tire.LowerTire = Obj("LowerTire", wheel.transform, y: -0.4f);
        // Placed at x 1043, three units past its target, L1J1Spawn at x 1040, with level and jump
        // set to 1.
        SpawnObjFollow follow = Obj("SpawnFollower", x: 1043f, y: 2f).AddComponent<SpawnObjFollow>();
        follow.followobj = objects["L1J1Spawn"];
        follow.setLevel = 1;
        follow.setJump = 1;
        Obj("FollowCamera", x: -10f).AddComponent<CAMERAFOLLOW>().player = objects["CameraInterest"];
    }

    /// <summary>
    /// Each scene script's empty public field of an engine type that nothing above sets gets a
    /// fresh object of its type, as a scene would have something there.
    /// </summary>
    private void FillEmptyFields()
    {
        // Parent for every object this method creates.
        Transform holder = Obj("Filled").transform;
        // Public fields with these names are left null on every script.
        string[] runtimeOnly = { "Player", "playerHead" };
        // The query is fully listed before the loop, because Obj adds to objects while the loop
        // runs. Objects created here are not visited, and Distinct drops scripts found more than
        // once, since each object and its ancestors both reach it through GetComponentsInChildren,
        // inactive ones included.
        foreach (MonoBehaviour script in objects.Values.ToList().Where(o => !prefabs.Contains(o.transform.root.gameObject))
                     .SelectMany(o => o.GetComponentsInChildren<MonoBehaviour>(true)).Distinct().ToList())
        {
            foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // Skips fields already set, the runtime-only names, and any field whose type comes
                // from a different assembly than Object, so script-defined types and non-engine
                // types stay untouched.
                if (f.GetValue(script) != null || runtimeOnly.Contains(f.Name) || f.FieldType.Assembly != typeof(Object).Assembly)
                {
                    continue;
                }

                if (f.FieldType == typeof(GameObject))
                {
                    // A new child of the holder named after the field, replacing any dictionary
                    // entry with that name.
                    f.SetValue(script, Obj(f.Name, holder));
                }
                else if (typeof(Component).IsAssignableFrom(f.FieldType))
                {
                    GameObject go = Obj(f.Name, holder);
                    // A GameObject always has a Transform, so Transform fields take the new
                    // object's own transform. Other component types are added to it.
                    f.SetValue(script, f.FieldType == typeof(Transform) ? go.transform : go.AddComponent(f.FieldType));
                }
                else if (typeof(Object).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
                {
                    // Non-abstract engine objects that are not components, such as a clip or a
                    // sprite, are made with their parameterless constructor. A type without a
                    // public one makes CreateInstance throw, and abstract types stay null.
                    f.SetValue(script, System.Activator.CreateInstance(f.FieldType));
                }
            }
        }
    }
}
