/*
 * Shows one saved equipment slot, chosen by SlotID, with its item name and count, and reports when
 * its item has been dragged out and used. Init loads the slot's item once, and Update turns the
 * draggable's Used signal into an ItemUsed flag that an owner polls and resets with ClearItemUsed.
 * Dragging is allowed only when the slot holds a nonzero item with a nonzero amount that carries
 * requiredTag, and the lock image always mirrors whether dragging is enabled.
 */
using TMPro;
using UnityEngine;

public class EquipmentSlotHome : MonoBehaviour
{
    public int SlotID;
    public GameObject lockImage;

    TextMeshProUGUI textMesh;
    DraggableSimple draggable;
    bool itemUsed = false;

    ItemBaseData itemBaseData;

    public bool ItemUsed => itemUsed;

    bool initialized = false;

    public string requiredTag;

    private void Awake()
    {
        Init();
        UpdateText();
    }

    private void Init()
    {
        // Awake, UpdateText and CanBeDragged all call Init, so this guard makes the setup run only
        // once.
        if (initialized) return;

        textMesh = GetComponentInChildren<TextMeshProUGUI>();
        draggable = GetComponent<DraggableSimple>();

        initialized = true;

        ItemSave save = SaveManager.GetEquipmentSlot(SlotID);



        if (save != null && save.ID != 0)
        {
            itemBaseData = Database.GetItemBaseData(save.ID);
        }
    }


    private void Update()
    {
        if (draggable != null && draggable.Used)
        {
            draggable.ClearUse();
            itemUsed = true;
        }
    }

    public void UpdateText()
    {
        Init();

        ItemSave save = SaveManager.GetEquipmentSlot(SlotID);

        bool empty = false;

        // The slot shows as empty when the save is missing, its ID is 0 or its amount is 0.
        if (save == null || save.ID == 0 || save.amount == 0)
        {
            textMesh.text = "Empty";
            empty = true;
        }

        if (!empty)
        {

            // The item data is reloaded because the slot's contents may have changed since Init.
            itemBaseData = Database.GetItemBaseData(save.ID);

            textMesh.text = string.Format("{0}\n\n{1}/{2}"
            , itemBaseData.name
            , save.amount
            , itemBaseData.maxStack);
        }

        if (draggable != null)
        {
            if (save != null)
                draggable.DragID = save.ID;

            // Slots tagged "battle" are not unlocked when refreshed; BattleCore turns their
            // dragging on and off through SetDraggable.
            if(requiredTag != "battle")
                SetDraggable(true);
        }
    }


    public void SetDraggable(bool canDrag)
    {
        draggable.enabled = canDrag && CanBeDragged();

        if (lockImage != null)
        {
            lockImage.SetActive(!draggable.enabled);
        }
    }

    private bool CanBeDragged()
    {
        if (!initialized)
        {
            Init();
        }

        if (draggable == null) return false;

        ItemSave save = SaveManager.GetEquipmentSlot(SlotID);

        if (save == null) return false;
        if (save.ID == 0 || save.amount == 0) return false;

        if (itemBaseData == null) return false;
        if (!itemBaseData.ContainsTag(requiredTag)) return false;

        return true;
    }

    public void ClearItemUsed()
    {
        itemUsed = false;
    }

}
