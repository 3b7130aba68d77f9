/*
 * Slides a pop-up window in from local X 600 each time it is enabled and slides it back out before
 * deactivating it. yesSet records the new-controls choice in Game and PlayerPrefs.
 */
using UnityEngine;
using DG.Tweening;

public class ControlsPopUp : MonoBehaviour
{
    public Game gamescript;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnEnable()
    {
        this.gameObject.transform.localPosition = Vector3.zero;
        // From() starts the window at X 600 and eases it to the centered position set just above.
        transform.DOLocalMoveX(600, .25f).SetEase(Ease.OutCubic).From().SetDelay(0);

    }

    public void closeWindow()
    {
        transform.DOLocalMoveX(600, .25f).SetEase(Ease.OutCubic).SetDelay(0f).OnComplete(disableWindow);
        
    }
    

    public void disableWindow()
    {
        this.gameObject.SetActive(false);
    }

    public void yesSet()
    {
        gamescript.isNewControls = true;
        PlayerPrefs.SetInt("isNewControls", 1);
        closeWindow();
    }


}
