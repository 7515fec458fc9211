/*
 * Represents one unlocked recipe in a list. Initialize must run before SetName or Activate,
 * because it stores the tab and resolves the recipe's result item, which both of them use.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EquipmentButton : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI text;
    [SerializeField]
    RawImage aura;

    public int itemID { get; set; }
    public int recipeID { get; set; }

    ItemTab itemTab;

    public void Initialize(int recipeID, ItemTab itemTab)
    {
        this.itemTab = itemTab;
        this.recipeID = recipeID;
        itemID = Database.GetRecipeBaseData(recipeID).result;

        SetName();
    }

    public void SetName()
    {
        int count = SaveManager.GetItemCount(itemID);

        string itemName = Database.GetItemBaseData(itemID).name;

        // The count comes first, so three owned items named Sword read "3 x Sword".
        text.text = String.Format("{0} x {1}", count, itemName);
    }

    public void Activate()
    {
        itemTab.ShowEquipment(itemID, recipeID);
        ShowAura(true);
    }

    public void ShowAura(bool show)
    {
        aura.enabled = show;
    }

}
