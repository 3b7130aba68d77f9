/*
 * Finds the Game component through the "_manager" tag in Awake. OpenCharSelect then activates the
 * landscape or portrait character panel that Game holds.
 */
using UnityEngine;
using DG.Tweening;

public class charselectbutton : MonoBehaviour
{
    public Camera camera1;
    public GameObject CharSelectLand;
    public GameObject CharSelectPort;
    public Game gamesc;
    private void Awake()
    {
       gamesc = GameObject.FindGameObjectWithTag("_manager").GetComponent<Game>();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void OpenCharSelect()
    {
        camera1 = Camera.main;
        CharSelectLand = gamesc.charselectpanelL;
        CharSelectPort = gamesc.charselectpanelP;
        // Only aspects above 1 count as landscape, so an exactly square view opens the portrait
        // panel.
        if (camera1.aspect > 1)
        {
            CharSelectLand.SetActive(true);
        }
        else
        {
            CharSelectPort.SetActive(true); 

        }
    }
}
