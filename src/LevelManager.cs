using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Times the level, pauses it (Escape), opens the gadget inventory (Q) and ranks the finish.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;
    // Set by LevelButton before the level loads.
    public static LevelData currentLevel;

    public GameObject pausePanel;
    public GameObject winPanel;
    public TMP_Text winTime;
    public TMP_Text winRank;

    float levelTime;
    bool isOver;
    bool isPaused;
    bool inInventory;

    public bool IsOver => isOver;
    public bool IsPaused => isPaused;
    public bool InInventory => inInventory;
    // Set when a guard starts a chase; an S rank needs a level finished unseen.
    public bool PlayerSpotted { get; set; }

    private void Awake()
    {
        Instance = this;
        Time.timeScale = 1;
        pausePanel.SetActive(false);
        winPanel.SetActive(false);
    }

    private void Update()
    {
        if (isOver) return;

        levelTime += Time.deltaTime;

        if (Input.GetKeyDown(KeyCode.Escape) && !inInventory)
        {
            isPaused = !isPaused;
            pausePanel.SetActive(isPaused);
            Time.timeScale = isPaused ? 0 : 1;
        }
        else if (Input.GetKeyDown(KeyCode.Q) && !isPaused)
        {
            inInventory = !inInventory;
            if (inInventory) GagdetInventory.Instance.Show();
            else GagdetInventory.Instance.Hide();
            Time.timeScale = inInventory ? 0 : 1;
        }
    }

    public void UIWin()
    {
        if (isOver) return;
        isOver = true;

        PlayerMoveController.Instance.SetMoveType(PlayerMoveController.Instance.win);

        LevelData.Rank rank = LevelData.Rank.C;
        if (levelTime <= currentLevel.ATimeInSeconds && !PlayerSpotted) rank = LevelData.Rank.S;
        else if (levelTime <= currentLevel.ATimeInSeconds) rank = LevelData.Rank.A;
        else if (levelTime <= currentLevel.BTimeInSeconds) rank = LevelData.Rank.B;

        currentLevel.TrySetBestTime(levelTime);
        currentLevel.TrySetBestRank(rank);
        // The level select unlocks every level up to the one after this.
        if (currentLevel.index > PlayerPrefs.GetInt("level", 0)) PlayerPrefs.SetInt("level", currentLevel.index);

        winPanel.SetActive(true);
        winTime.text = FormatTimeString(levelTime);
        winRank.text = rank.ToString();
    }

    /// <summary>
    /// mm:ss.ff, so 75.5 gives "01:15.50".
    /// </summary>
    public static string FormatTimeString(float seconds)
    {
        return TimeSpan.FromSeconds(seconds).ToString(@"mm\:ss\.ff");
    }
}
