/*
 * A material list entry shows the held count and name from the save. When clicked, it opens the
 * material panel and then lights its own aura.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MaterialButton : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private RawImage aura;
    private ItemTab itemTab;
    public int itemID { get; set; }

    public void Initialize(ItemSave item, ItemTab itemTab)
    {
        itemID = item.ID;
        this.itemTab = itemTab;
        SetName();
    }

    public void SetName()
    {
        // Reads the count from SaveManager, not from the ItemSave passed to Initialize, so calling
        // SetName again refreshes it.
        int amount = SaveManager.GetItemCount(itemID);
        string itemName = Database.GetItemBaseData(itemID).name;
        text.text = string.Format("{0} x {1}", amount, itemName);
    }

    public void Activate()
    {
        itemTab.ShowMaterial(itemID);
        ShowAura(true);
    }

    public void ShowAura(bool show)
    {
        aura.enabled = show;
    }
}
