/*
 * Slides this panel to the landed panel's InSpot over half a second, with a cubic ease-out, each
 * time it is enabled.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HowToCompletePanel : MonoBehaviour
{
    public LandedPanel landedPanelScript;

    void Start()
    {
        
    }

    void OnEnable()
    {
        transform.DOMove(landedPanelScript.InSpot.transform.position, .5f).SetEase(Ease.OutCubic);
    }

    void Update()
    {
        
    }
}
