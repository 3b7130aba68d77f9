/*
 * On each enable, shows the tap-and-hold or tap-tap instruction words to match the game's control
 * mode. It then records the out spot's position and moves this object to monoSpot over two
 * seconds.
 */
using UnityEngine;
using DG.Tweening;

public class HowToMonolith : MonoBehaviour
{
    public Vector3 spot1;
    public GameObject monoSpot, monooutspot, taptapword, tapholdwords;
    public Game gamescript;

    void Start()
    {
        spot1 = monooutspot.transform.position;
    }

    void OnEnable()
    {
        if (gamescript.isNewControls)
        {
            tapholdwords.SetActive(true);
            taptapword.SetActive(false);
        }
        else
        {
            taptapword.SetActive(true);
            tapholdwords.SetActive(false);
        }

        // Set here as well as in Start, because Unity calls OnEnable before Start on the first
        // activation.
        spot1 = monooutspot.transform.position;
        transform.DOMove(monoSpot.transform.position, 2f);
    }

    void Update()
    {
        
    }

}
