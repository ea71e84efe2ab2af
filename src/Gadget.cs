/*
 * An inventory item asset holding display data and a count. Equip and Use forward to UnityEvents
 * set in the inspector. EQUIP_NVG and USE_NVG are handlers those events can call to drive the
 * player's night-vision object and post-process weight.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu]
public class Gadget : ScriptableObject
{
    public UnityEvent<bool> onEquip;
    public UnityEvent<bool> onUse;
    public int startingAmount = 0;
    int count;
    public bool consumable;
    public GameObject prefab;

    public int Count
    {
        get { return count; }
        set { count = value; }
    }

    public string gadgetName;
    public string gadgetNameShort;
    [TextArea] public string description;
    public Sprite image;
    public bool waitToExit;

    public void Equip(bool val)
    {
        onEquip?.Invoke(val);
    }

    public void Use()
    {
        onUse?.Invoke(consumable);

        // The event receives the consumable flag before the count drops, and non-consumables keep
        // their count.
        if (consumable) count--;
    }

    public void EQUIP_NVG(bool val)
    {
        // Weight is cleared on unequip so night vision cannot stay on once the object is hidden.
        if (!val) PlayerMoveController.Instance.NVG_PPV.weight = 0;

        PlayerMoveController.Instance.nvgObj.SetActive(val);
    }

    public void USE_NVG()
    {
        // Toggles the weight; any value other than exactly 1 becomes 1.
        PlayerMoveController.Instance.NVG_PPV.weight = PlayerMoveController.Instance.NVG_PPV.weight == 1 ? 0 : 1;
    }

    public void Add()
    {
        if (!Application.isPlaying) return;

        Count += 1;
        // Refreshes the selected slot so its quantity shows the new count.
        GagdetInventory.Instance.selectedItem.Set();
    }
}
