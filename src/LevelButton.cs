/*
 * Level-select button. Start wires up the click and a pointer-enter handler, and unlocks the
 * button only up to one level past the saved progress. Hovering fills in the best time, par time
 * and best rank texts. Clicking stores the level in LevelManager.currentLevel and loads its scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    public LevelData level;
    public TMP_Text bestTime;
    public TMP_Text parTime;
    public TMP_Text bestRank;

    void Start()
    {
        Button b = GetComponent<Button>();
        b.onClick.AddListener(OnClick);

        var trigger = GetComponent<EventTrigger>();
        var entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerEnter;
        entry.callback.AddListener(OnHighlight);
        trigger.triggers.Add(entry);

        // For example, saved progress 2 unlocks indexes up to 3, and with no save (0) only index 1
        // and below are unlocked.
        b.interactable = PlayerPrefs.GetInt("level", 0) + 1 >= level.index;
    }

    void OnHighlight(BaseEventData e)
    {
        // With no saved time UserBestTime returns -1, which hides the best-time text.
        bestTime.gameObject.SetActive(level.UserBestTime()>0);
        bestTime.text = LevelManager.FormatTimeString(level.UserBestTime());
        parTime.text = LevelManager.FormatTimeString(level.BTimeInSeconds);
        bestRank.text = level.BestRank();
    }

    void OnClick()
    {
        LevelManager.currentLevel = level;
        SceneManager.LoadScene(level.sceneName);
    }
}
