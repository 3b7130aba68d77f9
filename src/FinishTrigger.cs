using UnityEngine;

/// <summary>
/// The finish area of one jump. As CheckpointTrigger does for checkpoints, only the collider
/// named FootBackCollider sets or clears Game.onFinishTrigger; entering restarts finishTimer.
/// </summary>
public class FinishTrigger : MonoBehaviour {
    public Game gameScript;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name == "FootBackCollider")
        {
            gameScript.onFinishTrigger = true;
            gameScript.finishTimer = 0f;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name == "FootBackCollider")
        {
            gameScript.onFinishTrigger = false;
        }
    }
}
