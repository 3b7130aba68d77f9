/*
 * Repeatedly pulses the object's scale each time it is enabled.
 */
using UnityEngine;
using DG.Tweening;

public class PulseTween : MonoBehaviour
{
    public float delay1 = 1.0f;
    public float amount = 0.25f;
    public float duration = 2.0f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnEnable()
    {
        // The punch is a fraction of the current scale, so 0.25 gives a quarter-size pulse; the id
        // 14 lets DOTween find or kill these tweens.
        transform.DOPunchScale(new Vector3(transform.localScale.x * amount, transform.localScale.y * amount, transform.localScale.z * amount), duration, 1, 1f)
            .SetLoops(40)
            .SetDelay(delay1).SetId(14);
    }
}
