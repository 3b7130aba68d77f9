/*
 * Starts play at a chosen level and jump. StartLevelAtJump puts Game into its classic mode, sets
 * it up for Level and jumpNumber, switches cameras, and swaps the level panel for the in-game
 * panel. The panel fades use iTween, which calls SetValue, SetValue2 and SetPanelTodisabled on
 * this object by name, so those methods must keep their names.
 */
using UnityEngine;

using DG.Tweening;

public class JumpPrefab : MonoBehaviour {


	public int Level;
	public int jumpNumber;
	public Game gameScript;
	public GameObject camera3;
	public Camera1 camera1script;
	public MenuCamera menuCamScript;
	public AudioClip sound;
	public AudioSource musicsource;
	public GameObject darkPanel;
	public GameObject levelPanel;
	public GameObject inGamePanel;
	public GameObject[] menuplayers;
	public int menuplayerscount;

	// Use this for initialization
	void Start () {
		darkPanel = GameObject.Find("Dark");
		// inGamePanel is taken from Game here, so StartLevelAtJump relies on Start having run
		// first.
		inGamePanel = gameScript.inGamePanel;
	}

	// Update is called once per frame
	void Update () {

	}

	public void StartLevelAtJump() {
		DOTween.CompleteAll();
		gameScript.DisableMenuPlayers();
		gameScript.gameMode = 0;
		gameScript.HealthGroup.SetActive(false);
		gameScript.HealthGroupP.SetActive(false);
		gameScript.classicmodeuibuttons.SetActive(true);
		gameScript.HealthGroupP.SetActive(false);
		gameScript.classicmodeuibuttonsP.SetActive(true);
		gameScript.inGamePanelCG.interactable = true;
		gameScript.inGamePanelCGP.interactable = true;
		gameScript.resetmultiplier();
		gameScript.Level = Level;

		gameScript.SetUpGame(Level);

		gameScript.NextJump(jumpNumber);

		gameScript.SwitchCameras();

		musicsource.Stop();

		gameScript.source.PlayOneShot(sound);

		FadeOut();
		FadeIn();

		inGamePanel.SetActive(true);
	}

	private void pulse() {
		gameObject.transform.DOPunchScale(gameObject.transform.localScale * 1.25f, 1,10,1);
	}

	private void FadeOut() {
		// Drives the levelPanel alpha from 1 to 0 over 0.5 s, then deactivates the panel.
		iTween.ValueTo(gameObject,iTween.Hash("from",1f,"to",0f,"onupdate","SetValue","time",0.5, "oncomplete","SetPanelTodisabled"));
	}

	private void SetValue(float alpha) {
		levelPanel.GetComponent<CanvasGroup>().alpha = alpha;
	}

	private void FadeIn() {
		iTween.ValueTo(gameObject,iTween.Hash("from",0f,"to",1f,"onupdate","SetValue2","time",0.5));
		// After 1 s the in-game panel alpha is set to 1 outright, whatever value the tween
		// reached.
		Invoke("setPanelAlpha",1);
	}

	private void setPanelAlpha() {
		inGamePanel.GetComponent<CanvasGroup>().alpha = 1f;
	}

	private void SetValue2(float alpha) {
		inGamePanel.GetComponent<CanvasGroup>().alpha = alpha;
	}



	private void SetPanelTodisabled() {
		levelPanel.SetActive(false);
	}





}
