/*
 * Keeps this object at the offset from followobj measured in Start, but only while the Game
 * manager's Level and JumpNumber equal setLevel and setJump.
 */
using UnityEngine;

public class SpawnObjFollow : MonoBehaviour {
	public Vector3 initialVec;
	public GameObject followobj;
	public Game gamescript;
	public int setLevel;
	public int setJump;

	// Use this for initialization
	void Start () {
        gamescript = GameObject.FindGameObjectWithTag("_manager").GetComponent<Game>();
        initialVec = this.gameObject.transform.position - followobj.transform.position;
	}
	
	/// <summary>
	/// Runs after every Update, so followobj's movement for this frame is already applied.
	/// </summary>
	void LateUpdate () {
        if (gamescript.Level == setLevel && gamescript.JumpNumber == setJump)
        {
            this.gameObject.transform.position = followobj.transform.position + initialVec;
        }
	}


}
