using UnityEngine;

/// <summary>
/// Progress unlocks, beside Game on "_manager". UnlockEvents counts completed classic jumps (a
/// saved score above 0); character 1 opens at 20 of them and one more move every 8.
/// </summary>
public class Unlock : MonoBehaviour
{
    public Game gamescript;
    public int UnlockEvents;
    public int movesunlocked;

    void Start()
    {
        CountUnlocks(string.Empty);
    }

    /// <summary>
    /// Runs when a classic jump is completed, before its score is saved, so that jump is
    /// counted too; then the rate box or the result panel follows.
    /// </summary>
    public void checkUnlock()
    {
        CountUnlocks("L" + gamescript.Level + "J" + gamescript.JumpNumber);
        gamescript.checkforratebox();
    }

    void CountUnlocks(string completing)
    {
        UnlockEvents = 0;
        for (int level = 1; level <= 8; level++)
        {
            for (int jump = 1; jump <= 10; jump++)
            {
                string key = "L" + level + "J" + jump;
                if (PlayerPrefs.GetInt(key) > 0 || key == completing)
                {
                    UnlockEvents++;
                }
            }
        }

        if (UnlockEvents >= 20)
        {
            PlayerPrefs.SetInt("P1", 1);
        }

        // Move indexes run 0 to 9, so all ten moves are open at 9.
        movesunlocked = Mathf.Min(UnlockEvents / 8, 9);
    }
}
