/*
 * Sets the Game's onCheckpoint flag while a collider named FootBackCollider is inside this trigger
 * and clears it when that collider leaves.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CheckpointTrigger : MonoBehaviour {
    public Game gameScript;
    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    /// <summary>
    /// Every entering or leaving collider's name is logged, whether it matches or not.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        Debug.Log(col.gameObject.name);
        if (col.gameObject.name == "FootBackCollider")
        {
            gameScript.onCheckpoint = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        Debug.Log(col.gameObject.name);
        if (col.gameObject.name == "FootBackCollider")
        {
            gameScript.onCheckpoint = false;
        }
    }
}
