/*
 * Asset describing one level: its scene, icon, index, rank time limits and next level. Best time
 * and best rank are stored in PlayerPrefs under keys built from the scene name, where -1 means
 * nothing is saved yet. Each TrySet method writes only when the new value improves on the saved
 * one.
 */
using UnityEngine;

[CreateAssetMenu]
public class LevelData : ScriptableObject
{
    public enum Rank
    {
        S, A, B, C
    }


    public string sceneName;
    public Sprite sprite;
    public int index;

    public float ATimeInSeconds;
    public float BTimeInSeconds;

    public LevelData nextLevel;

    public float UserBestTime()
    {
        return PlayerPrefs.GetFloat( sceneName + "_TIME", -1);
    }

    public void TrySetBestTime(float newTime)
    {
        // A lower time is better; for example, a saved 95.2 is replaced by 90 but not by 100.
        if (UserBestTime() < 0 || newTime < UserBestTime())
        {
            PlayerPrefs.SetFloat(sceneName + "_TIME", newTime);
        }
    }

    // Rank is opposite, we start at S!
    public string BestRank()
    {
        int savedVal = PlayerPrefs.GetInt(sceneName + "_RANK", -1);
        if (savedVal < 0) return "???";

        return ((Rank)savedVal).ToString();
    }

    public void TrySetBestRank(Rank newRank)
    {
        // S is 0 and C is 3, so a lower value is a better rank; for example, a stored B (2) is
        // replaced by A (1).
        if (PlayerPrefs.GetInt(sceneName + "_RANK", -1) < 0 || (int)newRank < PlayerPrefs.GetInt(sceneName + "_RANK", -1))
        {
            PlayerPrefs.SetInt(sceneName + "_RANK", (int)newRank);
        }
    }



}
