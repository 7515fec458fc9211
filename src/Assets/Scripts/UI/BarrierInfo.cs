/*
 * Runs the window shown when the player meets a barrier tile. Load reads the barrier's required
 * tag and fills option buttons in order: first team monsters that know a move tagged
 * barrier:<tag>, then equipment slots 0 to 3 holding a tagged item. barrierOptions is kept in the
 * same order as the buttons. UseOption spends MP or an item, tells MapControl to finish the move
 * and possibly destroy the barrier, while Cancel backs the move out. Both close the window, which
 * clears the lists that the next Load appends to.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class BarrierInfo : MonoBehaviour
{
    public TextMeshProUGUI barrierName;
    public TextMeshProUGUI barrierDescription;
    public TextMeshProUGUI barrierTag;
    public MapControl mapControl;
    public Button[] optionButtons;
    public TextMeshProUGUI[] optionTexts;
    public MonsterSlot[] monsterSlots;
    private string barrierTagValue;
    private bool barrierGetsDestroyed;
    private List<BarrierOption> barrierOptions = new List<BarrierOption>();
    /// <summary>
    /// Holds item ids that already have a button, so the same item in several slots shares one
    /// option.
    /// </summary>
    private List<int> usedItemIDs = new List<int>();

    public void Load(MapTileBaseData tile)
    {
        BarrierBaseData barrierBase = Database.GetBarrierBaseData(tile.specialId);
        barrierName.text = barrierBase.name;
        barrierDescription.text = barrierBase.description;
        barrierTagValue = barrierBase.GetTagValue("barrier");
        barrierTag.text = "I need something with '" + barrierTagValue + "' to get through.";
        barrierGetsDestroyed = barrierBase.getsDestroyed;
        //Populate the option buttons here
        int buttonOff = 0;
        for (int i = 0; i < monsterSlots.Length; i++)
        {
            if (SetButtonForMonster(monsterSlots[i].MonsterDisplay, buttonOff, i))
            {
                buttonOff++;
            }
        }
        if (SetButtonForEquipment(SaveManager.GetEquipmentSlot(0), buttonOff))
        {
            buttonOff++;
        }
        if (SetButtonForEquipment(SaveManager.GetEquipmentSlot(1), buttonOff))
        {
            buttonOff++;
        }
        if (SetButtonForEquipment(SaveManager.GetEquipmentSlot(2), buttonOff))
        {
            buttonOff++;
        }
        if (SetButtonForEquipment(SaveManager.GetEquipmentSlot(3), buttonOff))
        {
            buttonOff++;
        }
    }

    private bool SetButtonForMonster(MonsterDisplayBase display, int buttonOffset, int monsterSlotPosition)
    {
        if (display == null)
        {
            return false;
        }
        //Check Lowest MP Move
        int chosenMPCost = int.MaxValue;
        int chosenMoveID = 0;
        // Picks the cheapest tagged move among the four. A move id of 0 means an empty slot, and
        // if no move is tagged chosenMoveID stays 0, so no button is made.
        CheckMove(display.Stats.move1, ref chosenMPCost, ref chosenMoveID);
        CheckMove(display.Stats.move2, ref chosenMPCost, ref chosenMoveID);
        CheckMove(display.Stats.move3, ref chosenMPCost, ref chosenMoveID);
        CheckMove(display.Stats.move4, ref chosenMPCost, ref chosenMoveID);
        if (chosenMoveID == 0)
        {
            return false;
        }
        MoveBaseData chosenMove = Database.GetMoveBaseData(chosenMoveID);
        optionTexts[buttonOffset].text = $"Use {display.monsterName}'s {chosenMove.name}?\n(Costs {chosenMove.MP_cost.ToString()} of their {display.Stats.currMP.ToString()} MP)";
        optionButtons[buttonOffset].gameObject.SetActive(true);
        // A monster short of MP still gets a disabled button and an option entry, so later buttons
        // keep their indices.
        if (display.Stats.currMP < chosenMove.MP_cost)
        {
            optionButtons[buttonOffset].interactable = false;
        }
        barrierOptions.Add(new BarrierOption{isEquipment = false, index = monsterSlotPosition, MP_cost = chosenMPCost});
        return true;
    }

    /// <summary>
    /// The strict less-than keeps the earlier move on a tie; for example, if move1 and move3 both
    /// cost 5, move1 is chosen.
    /// </summary>
    private void CheckMove(int moveID, ref int lowestCost, ref int lowestMoveID)
    {
        if (moveID == 0)
        {
            return;
        }
        MoveBaseData move = Database.GetMoveBaseData(moveID);
        if (move.ContainsTag("barrier:" + barrierTagValue) && move.MP_cost < lowestCost)
        {
            lowestCost = move.MP_cost;
            lowestMoveID = moveID;
        }
    }

    private bool SetButtonForEquipment(ItemSave item, int buttonOffset)
    {
        if (item == null)
        {
            return false;
        }
        if (item.ID == 0)
        {
            return false;
        }
        ItemBaseData itemBase = Database.GetItemBaseData(item.ID);
        if (!itemBase.ContainsTag("barrier:" + barrierTagValue))
        {
            return false;
        }
        // For a repeated item, the existing option's amount grows and the text at that same index
        // is rewritten. False is returned so no new button is used.
        if (usedItemIDs.Contains(item.ID))
        {
            for (int i = 0; i < barrierOptions.Count; i++)
            {
                if (barrierOptions[i].isEquipment && barrierOptions[i].index == item.ID)
                {
                    barrierOptions[i].amount += item.amount;
                    optionTexts[i].text = $"Use a {itemBase.name}?\n({barrierOptions[i].amount.ToString()} left)";
                }
            }
            return false;
        }
        optionTexts[buttonOffset].text = $"Use a {itemBase.name}?\n({item.amount.ToString()} left)";
        optionButtons[buttonOffset].gameObject.SetActive(true);
        barrierOptions.Add(new BarrierOption { isEquipment = true, index = item.ID, amount = item.amount });
        usedItemIDs.Add(item.ID);
        return true;
    }

    public void Cancel()
    {
        mapControl.CancelBarrierMove();
        CloseWindow();
    }

    private void CloseWindow()
    {
        // Re-enables every button so one disabled for low MP starts out usable at the next Load.
        for (int i=0; i<optionButtons.Length; i++)
        {
            optionButtons[i].interactable = true;
            optionButtons[i].gameObject.SetActive(false);
        }
        barrierOptions.Clear();
        usedItemIDs.Clear();
        gameObject.SetActive(false);
    }

    public void UseOption(int option)
    {
        Debug.Log("Using Option " + option.ToString());
        // For equipment, index holds the item id passed to RemoveEquipment; for monsters, it is
        // the slot position whose MP is reduced.
        BarrierOption o = barrierOptions[option];
        if (o.isEquipment)
        {
            SaveManager.RemoveEquipment(o.index);
            mapControl.UpdateEquipmentDisplays();
        }
        else
        {
            monsterSlots[o.index].MonsterDisplay.Stats.RemoveMP(o.MP_cost);
        }
        mapControl.FinishBarrierTravel();
        // Barriers flagged getsDestroyed at Load are removed after the player passes; others stay.
        if (barrierGetsDestroyed)
        {
            mapControl.DestroyBarrier();
        }
        CloseWindow();
    }
}

/// <summary>
/// One choice in the barrier window. isEquipment decides whether index is an item id or a monster
/// slot position, and whether MP_cost or amount applies.
/// </summary>
internal class BarrierOption
{
    public bool isEquipment;
    public int index;
    public int MP_cost;
    public int amount;
}
