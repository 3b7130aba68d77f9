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

    public void Dispose()
    {
        File.Delete(prefs);
        Assert.Empty(Host.Errors);
    }
}
