/*
 * Shows one icon for each keycard colour the player holds. Start calls UpdateUI once, so later
 * changes to the cards need another call.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyCardUI : MonoBehaviour
{
    public Image red, blue, green;

    void Start()
    {
        UpdateUI();
    }

    public void UpdateUI()
    {
        red.gameObject.SetActive(PlayerMoveController.Instance.cards.Contains(Keycard.RED));
        blue.gameObject.SetActive(PlayerMoveController.Instance.cards.Contains(Keycard.BLUE));
        green.gameObject.SetActive(PlayerMoveController.Instance.cards.Contains(Keycard.GREEN));
    }
}
