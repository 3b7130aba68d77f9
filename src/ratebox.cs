/*
 * Shows a rating prompt that slides in from local Y 1200. All three buttons set RateClicked to 1,
 * slide the box back up, deactivate it once that tween completes and start the game's completion
 * coroutine; only the rate button opens the store page.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ratebox : MonoBehaviour {
	public Transform inpoint;
	public Game gscript;
	// Use this for initialization
	void Start () {

	}
	
	void OnEnable () {
		transform.position = inpoint.position;
		// From makes the tween start at local Y 1200 and end at the position just copied from
		// inpoint.
		transform.DOLocalMoveY (1200f, 0.25f).From ();

	}

	void disablebox(){
		gameObject.SetActive (false);
	}
	public void OnRateClick(){
		PlayerPrefs.SetInt ("RateClicked", 1);
		Application.OpenURL("market://details?id="+Application.identifier);
		transform.DOLocalMoveY (1200f, 0.25f).OnComplete(disablebox);
		gscript.startCompleteCoroutine ();
	}

	public void onLaterClick(){
		PlayerPrefs.SetInt ("RateClicked", 1);
		transform.DOLocalMoveY (1200f, 0.25f).OnComplete(disablebox);
		gscript.startCompleteCoroutine ();
	}

	public void onNoThanks(){
		PlayerPrefs.SetInt ("RateClicked", 1);
		transform.DOLocalMoveY (1200f, 0.25f).OnComplete(disablebox);
		gscript.startCompleteCoroutine ();
	}


}
