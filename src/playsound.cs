/*
 * Plays up to two clips through one AudioSource, either when called or automatically when the
 * object is enabled.
 */
using UnityEngine;

public class playsound : MonoBehaviour
{
    // Start is called before the first frame update
    public AudioClip sound1;
    public AudioClip sound2;
    public float vol1;
    public float vol2;
    public bool playawake1;
    public bool playawake2;
    public AudioSource audios;

    void Start()
    {
        audios = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// On first activation this runs before Start, so audios must already be set in the Inspector
    /// for the wake-up sounds to play.
    /// </summary>
    void OnEnable()
    {
        if (playawake1)
            {
            play1();
            }
        if (playawake2)
        {
            play2();
        }
    }

    public void play1()
    {
        audios.PlayOneShot(sound1,vol1);
    }
    public void play2()
    {
        audios.PlayOneShot(sound2, vol2);
    }
}
