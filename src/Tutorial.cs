/*
 * Runs an interactive jump tutorial that pauses and resumes game time to coach the player through
 * crouch, jump, flip and landing. Update polls the touch flag set by downevent and upevent,
 * advances tutstep once the level's timer threshold passes, then calls pressed or released. Those
 * write the hint labels, set Time.timeScale and raise the jump flags on the shared Jump script.
 * inittut must run before any of this, and it does so on every enable; closeTut fades the panel
 * out and deactivates it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Tutorial : MonoBehaviour {

	public TextMeshProUGUI touchreleaselabel;
	public TextMeshProUGUI keeplabel;
	public TextMeshProUGUI tutoriallabel;
	public TextMeshProUGUI touchreleaselabelLS;
	public TextMeshProUGUI keeplabelLS;

	public int tutstep;
	public Jump jumpscript;
	public Game gamescript;
	public bool touchdownbool;

	public GameObject monolith;
	public GameObject blackback;
	public GameObject blackforward;
	public GameObject successlabel;
	public GameObject successlabelLS;

	/// <summary>
	/// Seconds of scaled time each phase lasts before tutstep advances: time1 to time3 for level 1,
	/// time4 to time6 for level 2 and time7 to time9 for level 3.
	/// </summary>
	public float time1;
	public float time2;
	public float time3;
	public float time4;
	public float time5;
	public float time6;
	public float time7;
	public float time8;
	public float time9;
	public float timer;

	public GameObject ingamepanel;

	public int levelint = 1;
	public bool shouldShow = true;

	public GameObject button;

	void Start () {

	}

	/// <summary>
	/// Restores normal time first, since the tutorial may have left the game frozen at timeScale 0.
	/// </summary>
	public void tutreset () {
		Time.timeScale = 1f;
		inittut ();
	}
		
	public void inittut () {

		gamescript.inGamePanelJumpButton.SetActive(false);
		gamescript.inGamePanelJumpButtonP.SetActive(false);

		if (gamescript.JumpScript) {
			jumpscript = gamescript.JumpScript;
		}

		// Only jump numbers 1 to 3 change levelint; any other value keeps the previous level's
		// timings.
		if (gamescript.JumpNumber == 1) {
			levelint = 1;
		}
		if (gamescript.JumpNumber == 2) {
			levelint = 2;
		}
		if (gamescript.JumpNumber == 3) {
			levelint = 3;
		}

		gamescript.move1Num = 0;
		gamescript.move2Num = 0;
		// The move1 images show sprite index move1Num + 1, which is 1 after the reset, while the
		// move2 images show index 0.
		gamescript.move1ImageP.sprite = gamescript.trickbuttonSprites [gamescript.move1Num + 1];
		gamescript.move2ImageP.sprite = gamescript.trickbuttonSprites [gamescript.move2Num];
		gamescript.move1Image.sprite = gamescript.trickbuttonSprites [gamescript.move1Num + 1];
		gamescript.move2Image.sprite = gamescript.trickbuttonSprites [gamescript.move2Num];

		button.SetActive (false);

		blackback.SetActive (true);
		blackforward.SetActive (true);

		gameObject.GetComponent<CanvasGroup>().alpha = 1f;
		// From() plays the tween backwards, so the panel fades in from alpha 0 to 1 over 4
		// seconds.
		gameObject.GetComponent<CanvasGroup>().DOFade(0f, 4f).From();
		tutstep = 0;
		keeplabel.text = string.Empty;
		keeplabelLS.text = string.Empty;

		if (!gamescript.aspectScript.isPortrait) {
			touchreleaselabelLS.text = "Touch & Hold to START YOUR CROUCH";
			touchreleaselabel.text = string.Empty;
		} else {
			touchreleaselabel.text = "Touch & Hold to START YOUR CROUCH";
			touchreleaselabelLS.text = string.Empty;
		}

		// The start button only appears one second after setup.
		Invoke ("interact", 1f);
	}

	void OnEnable () {
		inittut ();
	}

	public void interact () {
		button.SetActive (true);
	}

	/// <summary>
	/// The step checks are plain ifs, not else-ifs, so a block that advances tutstep lets the next
	/// block handle the new step in the same call. For example, step 4 moves to 5 and then
	/// immediately shows the flip hint.
	/// </summary>
	void pressed () {

		if (gamescript.JumpScript) {
			jumpscript = gamescript.JumpScript;
		}

		if (tutstep == 0) {
			timer = 0f;
			touchreleaselabel.text = "Touch & Hold to START YOUR CROUCH";
			keeplabel.text = string.Empty;
			tutstep = 1;
			jumpscript.jumpclicked = true;
		}

		if (tutstep == 1) {
			touchreleaselabel.text = string.Empty;
			keeplabel.text = string.Empty;
			Time.timeScale = 1f;
		}

		if (tutstep == 2) {
			touchreleaselabel.text = "Release to JUMP";
			keeplabel.text = string.Empty;
			Time.timeScale = 0f;
		}

		if (tutstep == 3) {
			touchreleaselabel.text = string.Empty;
			keeplabel.text = "Wait before tucking the FLIP";
			Time.timeScale = 0f;
		}

		if (tutstep == 4) {
			jumpscript.jumpclicked = true;
			Time.timeScale = 1f;
			tutstep = 5;
			timer = 0f;
		}

		if (tutstep == 5) {
			touchreleaselabel.text = "Touch and Hold to FLIP";
			keeplabel.text = string.Empty;
			Time.timeScale = 1f;
		}

		if (tutstep == 6) {
			touchreleaselabel.text = "Release to get READY TO LAND";
			keeplabel.text = string.Empty;
			Time.timeScale = 0f;
		}

		if (tutstep >= 8) {
			touchreleaselabel.text = string.Empty;
			keeplabel.text = string.Empty;
			jumpscript.jumpclickedup = true;
		}
			
	}

	/// <summary>
	/// When a hold is released too early at steps 1 or 5, time freezes at scale 0. Because the
	/// timer uses scaled deltaTime, it also stops until the player touches again.
	/// </summary>
	void released () {

		if (gamescript.JumpScript) {
			jumpscript = gamescript.JumpScript;
		}

		if (tutstep == 1) {
			touchreleaselabel.text = string.Empty;
			keeplabel.text = "Keep Holding for the Perfect Timing";
			Time.timeScale = 0f;
		}

		if (tutstep == 2) {
			jumpscript.jumpclickedup = true;
			Time.timeScale = 1f;
			tutstep = 3;
			timer = 0f;
		}

		if (tutstep == 3) {
			touchreleaselabel.text = "Release to JUMP";
			keeplabel.text = string.Empty;
			Time.timeScale = 1f;
		}

		if (tutstep == 4) {
			touchreleaselabel.text = "Touch and Hold to FLIP";
			keeplabel.text = string.Empty;
			Time.timeScale = 0f;
		}

		if (tutstep == 5) {
			touchreleaselabel.text = string.Empty;
			keeplabel.text = "Keep holding to complete the FLIP";
			Time.timeScale = 0f;
		}

		if (tutstep == 6) {
			jumpscript.jumpclickedup = true;
			timer = 0f;
			Time.timeScale = 1f;
			tutstep = 7;
		}

		if (tutstep == 7) {
			touchreleaselabel.text = string.Empty;
			keeplabel.text = string.Empty;
			Time.timeScale = 1f;
		}

	}

	public void downevent () {
		touchdownbool = true;
	}

	public void upevent () {
		touchdownbool = false;
	}

	void Update () {

		if (gamescript.JumpScript) {
			jumpscript = gamescript.JumpScript;
			// The Jump script dropping back to step 0 restarts the tutorial sequence.
			if (jumpscript.step == 0) {
				tutstep = 0;
			}
			if (jumpscript.isLanding) {
				successlabel.SetActive(true);
			}
			else {
				successlabel.SetActive(false);
			}
		}

		// Example: at level 2 with tutstep 1, the step becomes 2 on the first frame where the
		// accumulated timer exceeds time4.
		timer += Time.deltaTime;

		if (levelint == 1) {
			if (tutstep == 1 && timer > time1) {
				tutstep = 2;
			}
			if (tutstep == 3 && timer > time2) {
				tutstep = 4;
			}
			if (tutstep == 5 && timer > time3) {
				tutstep = 6;
			}

		}

		if (levelint == 2) {
			if (tutstep == 1 && timer > time4) {
				tutstep = 2;
			}
			if (tutstep == 3 && timer > time5) {
				tutstep = 4;
			}
			if (tutstep == 5 && timer > time6) {
				tutstep = 6;
			}
		}

		if (levelint == 3) {
			if (tutstep == 1 && timer > time7) {
				tutstep = 2;
			}
			if (tutstep == 3 && timer > time8) {
				tutstep = 4;
			}
			if (tutstep == 5 && timer > time9) {
				tutstep = 6;
			}
		}

		// This runs after the threshold checks, so a step change is acted on within the same
		// frame.
		if (touchdownbool) {
			pressed ();
		} else {
			released ();
		}

		// pressed and released always write the portrait labels, so in landscape their text is
		// moved to the LS labels each frame. At step 0 the choice made by inittut stands.
		if (!gamescript.aspectScript.isPortrait && tutstep > 0)
		{
			touchreleaselabelLS.text = touchreleaselabel.text;
			keeplabelLS.text = keeplabel.text;
			touchreleaselabel.text = string.Empty;
			keeplabel.text = string.Empty;
		}
		if (gamescript.aspectScript.isPortrait && tutstep > 0)
		{
			touchreleaselabelLS.text = string.Empty;
			keeplabelLS.text = string.Empty;
		}
	}

	public void closeTut () {
		gamescript.inGamePanelJumpButton.SetActive(true);
		gamescript.inGamePanelJumpButtonP.SetActive(true);
		tutstep = 0;
		Time.timeScale = 1f;
		// Completing all running tweens finishes the intro fade before the fade-out starts.
		DOTween.CompleteAll();
		blackback.GetComponent<fadeinonenable> ().disableblack();
		blackforward.GetComponent<fadeinonenable> ().disableblack();
		gameObject.GetComponent<CanvasGroup>().DOFade(0f, 1f).OnComplete(disableoncomplete);
		button.SetActive (false);
		}

	public void disableoncomplete ()
	{
		gamescript.inGamePanelJumpButton.SetActive(true);
		gamescript.inGamePanelJumpButtonP.SetActive(true);
		gameObject.SetActive (false);
	}

}
