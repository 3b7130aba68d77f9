using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host example: does the engine's part for the Flipman scene and plays one short session as
/// a player would, printing what the game shows.
/// </summary>
public static class Program
{
    public static void Main()
    {
        string prefs = Path.Combine(Path.GetTempPath(), "flipman-example-prefs.json");
        File.Delete(prefs);
        FlipmanScene scene = FlipmanScene.Load(prefs);
        Game game = scene.game;
        Host.Run(1f);
        Show("First launch", $"level {game.Level} jump {game.JumpNumber}, tutorial open: {game.tutpanel.activeSelf}, title shown: {game.titlePanel.activeSelf}");

        game.jumpclickeddown();
        Host.Run(0.5f);
        game.jumpclickedup();
        Host.Frame();
        Show("Jump", $"step {game.JumpScript.step}, chest moving at {game.JumpScript.NeckChest.GetComponent<Rigidbody>().velocity}");

        game.jumpclickeddown();
        Transform chest = game.JumpScript.NeckChest.transform;
        for (int degrees = 10; degrees <= 360; degrees += 10)
        {
            // The host turns the body through a backflip, as physics would.
            chest.localRotation = Quaternion.Euler(0f, 0f, degrees);
            Host.Frame();
        }

        game.jumpclickedup();
        Host.Frame();
        Show("In the air", $"step {game.JumpScript.step}, combo \"{game.comboLabel.text}\", score {game.scoreLabel.text}");

        SetDown(game);
        Host.Run(2f);
        LandedPanel result = game.LandedPanelScript;
        Show("Landed", $"score {result.HighHighScore.text}, stars {Stars(result)}, \"{result.ReadOutLabel.text}\", saved L1J1 = {PlayerPrefs.GetInt("L1J1")}");

        game.NextButtonFromSuccessPanel();
        Host.Run(1f);
        Show("Next", $"level {game.Level} jump {game.JumpNumber}, multiplier {game.multiplierLabel.text}");
    }

    /// <summary>
    /// Sets the body down, still, on the finish: the back foot enters the finish trigger and
    /// touches the ground.
    /// </summary>
    public static void SetDown(Game game)
    {
        Jump body = game.JumpScript;
        GameObject finish = game.Finishes[game.JumpNumber - 1];
        body.transform.position = finish.transform.position;
        foreach (Rigidbody part in body.GetComponentsInChildren<Rigidbody>())
        {
            part.velocity = Vector3.zero;
        }

        Host.Send(finish, "OnTriggerEnter", body.backFoot.transform.Find("FootBackCollider").GetComponent<Collider>());
        Host.Send(body.backFoot.gameObject, "OnCollisionEnter", new Collision(finish, Vector3.down, body.backFoot.transform.position));
    }

    private static string Stars(LandedPanel result) =>
        $"{(result.HighStar1.gameObject.activeSelf ? 1 : 0) + (result.HighStar2.gameObject.activeSelf ? 1 : 0) + (result.HighStar3.gameObject.activeSelf ? 1 : 0)}/3";

    private static void Show(string what, string text) => Console.WriteLine($"== {what}: {text}");
}
