/*
 * On the first frame, if the saved L1J1 value is below 1, hides both title panels and starts level
 * 1 at once in game mode 0 with the classic-mode buttons shown and the health groups hidden;
 * otherwise it does nothing.
 */
using UnityEngine;
using DG.Tweening;

public class startOnFirstLoad : MonoBehaviour
{

    public GameObject titlepanel, titlepanel2;
    public JumpPrefab jumpprefabscript;
    public Game gameScript;
    public AudioSource musicsource;
    public AudioClip sound;
    // Start is called before the first frame update
    void Start()
    {
        // GetInt returns 0 for a missing key, so a fresh install takes this branch.
        if (PlayerPrefs.GetInt("L1J1") < 1)
        {
            AudioSource landingsource = GetComponentInParent<AudioSource>();
            titlepanel.SetActive(false);
            titlepanel2.SetActive(false);
            // Finishes all running tweens at once, so no tween keeps animating after the title
            // panels are hidden.
            DOTween.CompleteAll();
            gameScript.DisableMenuPlayers();
            gameScript.gameMode = 0;
            gameScript.HealthGroup.SetActive(false);
            gameScript.HealthGroupP.SetActive(false);
            gameScript.classicmodeuibuttons.SetActive(true);
            gameScript.HealthGroupP.SetActive(false);
            gameScript.classicmodeuibuttonsP.SetActive(true);
            gameScript.inGamePanelCG.interactable = true;
            gameScript.inGamePanelCGP.interactable = true;
            gameScript.resetmultiplier();


            gameScript.Level = 1;
            gameScript.SetUpGame(1);
            gameScript.NextJump(1);
            gameScript.SwitchCameras();
            musicsource.Stop();
            gameScript.inGamePanel.SetActive(true);
            landingsource.PlayOneShot(sound);
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
