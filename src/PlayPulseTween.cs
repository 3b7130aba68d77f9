/*
 * Animates a menu entry each time it is enabled. Its text fades in and can slide in from an
 * offset. The entry then pulses and can be clicked if the saved count of unlocked modes reaches
 * its threshold; otherwise it is dimmed and cannot be clicked.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class PlayPulseTween : MonoBehaviour 
{
	public int ModeForInteractable;
	public float textmodein;
	public float delay1 = 1f;
	public float delay2 = .75f;
	public float speed = .25f;
	public float amount = -600;

	
	void Start()
	{
	


	}
	void OnEnable()
	{
		FadeIn();
		// With no saved value the count reads as 0, so a threshold of 0 or less always unlocks.
		if(PlayerPrefs.GetInt("Modes Unlocked", 0) >= ModeForInteractable)
		{
			Next();
			gameObject.GetComponent<Button>().interactable = true;
			gameObject.GetComponent<CanvasGroup>().alpha = 1;
		}
		else
		{
			gameObject.GetComponent<Button>().interactable = false;
			gameObject.GetComponent<CanvasGroup>().alpha = .47f;
		}
	}

    void Update () 
	{
		
	}   

     void Next()
    {
        // Punches the scale by 0.25 on each axis and restarts 40 times after delay1; id 14 lets
        // DOTween address this tween by id.
        transform.DOPunchScale(new Vector3(.25f, .25f, .25f), 2, 1, 1f).SetLoops(40, LoopType.Restart).SetDelay(delay1).SetId(14);
    }
    void FadeIn()
    {

		// From() starts the text at alpha 0 and fades it to its current color over one second.
		DOTween.ToAlpha (() => gameObject.GetComponent<TextMeshProUGUI>().color,
			x => gameObject.GetComponent<TextMeshProUGUI>().color = x, 0f, 1f).From();

		// A value of 0 slides the entry vertically, 1 slides it horizontally, and any other value
		// skips the slide.
		if (textmodein == 0)
		{
			// From() starts the entry at local y = amount (default -600) and eases it back to its
			// current position after delay2.
			transform.DOLocalMoveY(amount, speed).SetEase(Ease.OutCubic).From().SetDelay(delay2);
		}
		if (textmodein == 1)
		{
			transform.DOLocalMoveX(amount, speed).SetEase(Ease.OutCubic).From().SetDelay(delay2);
		}
    }
 }
