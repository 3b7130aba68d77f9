/*
 * Each frame, compares the main camera's aspect ratio with the cached value and moves this
 * RectTransform vertically when the ratio changes. An aspect below apectamounttoswitch places it
 * at up-downamount; any other aspect places it at up. For example, with a threshold of 1.5 and an
 * aspect of 1.33, y becomes up-downamount.
 */
using UnityEngine;

public class AspectShift : MonoBehaviour {
    public float aspect;
    public Camera cam3;
    public RectTransform topset;
    public float up;
    public float downamount;
    public float apectamounttoswitch;

	// Use this for initialization
	void Start () {
        topset = gameObject.GetComponent<RectTransform>();

    }
    private void Awake()
    {
        topset = gameObject.GetComponent<RectTransform>();

    }

    // Update is called once per frame
    void Update () {
        checkaspect();
    }
    void checkaspect()
    {
        // Repositions only on a change, so a cached value already equal to the camera aspect skips
        // the first placement.
        if(aspect != UnityEngine.Camera.main.aspect)
        {
            aspect = UnityEngine.Camera.main.aspect;
            if(aspect< apectamounttoswitch)
            {
                Down();
            }
			else
			{
                Up();
            }
        }
    }
    void Down()
    {
        topset.anchoredPosition = new Vector2(topset.anchoredPosition.x, up-downamount);
    }
    void Up()
    {
        topset.anchoredPosition = new Vector2(topset.anchoredPosition.x, up);
    }
}
