/*
 * On enable, tilts the element 2 degrees after half a second, starts a 10-loop shake after 2
 * seconds, and slides it in along the axis inmode selects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class DropIn2 : MonoBehaviour {
    public float inmode;
    public float inamount = 600;
    public float speed = 0.75f;
    void OnEnable()
    {
        transform.DOBlendableRotateBy(new Vector3(0.0f, 0.0f, 2f), 0.4f).SetDelay(0.5f);
        transform.DOShakePosition(2f, 1f, 5, 20.0f).SetDelay(2.0f).SetLoops(10);
		// inmode 0 slides from local y inamount and 1 slides from local x; any other value skips
		// the slide but keeps the tilt and shake.
		if(inmode == 0) {
        transform.DOLocalMoveY(inamount, speed).SetEase(Ease.OutCubic).From();
			}
		if(inmode == 1) {
        transform.DOLocalMoveX(inamount, speed).SetEase(Ease.OutCubic).From();
			}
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
