/*
 * Shows a one-time attention pulse until its button is clicked, and keeps the clicked state in
 * PlayerPrefs under "pulse" plus prefsstring.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class newcharselect : MonoBehaviour
{
    public Game gamsescript;

    public string prefsstring;
    public float time1;
    public float amount1;
    public int vibe1;
    public Vector3 vec1;
    public Button button1;
    // Start is called before the first frame update

    void Start()
    {
        button1.onClick.AddListener(TaskOnClick);
    }
    void Update()
    {

    }

    void OnEnable()
    {
        if (PlayerPrefs.GetInt("pulse" + prefsstring, 0) == 0)
        {
            transform.DOPunchScale(vec1, time1, vibe1, amount1);
        }
        else
        {
            // After a click the flag is 1, so this object hides itself on every later enable until
            // reset sets the flag back to 0.
            this.gameObject.SetActive(false);
        }
    }

    public void reset()
    {
        PlayerPrefs.SetInt("pulse" + prefsstring, 0);
    }

    void TaskOnClick()
    {
        PlayerPrefs.SetInt("pulse" + prefsstring, 1);
    }
}
