/*
 * One inventory slot showing a Gadget's short name, quantity and sprite. Set refreshes the slot
 * and hides it at zero count. Use spends one, and when the slot empties it moves the list on.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GadgetUI : MonoBehaviour
{
    public Image gImage;
    public TMP_Text gName;
    public TMP_Text qty;

    public Gadget gadget;

    Sprite empty;

    private void Awake()
    {
        // The sprite set in the scene is kept as the image for an empty slot.
        empty = gImage.sprite;

        if (gadget)
        {
            // Counts live on the asset, so each slot resets its gadget to the starting amount on
            // load.
            gadget.Count = gadget.startingAmount;
        }

        Set();
    }

    public void Set()
    {
        qty.gameObject.SetActive(gadget != null);

        if (gadget == null)
        {
            gName.text = "NONE";
            gImage.sprite = empty;
            return;
        }

        gName.text = gadget.gadgetNameShort;
        qty.text = gadget.Count.ToString();
        gameObject.SetActive(gadget.Count > 0);

        gImage.sprite = gadget.image;
    }

    public void Use()
    {
        gadget.Use();
        gameObject.SetActive(gadget.Count > 0);

        // MoveUp rotates the list so that an active slot is on top again.
        if (gadget.Count == 0) GagdetInventory.Instance.MoveUp();
    }

}
