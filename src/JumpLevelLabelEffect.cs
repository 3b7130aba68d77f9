/*
 * Plays a short title animation on the label each time its object is enabled, then switches the
 * object off again. OnEnable fetches the Game component from the object tagged "_manager", plus
 * this object's CanvasGroup and text, and restarts the enable coroutine. That coroutine reads
 * Level and JumpNumber from Game to choose which titles to show. All tweens carry id 78, so Reset
 * can finish any that are still running before a new pass starts.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;


public class JumpLevelLabelEffect : MonoBehaviour {
	
	
	public CanvasGroup CG;
	public Game gamescript;
	public TMPro.TextMeshProUGUI tmp;
	public string text;
	
	private void Start () {

	}
	
	private void OnEnable () {
		gamescript = GameObject.FindGameObjectWithTag("_manager").GetComponent<Game>();
		CG = gameObject.GetComponent<CanvasGroup>();
		tmp = gameObject.GetComponent<TMPro.TextMeshProUGUI>();
		tmp.text = "";
		Debug.Log("jumplabeltexteffect on enable");
		// Stopping by name before starting keeps a second enable from running two passes of the
		// sequence at once.
		StopCoroutine("enable");
		StartCoroutine("enable");
		
	}
	
	/// <summary>
	/// Each title waits 0.25 s, grows to full scale while fading in, holds 0.5 s, then shrinks back
	/// to half scale while fading out. The level branch shows two titles, so it lasts about 4.25 s,
	/// against 2.75 s for the other cases.
	/// </summary>
	IEnumerator enable() {
		Reset();
		if(gamescript.JumpNumber == 1 ) {
			if(gamescript.Level == 1) {
				yield return new WaitForSeconds(0.25f);
				tmp.text = "Tutorial";
				transform.DOScale( new Vector3(1f,1f,1f) , 0.25f).SetEase(Ease.OutQuad).SetId(78);
				CG.DOFade(1, 0.5f).SetId(78);
				
				yield return new WaitForSeconds(0.5f);
				
				transform.DOScale( new Vector3(0.5f,0.5f,0.5f) , 1.5f).SetEase(Ease.InCubic).SetId(78);
				
				CG.DOFade(0, 1.5f).SetId(78);
				
				yield return new WaitForSeconds(2f);
			} else {
				CG.alpha = 0f;
				yield return new WaitForSeconds(0.25f);
				tmp.text = "Level " + gamescript.Level;
				transform.DOScale( new Vector3(1f,1f,1f) , 0.25f).SetEase(Ease.OutQuad).SetId(78);
				CG.DOFade(1, 0.5f).SetId(78);
				
				yield return new WaitForSeconds(0.5f);
				
				transform.DOScale( new Vector3(0.5f,0.5f,0.5f) , 1f).SetEase(Ease.InCubic).SetId(78);
				
				CG.DOFade(0, 1f).SetId(78);
				yield return new WaitForSeconds(1f);
				tmp.text = "JUMP " + gamescript.JumpNumber;
				transform.DOScale( new Vector3(1f,1f,1f) , 0.25f).SetEase(Ease.OutQuad).SetId(78);
				CG.DOFade(1, 0.5f).SetId(78);
				
				yield return new WaitForSeconds(0.5f);
				
				transform.DOScale( new Vector3(0.5f,0.5f,0.5f) , 1.5f).SetEase(Ease.InCubic).SetId(78);
				
				CG.DOFade(0, 1.5f).SetId(78);
				
				yield return new WaitForSeconds(2f);
			}
		} else {
			yield return new WaitForSeconds(0.25f);
			tmp.text = "JUMP " + gamescript.JumpNumber;
			transform.DOScale( new Vector3(1f,1f,1f) , 0.25f).SetEase(Ease.OutQuad).SetId(78);
			CG.DOFade(1, 0.5f).SetId(78);
			
			yield return new WaitForSeconds(0.5f);
			
			transform.DOScale( new Vector3(0.5f,0.5f,0.5f) , 1.5f).SetEase(Ease.InCubic).SetId(78);
			
			CG.DOFade(0, 1.5f).SetId(78);
			
			yield return new WaitForSeconds(2f);
		}
		gameObject.SetActive(false);
	}
	
	void Reset() {
		DOTween.Complete(78);
		transform.localScale = Vector3.one * 0.5f;
		CG = gameObject.GetComponent<CanvasGroup>();
		CG.alpha = 0f;
		tmp.text = "";
	}
	
	void Disable() {
	}
	
	void Update() {
		
	}
}
