/*
 * Drives the gadget selection menu, a fading CanvasGroup over a list whose first child is the
 * selected gadget. While the menu is shown, W and S rotate the children and skip inactive, empty
 * slots. Set copies the top slot's gadget into selectedItem and fills in the name and description.
 * Showing the menu unequips the current gadget, and hiding it equips whichever gadget ended on
 * top.
 */
using UnityEngine;

using TMPro;
using UnityEngine.UI;

using DG.Tweening;

public class GagdetInventory : MonoBehaviour
{
    public CanvasGroup cg;
    bool show;


    public RectTransform listRoot;

    public TMP_Text gDesc;
    public TMP_Text gName;

    public GadgetUI selectedItem;

    GadgetUI[] items;

    public static GagdetInventory Instance;

    private void Awake()
    {
        cg.blocksRaycasts = cg.interactable = false;
        Instance = this;

        // Passing true includes inactive slots, so slots hidden at zero count can still be
        // refreshed later.
        items = listRoot.GetComponentsInChildren<GadgetUI>(true);
    }

    public void Show()
    {
        show = true;
        cg.blocksRaycasts = cg.interactable = true;
        // SetUpdate(true) runs the fade on unscaled time, so it still plays when timeScale is
        // zero.
        cg.DOFade(1, 0.25f).SetUpdate(true);
        Set();

        selectedItem.gadget?.Equip(false);

        // Refreshes every slot, so slots that ran out deactivate and restocked ones reappear.
        foreach (GadgetUI g in items) g.Set();
    }

    public void Hide()
    {
        show = false;
        cg.blocksRaycasts = cg.interactable = false;
        cg.DOFade(0, 0.25f).SetUpdate(true);
        selectedItem.gadget?.Equip(true);
    }

    private void Update()
    {
        if (show)
        {
            if (Input.GetKeyDown(KeyCode.W)) MoveUp();
            else if (Input.GetKeyDown(KeyCode.S)) MoveDown();
        }
    }

    public void MoveUp()
    {
        // Moving the top child to the end brings the next one up; children A, B, C become B, C, A.
        listRoot.GetChild(0).SetAsLastSibling();

        // When the new top slot is inactive, the list rotates again until an active slot is on
        // top.
        if (!listRoot.GetChild(0).gameObject.activeSelf)
        {
            MoveUp();
            return;
        }

        Set();
    }

    public void MoveDown()
    {
        // The last child moves to the front, so A, B, C becomes C, A, B.
        listRoot.GetChild(listRoot.childCount - 1).SetAsFirstSibling();

        if (!listRoot.GetChild(0).gameObject.activeSelf)
        {
            MoveDown();
            return;
        }

        Set();
    }

    public void Set()
    {
        GadgetUI r = Top();

        if (r.gadget == null)
        {
            gDesc.text = "";
            gName.text = "";
        }
        else
        {
            gDesc.text = r.gadget.description;
            gName.text = r.gadget.gadgetName;
        }

        // selectedItem is a separate slot that mirrors the top one.
        selectedItem.gadget = r.gadget;
        selectedItem.Set();
    }

    public GadgetUI Top()
    {
        return listRoot.GetChild(0).GetComponent<GadgetUI>();
    }
}
