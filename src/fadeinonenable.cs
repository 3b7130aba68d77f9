using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Fades its Image in from clear to alpha whenever it is enabled; disableblack fades it out and
/// then deactivates it.
/// </summary>
public class fadeinonenable : MonoBehaviour
{
    public float alpha = 0.75f;
    public float fadetime = 0.5f;

    void OnEnable()
    {
        Image image = GetComponent<Image>();
        Color color = image.color;
        color.a = 0f;
        image.color = color;
        image.DOFade(alpha, fadetime);
    }

    public void disableblack()
    {
        GetComponent<Image>().DOFade(0f, fadetime).OnComplete(disable);
    }

    void disable()
    {
        gameObject.SetActive(false);
    }
}
