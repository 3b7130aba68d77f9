/*
 * Gives a button a click sound that plays through the same mixer group as the audio source on the
 * object tagged _manager.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

[RequireComponent (typeof (Button))]
public class PlayButtonSound : MonoBehaviour
{
    public AudioClip sound;

    public AudioSource sourcepull;

    Button button { get { return GetComponent<Button>(); } }
    AudioSource source { get { return GetComponent<AudioSource>(); } }

    void Start()
    {

        sourcepull = GameObject.FindGameObjectWithTag("_manager").GetComponent<AudioSource>();
        // The source property looks up the AudioSource on each access, so it returns an
        // AudioSource only after this line has added one.
        gameObject.AddComponent<AudioSource>();
        source.outputAudioMixerGroup = sourcepull.outputAudioMixerGroup;
        source.clip = sound;
        source.playOnAwake = false;
        // Each click plays the assigned clip once and can overlap earlier plays.
        button.onClick.AddListener(() => { PlaySound(); });
        
    }

    void PlaySound()
    {
        source.PlayOneShot(sound);
    }
}
