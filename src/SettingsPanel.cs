/*
 * On enable, sets the two control toggles from the Game component's isNewControls flag, reads both
 * mixer volumes back into the sliders and tweens the panel to the landed panel's InSpot. The
 * toggle and slider handlers write back to the Game flag, the mixer and PlayerPrefs. Slider values
 * are treated as linear gains while the mixer holds decibels, so reading converts with 10^(dB/20)
 * and writing with 20·log10(value).
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using DG.Tweening;

public class SettingsPanel : MonoBehaviour
{

    public LandedPanel landedPanelScript;
    public Slider fxvolume, musicvolume;

    public AudioMixer mixer;
    public Game gamescript;
    public float fxfloat, musicfloat;
    public Toggle tapandhold, tap4;

    // Start is called before the first frame update
    void Start()
    {
        
    }


    private void OnEnable()
    {
        if (gamescript.isNewControls == true)
        {
            tapandhold.isOn = true;
            tap4.isOn = false;
        }
        else
        {
            tap4.isOn = true;
            tapandhold.isOn = false;
        }

        

        mixer.GetFloat("FXXVolume", out fxfloat);
        mixer.GetFloat("MusicVolume", out musicfloat);
        // A channel at -80 dB reads back as 10^-4 = 0.0001, so a muted channel shows an almost
        // empty slider.
        musicvolume.value = Mathf.Pow(10, musicfloat / 20);
        fxvolume.value = Mathf.Pow(10, fxfloat / 20);

        DOTween.CompleteAll();
        transform.DOMove(landedPanelScript.InSpot.transform.position, 0.5f).SetEase(Ease.OutCubic);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void onTapHoldToggle()
    {
        gamescript.isNewControls = true;
        PlayerPrefs.SetInt("isNewControls", 1);
    }

    public void onTap4Toggle()
    {
        gamescript.isNewControls = false;
        PlayerPrefs.SetInt("isNewControls", 0);
    }

    public void OnChangeMusicSlider()
    {
        // log10 of zero is negative infinity, so zero maps to -80 dB instead; a value of 0.5 gives
        // about -6 dB.
        if (musicvolume.value == 0)
        {
            mixer.SetFloat("MusicVolume", -80);
        }
        else
        {
            mixer.SetFloat("MusicVolume", Mathf.Log10(musicvolume.value) * 20);
        }

        PlayerPrefs.SetFloat("musicvolumeprefs", musicvolume.value);
    }

    public void OnChangeFxSlider()
    {
        if (fxvolume.value == 0)
        {
            mixer.SetFloat("FXXVolume", -80);
        }
        else
        {
            mixer.SetFloat("FXXVolume", Mathf.Log10(fxvolume.value) * 20);
        }

        PlayerPrefs.SetFloat("fxvolumeprefs", fxvolume.value);
    }


}
