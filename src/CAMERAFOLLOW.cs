/*
 * Each physics step, eases the camera toward the player's x and y at a fixed z of -5.
 */
using UnityEngine;

public class CAMERAFOLLOW : MonoBehaviour {
	
	public GameObject player;
	
	void Start () {
		
	}
	
	void FixedUpdate () {
		transform.position = Vector3.Lerp(transform.position, new Vector3(player.transform.position.x, player.transform.position.y, -5), Time.deltaTime * 5);
		 
	}
}
