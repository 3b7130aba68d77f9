using UnityEngine;

/// <summary>
/// Removes its object once the particle system has no live particles left.
/// </summary>
public class PSDestroy : MonoBehaviour
{
        ParticleSystem ps;


    // Start is called before the first frame update
    void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // The ps check skips objects that have no ParticleSystem.
        if (ps && !ps.IsAlive())
        {
            Destroy(gameObject);
        }
    }
}
