/*
 * Attaches a component whose start, enable and frame hooks are empty.
 */
using UnityEngine;

public class ObjectReset : MonoBehaviour
{
    void Start()
    {
        
    }

    void OnEnable ( )
    {
    }

    void Update()
    {
        
    }
}
