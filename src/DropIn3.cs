/*
 * On enable, slides the text in from local x 600 after 1 second and flashes its alpha.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class DropIn3 : MonoBehaviour {
    void OnEnable()
    {
        transform.DOLocalMoveX(600f, 0.25f).SetEase(Ease.OutCubic).From().SetDelay(1f);
        // From runs the alpha from 0.5 to the text's current alpha over 2 seconds, 20 times, and
        // the getter and setter each fetch the TextMeshProUGUI on every call.
        DOTween.ToAlpha(() => gameObject.GetComponent<TextMeshProUGUI>().color, x => gameObject.GetComponent<TextMeshProUGUI>().color = x, 0.5f, 2f).SetLoops(20).From().SetDelay(0.5f).SetEase(Ease.InOutFlash);
    }
    // Update is called once per frame
    void Update () {
	
	}

    void FadeInandOut()
    {

    }

    void SetValue(float alpha)
    {

    }

}
