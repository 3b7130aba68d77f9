using UnityEngine;

/// <summary>
/// Resets the panel to its parent's center both on first load and every re-enable.
/// </summary>
public class CenterOnEnable : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnEnable()
    {
        this.gameObject.GetComponent<RectTransform>().localPosition = Vector3.zero;
    }
    private void Awake()
    {
        this.gameObject.GetComponent<RectTransform>().localPosition = Vector3.zero;
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
