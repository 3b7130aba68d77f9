using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class skipbuttonscript : MonoBehaviour
{

    public GameObject nextbutton;
    public Vector3 punch;
    public float duration, elast;
    public int vibe;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// The next button stays hidden while this one is shown and returns when it is hidden.
    /// </summary>
    private void OnEnable()
    {
        nextbutton.SetActive(false);
        gameObject.transform.DOPunchScale(punch, duration, vibe, elast);
    }

    private void OnDisable()
    {
        nextbutton.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
