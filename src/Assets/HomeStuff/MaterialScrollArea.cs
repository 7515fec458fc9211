/*
 * Builds the material list with one MaterialButton for each saved item whose data lacks the
 * equippable tag. Restart destroys those buttons and rebuilds the list from the save, and
 * HideAuras clears every highlight.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaterialScrollArea : MonoBehaviour
{
    public MaterialButton buttonPrefab;
    public RectTransform content;
    public ItemTab itemTab;

    private void Awake()
    {
        List<ItemSave> itemsSaves = SaveManager.GetItemSaves();
        List<ItemSave> materials = new List<ItemSave>();
        for (int i=0; i<itemsSaves.Count; i++)
        {
            ItemBaseData itemBase = Database.GetItemBaseData(itemsSaves[i].ID);
            if (!itemBase.ContainsTag("equippable"))
            {
                // Copies amount and ID into a new ItemSave rather than passing the saved object
                // along.
                materials.Add(new ItemSave{amount = itemsSaves[i].amount, ID = itemsSaves[i].ID});
            }
        }
        foreach (ItemSave item in materials)
        {
            MaterialButton m = Instantiate(buttonPrefab, content);
            m.Initialize(item, itemTab);
        }
    }

    public void Restart()
    {
        MaterialButton[] mbs = GetComponentsInChildren<MaterialButton>();
        for (int i = mbs.Length - 1; i >= 0; i--)
        {
            Destroy(mbs[i].gameObject);
        }
        // Awake is reused as the rebuild step once the old buttons are destroyed.
        Awake();
    }

    public void HideAuras()
    {
        MaterialButton[] mbs = GetComponentsInChildren<MaterialButton>();
        for (int i=mbs.Length-1; i>=0; i--)
        {
            mbs[i].ShowAura(false);
        }
    }
}
