using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's state is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets its own PlayerPrefs file and the example's Flipman scene, launched for a
/// returning player (level 1 jump 1 already scored) and run for its first frame.
/// </summary>
public abstract class SceneTest : IDisposable
{
    private readonly string prefs = Path.Combine(Path.GetTempPath(), "flipman-test-" + Guid.NewGuid() + ".json");
    protected FlipmanScene scene;
    protected Game game;

    protected SceneTest()
    {
        Host.Reset(prefs);
        PlayerPrefs.SetInt("L1J1", 150);
        Launch();
    }

    /// <summary>
    /// Loads the scene again with what is saved now, as a restart of the game does.
    /// </summary>
    protected void Launch()
    {
        scene = FlipmanScene.Load(prefs);
        game = scene.game;
        Host.Frame();
    }

    protected void FirstLaunch()
    {
        PlayerPrefs.DeleteAll();
        Launch();
    }

    /// <summary>
    /// Starts the jump from its level-select tile, as a player does.
    /// </summary>
    protected void StartJump(int level, int jump)
    {
        MenuLevelPanelP page = scene.Get<MenuLevelPanelP>("LevelPage" + level);
        game.LevelSelectPanel.SetActive(true);
        page.gameObject.SetActive(true);
        Host.Frame();
        page.boxes[jump].GetComponent<JumpPrefab>().StartLevelAtJump();
        Host.Frame();
    }

    protected void Press()
    {
        game.jumpclickeddown();
        Host.Frame();
    }

    protected void Release()
    {
        game.jumpclickedup();
        Host.Frame();
    }

    /// <summary>
    /// Crouch, take off, slot 1's trick, ready to land: step 4.
    /// </summary>
    protected void ReadyToLand()
    {
        Press();
        Release();
        Press();
        Release();
    }

    /// <summary>
    /// Turns the body by degrees, step degrees a frame, as physics would.
    /// </summary>
    protected void Turn(float degrees, float step)
    {
        Transform chest = game.JumpScript.NeckChest.transform;
        for (float done = 0f; Mathf.Abs(done) < Mathf.Abs(degrees); done += step)
        {
            chest.localRotation = Quaternion.Euler(0f, 0f, chest.localRotation.eulerAngles.z + step);
            Host.Frame();
        }
    }

    /// <summary>
    /// A contact on a body part at that speed, as physics reports it.
    /// </summary>
    protected void Hit(GameObject part, float speed)
    {
        Host.Send(part, "OnCollisionEnter", new Collision(scene.objects["Crate"], new Vector3(0f, -speed, 0f), part.transform.position));
    }

    public void Dispose()
    {
        File.Delete(prefs);
        Assert.Empty(Host.Errors);
    }
}
