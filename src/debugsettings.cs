/*
 * Whenever it is enabled, shows the boost gate's boostbuttonrandom value and the Game
 * adclockamount value as text.
 */
using UnityEngine;
using TMPro;

public class debugsettings : MonoBehaviour
{
    public Game gamescript;
    public boostgate boostgates;

    public TextMeshProUGUI text1;
    public TextMeshProUGUI text2;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnEnable()
    {
        text1.text = boostgates.boostbuttonrandom.ToString();
        text2.text = gamescript.adclockamount.ToString();
    }
}
