/*
 * Starts three DOTween tweens each time the element is enabled: a local-x slide from movex back to
 * its current x, a z tilt by rotateangle, and a position shake repeated 10 times. Each waits its
 * own delay, so by default the slide runs at once, the tilt after 1 second and the shake after 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class DropIn : MonoBehaviour {
    public float delay1 = 0f;
    public float delay2 = 1f;
    public float delay3 = 2f;
    public float rotateangle = 2f;
    public float movex = 0f;
    public float movey = 600f;
    public float shakedur = 5f;
    public float shakestr = 5f;
    public float speedin = 0.5f;
    // Use this for initialization
    void Start () {
	
	}
    void OnEnable()
    {
        transform.DOLocalMoveX(movex, speedin).SetEase(Ease.OutCubic).From().SetDelay(delay1);
        transform.DOBlendableRotateBy(new Vector3(0.0f, 0.0f, rotateangle), 0.4f).SetDelay(delay2);
        transform.DOShakePosition(shakedur, shakestr, 2, 50.0f).SetDelay(delay3).SetLoops(10);
    }
	// Update is called once per frame
	void Update () {

	}

    void FadeIn()
    {

    }

    void SetValue(float alpha)
    {

    }
}
