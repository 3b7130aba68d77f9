/*
 * Holds the three UI Text fields of one leaderboard row; Disable blanks all three so the row shows
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CustomLeaderboardFiledsHolder1 : MonoBehaviour
{
    public Text rank;
    public Text score;
    public Text playerName;

    void Awake()
    {
    }

    public void Disable()
    {
        rank.text = string.Empty;
        score.text = string.Empty;
        playerName.text = string.Empty;
    }
}
