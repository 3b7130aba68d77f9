/*
 * Checks that launching reads the saved control, character and volume settings, fills the
 * star-score table and opens on the title.
 */
using UnityEngine;
using Xunit;

public class LaunchTests : SceneTest
{
    [Fact]
    public void LaunchReadsSavedSettingsAndShowsTheTitle()
    {
        PlayerPrefs.SetInt("isNewControls", 0);
        PlayerPrefs.SetFloat("musicvolumeprefs", 0.5f);
        PlayerPrefs.SetFloat("fxvolumeprefs", 0f);
        PlayerPrefs.SetInt("playerchar", 1);
        Launch();

        Assert.False(game.isNewControls);
        Assert.Equal(1, game.playerchar);
        game.mixer.GetFloat("MusicVolume", out float music);
        game.mixer.GetFloat("FXXVolume", out float fx);
        // A music setting of 0.5 matches 20·log10(0.5) ≈ -6.0206 dB, and an effects setting of 0
        // gives the -80 floor.
        Assert.Equal(-6.0206f, music, 3);
        Assert.Equal(-80f, fx);
        Assert.Equal(300, game.LevelStarScores[1, 4, 1]);
        Assert.Equal(200, game.LevelStarScores[0, 0, 1]);
        Assert.True(game.titlePanel.activeInHierarchy);
        Assert.False(game.tutpanel.activeSelf);
    }
}
