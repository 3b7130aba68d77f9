/*
 * Plays the player character's sound effects on three AudioSources: ManAudio1 plays whooshes and
 * landings, ManAudio2 plays impact hits and ManAudio3 plays grunts. The hit and grunt methods take
 * a Collision, and its relative-velocity magnitude picks a low, mid or high clip set and scales
 * the volume. Each method that swaps a clip stops its source first, so a new sound cuts off the
 * previous one on that source, while LandAudio uses PlayOneShot and layers over whatever is
 * playing.
 */
using UnityEngine;
using UnityEngine.Audio;

public class Sounds : MonoBehaviour
{
    #pragma warning disable CS0649

    public AudioSource ManAudio1, ManAudio2, ManAudio3;
    public AudioClip[] whoosh, hitlow, hitmid, hithigh, gruntlow, gruntmid, grunthigh, gruntlow2, gruntmid2, grunthigh2, land, landin, landintoout;
    public Game gamescript;
    #pragma warning restore CS0649

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so only whoosh[0] to whoosh[2] are picked
    /// here, and whoosh[3] is left for WaveAudio.
    /// </summary>
    public void JumpAudio()
    {
        ManAudio1.Stop();
        ManAudio1.clip = whoosh[Random.Range(0, 3)];
        ManAudio1.Play();
    }

    public void LandAudio()
    {
        ManAudio1.PlayOneShot(land[0], 0.75f);
    }

    public void WaveAudio()
    {
        ManAudio1.Stop();
        ManAudio1.clip = whoosh[3];
        ManAudio1.Play();
    }

    public void HitAudio(Collision col)
    {
        // The three speed ranges don't overlap, so exactly one clip plays per call: speed 9 picks
        // hitlow, 15 hitmid and 25 hithigh.
        if (col.relativeVelocity.magnitude < 10)
        {
            ManAudio2.Stop();
            ManAudio2.clip = hitlow[Random.Range(0, hitlow.Length)];
            // Volume is speed/20 clamped to 0.25–1, so speed 3 gives 0.25, speed 15 gives 0.75,
            // and 20 or more gives full volume.
            ManAudio2.volume = Mathf.Clamp(col.relativeVelocity.magnitude / 20, 0.25f, 1);
            ManAudio2.Play();
        }

        if (col.relativeVelocity.magnitude >= 10 && col.relativeVelocity.magnitude < 20)
        {
            ManAudio2.Stop();
            ManAudio2.clip = hitmid[Random.Range(0, hitmid.Length)];
            ManAudio2.volume = Mathf.Clamp(col.relativeVelocity.magnitude / 20, 0.25f, 1);
            ManAudio2.Play();
        }

        if (col.relativeVelocity.magnitude >= 20)
        {
            ManAudio2.Stop();
            ManAudio2.clip = hithigh[Random.Range(0, hithigh.Length)];
            ManAudio2.volume = Mathf.Clamp(col.relativeVelocity.magnitude / 20, 0.25f, 1);
            ManAudio2.Play();
        }
    }

    public void GruntAudio(Collision col)
    {
        // Finds the Game component on the object tagged _manager on first use and keeps it in the
        // field for later calls.
        if (gamescript == null)
        {
            gamescript = GameObject.FindGameObjectWithTag("_manager").GetComponent<Game>();
        }

        // playerchar 1 uses the second grunt sets, and any other value uses the first sets with
        // the same thresholds.
        if (gamescript.playerchar == 1)
        {
        // Grunt bands break at 12 and 20 and volume is speed/36 clamped, so speed 18 plays a mid
        // grunt at 0.5 and only 36 or more reaches full volume.
        if (col.relativeVelocity.magnitude < 12)
        {
            ManAudio3.Stop();
            ManAudio3.clip = gruntlow2[Random.Range(0, gruntlow2.Length)];
            ManAudio3.volume = Mathf.Clamp(col.relativeVelocity.magnitude / 36, 0.25f, 1);
            ManAudio3.Play();
        }

        if (col.relativeVelocity.magnitude >= 12 && col.relativeVelocity.magnitude < 20)
        {
            ManAudio3.Stop();
            ManAudio3.clip = gruntmid2[Random.Range(0, gruntmid2.Length)];
            ManAudio3.volume = Mathf.Clamp(col.relativeVelocity.magnitude / 36, 0.25f, 1);
            ManAudio3.Play();
        }

        if (col.relativeVelocity.magnitude >= 20)
        {
            ManAudio3.Stop();
            ManAudio3.clip = grunthigh2[Random.Range(0, grunthigh2.Length)];
            ManAudio3.volume = Mathf.Clamp(col.relativeVelocity.magnitude / 36, 0.25f, 1);
            ManAudio3.Play();
        }
    }
        else
        {
            if (col.relativeVelocity.magnitude < 12)
        {
            ManAudio3.Stop();
            ManAudio3.clip = gruntlow[Random.Range(0, gruntlow.Length)];
            ManAudio3.volume = Mathf.Clamp(col.relativeVelocity.magnitude / 36, 0.25f, 1);
            ManAudio3.Play();
        }

        if (col.relativeVelocity.magnitude >= 12 && col.relativeVelocity.magnitude < 20)
        {
            ManAudio3.Stop();
            ManAudio3.clip = gruntmid[Random.Range(0, gruntmid.Length)];
            ManAudio3.volume = Mathf.Clamp(col.relativeVelocity.magnitude / 36, 0.25f, 1);
            ManAudio3.Play();
        }

        if (col.relativeVelocity.magnitude >= 20)
        {
            ManAudio3.Stop();
            ManAudio3.clip = grunthigh[Random.Range(0, grunthigh.Length)];
            ManAudio3.volume = Mathf.Clamp(col.relativeVelocity.magnitude / 36, 0.25f, 1);
            ManAudio3.Play();
        }
        }
    }
}
