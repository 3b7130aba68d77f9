/*
 * Fills in the results panel after a jump and slides it into place. OnEnable compares the
 * multiplied jump score with the best stored in PlayerPrefs under a key such as "L2J3". It shows
 * either the new-high group or the lower-score group, with stars earned against Game's
 * LevelStarScores, and starts a count-up when a multiplier applies. It then builds a read-out
 * naming the next jump and the current streak. Pop and StarSound share delay1 to match each star's
 * sound to its delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using TMPro;
using DG.Tweening;


public class LandedPanel : MonoBehaviour {

	public GameObject HighScoreGroup;
	public GameObject LowerScoreGroup;
	public GameObject LeaderboardGroup;
	public GameObject SignInButton;
	public GameObject Highspot;
	public GameObject InSpot;


	public Text Nextlabel;
	public Text MultiplierText;
	public Text InfoLabel;
	public Text LowerScore;
	public Text LowerCurrentHigh;
	public Text HighHighScore;

	public Transform LowStar1;
	public Transform LowStar2;
	public Transform LowStar3;
	public Transform HighStar1;
	public Transform HighStar2;
	public Transform HighStar3;

	public Game gameScript;
	public Text NextMultiplierButton;
	public Text LowMultiLabel;
	public Text HighMultiLabel;
	public Text ReadOutLabel;
	public GameObject LowMultiBox;
	public GameObject HighMultiBox;
	public GameObject NextMultiplierButtonBox;

	public AudioClip click;
	public AudioClip starbig;
	public AudioSource star1;
	public AudioSource star2;
	public AudioSource star3;
	public AudioSource star4;
	public AudioSource star5;
	public AudioSource star6;
	public AudioSource ticker;

	public string firststring;
	public string secondstring;

	public float delay1;


	void OnEnable () {

		// Shows the current multiplier plus 0.5; for example, 1.5 becomes "2x".
		NextMultiplierButton.text = (gameScript.scoreMultiplier + 0.5f).ToString() + "x";
		LowMultiLabel.text = gameScript.scoreMultiplier.ToString() + "x";
		HighMultiLabel.text = gameScript.scoreMultiplier.ToString() + "x";

		NextMultiplierButtonBox.GetComponent<Button>().interactable = true;

		transform.DOMove(InSpot.transform.position,0.5f,false).SetEase(Ease.OutCubic);

		string currentKeyName = "L" + gameScript.Level + "J" + gameScript.JumpNumber.ToString();

		// The stored best defaults to 0 when no key exists, so on a first attempt any score that
		// rounds to 1 or more takes the high branch.
		if (Mathf.RoundToInt(gameScript.jumpScore * gameScript.scoreMultiplier) > PlayerPrefs.GetInt(currentKeyName , 0))
		{
			HighScoreGroup.SetActive(true);
			LowerScoreGroup.SetActive(false);
			// Shows the raw score first; when the multiplier is above 1, CountMultiplierHigh then
			// counts it up to the multiplied value.
			HighHighScore.text = Mathf.RoundToInt(gameScript.jumpScore).ToString();

			if(gameScript.scoreMultiplier > 1) {
				StartCoroutine(CountMultiplierHigh());
			}


			HighStar1.gameObject.SetActive(false);
			HighStar2.gameObject.SetActive(false);
			HighStar3.gameObject.SetActive(false);

			// Star thresholds are indexed by zero-based level, zero-based jump and star, so Level
			// and JumpNumber must be at least 1.
			int star1score = gameScript.LevelStarScores[gameScript.Level - 1, gameScript.JumpNumber - 1, 0];
			int star2score = gameScript.LevelStarScores[gameScript.Level - 1, gameScript.JumpNumber - 1, 1];
			int star3score = gameScript.LevelStarScores[gameScript.Level - 1, gameScript.JumpNumber - 1, 2];

			// Stars in this branch are judged on this jump's multiplied score, unrounded.
			if(gameScript.jumpScore * gameScript.scoreMultiplier >= star1score) {
				HighStar1.gameObject.SetActive(true);
				Pop(HighStar1.gameObject,0);

			}
			if(gameScript.jumpScore * gameScript.scoreMultiplier >= star2score) {
				HighStar2.gameObject.SetActive(true);
				Pop(HighStar2.gameObject,0.5f);
			}
			if(gameScript.jumpScore * gameScript.scoreMultiplier >= star3score) {
				HighStar3.gameObject.SetActive(true);
				Pop(HighStar3.gameObject,1f);
			}

		}
		else
		{
			HighScoreGroup.SetActive(false);
			LowerScoreGroup.SetActive(true);
			LowerScore.text = Mathf.RoundToInt(gameScript.jumpScore).ToString();

			if(gameScript.scoreMultiplier > 1) {
				StartCoroutine(CountMultiplierLow());
			}

			LowerCurrentHigh.text = PlayerPrefs.GetInt(currentKeyName).ToString();

			Debug.Log(currentKeyName);

			int lowerscore = PlayerPrefs.GetInt(currentKeyName);
			
			int star1score = gameScript.LevelStarScores[gameScript.Level - 1, gameScript.JumpNumber - 1, 0];
			int star2score = gameScript.LevelStarScores[gameScript.Level - 1, gameScript.JumpNumber - 1, 1];
			int star3score = gameScript.LevelStarScores[gameScript.Level - 1, gameScript.JumpNumber - 1, 2];
			
			LowStar1.gameObject.SetActive(false);
			LowStar2.gameObject.SetActive(false);
			LowStar3.gameObject.SetActive(false);
			
			// In the lower branch, stars reflect the stored best rather than this jump's score.
			if(lowerscore >= star1score) {
				LowStar1.gameObject.SetActive(true);
				Pop(LowStar1.gameObject,0);
				
			}
			if(lowerscore >= star2score) {
				LowStar2.gameObject.SetActive(true);
				Pop(LowStar2.gameObject,0.25f);
			}
			if (lowerscore >= star3score) {
				LowStar3.gameObject.SetActive(true);
				Pop(LowStar3.gameObject,0.5f);
			}



			

		}
		// Runs only after both branches have read the stored best for currentKeyName.
		gameScript.ScoretoPrefs();
		
		if(gameScript.scoreMultiplier >= 1.5f) {
			// The streak count is the multiplier divided by 0.5, minus one: 1.5 gives 2 and 2.0
			// gives 3.
			secondstring = "  -  " + ((gameScript.scoreMultiplier / 0.5f ) - 1).ToString() + " jump streak";
		}else {
			secondstring = "";
		}

		int lnum;
		int jnum;
		// After jump 10 the next key moves to jump 1 of the following level; for example, L2J10
		// leads to L3J1.
		if(gameScript.JumpNumber <= 9) {
			jnum = gameScript.JumpNumber + 1;
			lnum = (gameScript.Level);
		}else {
			lnum = gameScript.Level + 1;
			jnum = 1;
		}
		
		string keyname = "L" + lnum + "J" + jnum;

		// A missing or zero score for the next key shows the unlock message; otherwise the next
		// jump is named.
		if(PlayerPrefs.GetInt(keyname) == 0 || !PlayerPrefs.HasKey(keyname)) {
			firststring = "Next Jump Unlocked";
		}else {
			firststring = "Next Jump L" + lnum + "J" + jnum;
		}

		
		ReadOutLabel.text = firststring + secondstring;

	}

	public void SetLeaderboardFalse() {
		gameObject.SetActive(false);
	}

	public void Pop(GameObject pic, float delay) {
		// delay1 is shared across calls, so each tween stores its own delay again as it starts and
		// StarSound reads the delay of the tween that started.
		delay1 = delay;
		pic.transform.DOPunchScale(Vector3.one,0.5f,2,1).SetDelay(delay).OnStart(() => { delay1 = delay; StarSound(); });
		pic.transform.DOPunchRotation(new Vector3(0f,0f,180f),0.5f,2,1).SetDelay(delay);
	}

	public void StarSound() {
		if(delay1 == 0f) {
			star1.PlayOneShot(starbig,0.55f);
		}

		if(delay1 == 0.5f) {
			star2.PlayOneShot(starbig,0.55f);
		}

		if (delay1 == 1f) {
			star3.PlayOneShot(starbig,0.55f);
		}
	}


	/// <summary>
	/// Lerp clamps its factor at 1, so the loop ends once the display reaches scoreTo. At half
	/// speed this takes about 2 s, for example 100 climbing to 150 at a 1.5 multiplier.
	/// </summary>
	IEnumerator CountMultiplierHigh() {
		yield return new WaitForSeconds(0.5f);
		HighMultiBox.SetActive(true);
		HighMultiBox.transform.DOPunchScale(Vector3.one,1f,2,1);
		
		float scoreFrom = gameScript.jumpScore;
		float scoreTo = gameScript.jumpScore * gameScript.scoreMultiplier;
		float currentDisplayScore = scoreFrom;
		float Timer = 0;
		ticker.Play();
		while (currentDisplayScore < scoreTo)
		{
			currentDisplayScore = Mathf.Lerp(scoreFrom, scoreTo, Timer );
			
			Timer += Time.deltaTime * 0.5f;
			HighHighScore.text = Mathf.RoundToInt(currentDisplayScore).ToString();
			
			yield return null;
		}
		ticker.Stop();
		HighMultiBox.SetActive(false);
		yield return null;
	}




	/// <summary>
	/// Runs the same count-up as CountMultiplierHigh on the lower-score text, at full speed, so it
	/// takes about 1 s.
	/// </summary>
	IEnumerator CountMultiplierLow() {
		yield return new WaitForSeconds(0.5f);
		LowMultiBox.SetActive(true);
		LowMultiBox.transform.DOPunchScale(Vector3.one * 0.5f,0.5f,2,1);
		
		float scoreFrom = gameScript.jumpScore;
		float scoreTo = gameScript.jumpScore * gameScript.scoreMultiplier;
		float currentDisplayScore = scoreFrom;
		float Timer = 0;
		ticker.Play();
		while (currentDisplayScore < scoreTo)
		{
			currentDisplayScore = Mathf.Lerp(scoreFrom, scoreTo, Timer );
			
			Timer += Time.deltaTime * 1f;
			LowerScore.text = Mathf.RoundToInt(currentDisplayScore).ToString();
			
			yield return null;
		}
		ticker.Stop();
		LowMultiBox.SetActive(false);
		yield return null;
	}
}
