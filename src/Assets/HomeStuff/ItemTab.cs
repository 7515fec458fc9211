/*
 * Drives the home item tab's two detail panels. ShowMaterial lists where a material comes from,
 * meaning gather points on unlocked maps and monster drops, and which known recipes use it.
 * ShowEquipment shows a craftable item, the most that can be crafted, and whether it can be moved
 * into an equipment slot. The slider picks a craft count and SliderChanged rewrites the
 * needed-versus-owned lines. Craft, Take and ClearEquipmentSlot change the save, rebuild both
 * scroll areas and redraw the equipment panel through the stored currItemId and currRecipeId.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ItemTab : MonoBehaviour
{
    public RectTransform materialDisplay;
    public RectTransform equipmentDisplay;
    public RectTransform matFoundContent;
    public RectTransform matUsedContent;
    public TextMeshProUGUI matName;
    public TextMeshProUGUI matDescription;
    public TextMeshProUGUI matInfoPrefab;
    public TextMeshProUGUI equipName;
    public TextMeshProUGUI equipDescription;
    public TextMeshProUGUI craftButtonText;
    public TextMeshProUGUI equipMaterials;
    public Slider slider;
    public Button craftButton;
    public Button takeButton;
    public EquipmentScrollArea equipmentScrollArea;
    public MaterialScrollArea materialScrollArea;
    public EquipmentSlotHome[] equipmentSlots;
    /// <summary>
    /// ShowMaterial and ShowEquipment set these fields, and the craft, take and slider handlers
    /// read them instead of taking arguments.
    /// </summary>
    int currItemId;
    int currRecipeId;

    /// <summary>
    /// Both panels start hidden until a button picks an item.
    /// </summary>
    private void Awake()
    {
        materialDisplay.gameObject.SetActive(false);
        equipmentDisplay.gameObject.SetActive(false);
    }

    public void ShowMaterial(int itemId)
    {
        // Clears every highlight in both lists. The clicked MaterialButton turns its own aura back
        // on after this call returns.
        materialScrollArea.HideAuras();
        equipmentScrollArea.HideAuras();
        currItemId = itemId;
        materialDisplay.gameObject.SetActive(true);
        equipmentDisplay.gameObject.SetActive(false);

        ItemBaseData itemBase = Database.GetItemBaseData(itemId);
        matName.text = itemBase.name;
        matDescription.text = itemBase.description;
        
        //Gathering Details
        List<int> gatherKeys = Database.GetGatherKeys();
        // Collects the ids of gather points whose i1, i2 or i3 slot yields this item.
        List<int> foundGathers = new List<int>();
        for (int i=0; i<gatherKeys.Count; i++)
        {
            GatherBaseData gatherData = Database.GetGatherBaseData(gatherKeys[i]);
            if (gatherData.i1 == itemId || gatherData.i2 == itemId || gatherData.i3 == itemId)
            {
                foundGathers.Add(gatherData.id);
            }
        }
        List<string> foundMaps = new List<string>();
        List<string> mapKeys = SaveManager.GetUnlockedMapKeys();
        foreach (string key in mapKeys)
        {
            MapBaseData mapData = Database.GetMapBaseData(key);
            // Maps without tile data are skipped.
            if (mapData.mapTiles == null)
            {
                continue;
            }
            for (int i=0; i<mapData.mapTiles.Length; i++)
            {
                if (mapData.mapTiles[i].special == "gather" && foundGathers.Contains(mapData.mapTiles[i].specialId))
                {
                    foundMaps.Add(mapData.name);
                    // Stops at the first matching gather tile, so each map is listed at most once.
                    break;
                }
            }
        }

        // GetComponentsInChildren also returns the container's own RectTransform. Objects named
        // Content are therefore kept, and everything else left from the previous item is
        // destroyed.
        RectTransform[] mfChildren = matFoundContent.GetComponentsInChildren<RectTransform>();
        for (int i = mfChildren.Length - 1; i >= 0; i--)
        {
            if (mfChildren[i].gameObject.name != "Content")
            {
                Destroy(mfChildren[i].gameObject);
            }
        }
        RectTransform[] muChildren = matUsedContent.GetComponentsInChildren<RectTransform>();
        for (int i = muChildren.Length - 1; i >= 0; i--)
        {
            if (muChildren[i].gameObject.name != "Content")
            {
                Destroy(muChildren[i].gameObject);
            }
        }
        foreach (string map in foundMaps)
        {
            TextMeshProUGUI newText = Instantiate(matInfoPrefab, matFoundContent);
            newText.text = $"Gathered in {map}";
        }
        //Monster Details
        List<int> monsterKeys = Database.GetMonsterKeys();
        // A monster adds two lines if the item is both its common and its rare drop.
        for (int i=0; i<monsterKeys.Count; i++)
        {
            MonsterBaseData monsterData = Database.GetMonsterBaseData(monsterKeys[i]);
            if (monsterData.common == itemId)
            {
                TextMeshProUGUI newText = Instantiate(matInfoPrefab, matFoundContent);
                newText.text = $"Common drop from {monsterData.UpperName}";
            }
            if (monsterData.rare == itemId)
            {
                TextMeshProUGUI newText = Instantiate(matInfoPrefab, matFoundContent);
                newText.text = $"Rare drop from {monsterData.UpperName}";
            }
        }
        
        //Recipe Details
        List<RecipeBaseData> recipesOf = Database.GetRecipesThatUse(itemId);
        List<int> knownRecipes = SaveManager.GetUnlockedRecipes();
        int unknownCount = 0;
        // Recipes that use the item but are not yet unlocked are only counted, not named.
        foreach (RecipeBaseData recipe in recipesOf)
        {
            if (knownRecipes.Contains(recipe.id))
            {
                TextMeshProUGUI newText = Instantiate(matInfoPrefab, matUsedContent);
                ItemBaseData itemResult = Database.GetItemBaseData(recipe.result);
                newText.text = itemResult.name;
            }
            else
            {
                unknownCount++;
            }
        }
        
        // Unknown recipes collapse into one line, with singular wording when there is exactly one.
        if (unknownCount > 0)
        {
            TextMeshProUGUI newText = Instantiate(matInfoPrefab, matUsedContent);
            if (unknownCount == 1)
            {
                newText.text = $"{unknownCount.ToString()} unknown recipe";
            }
            else
            {
                newText.text = $"{unknownCount.ToString()} unknown recipes";
            }
        }
    }

    public void ShowEquipment(int itemId, int recipeId)
    {
        materialScrollArea.HideAuras();
        equipmentScrollArea.HideAuras();
        currItemId = itemId;
        currRecipeId = recipeId;
        materialDisplay.gameObject.SetActive(false);
        // An id of zero means nothing is selected, so the panel is hidden, though both ids are
        // still stored.
        if (itemId == 0 || recipeId == 0)
        {
            equipmentDisplay.gameObject.SetActive(false);
            return;
        }
        equipmentDisplay.gameObject.SetActive(true);

        ItemBaseData itemBase = Database.GetItemBaseData(itemId);
        RecipeBaseData recipeBase = Database.GetRecipeBaseData(recipeId);
        equipName.text = itemBase.name;
        equipDescription.text = itemBase.description;

        Debug.Log($"I have {SaveManager.GetItemCount(itemId).ToString()} {itemBase.name}");
        // Take stays disabled while none of the item is held.
        if (SaveManager.GetItemCount(itemId) <= 0)
        {
            takeButton.interactable = false;
        }
        else
        {
            takeButton.interactable = true;
        }

        //How many can I make?
        int maxCraftAmount = int.MaxValue;
        // Each distinct component limits crafts to its owned count divided by how often it appears
        // in the recipe, using integer division. For example, components [5, 5, 7] with 5 of item
        // 5 and 3 of item 7 give 5/2 = 2 and 3/1 = 3, so at most 2 crafts.
        foreach (int component in recipeBase.components)
        {
            int componentAmount = SaveManager.GetItemCount(component);
            int componentCount = 0;
            foreach (int c in recipeBase.components)
            {
                if (component == c)
                {
                    componentCount++;
                }
            }
            componentAmount /= componentCount;
            if (componentAmount < maxCraftAmount)
            {
                maxCraftAmount = componentAmount;
            }
        }

        slider.maxValue = maxCraftAmount;
        // With at least one craft possible the slider starts at 1; otherwise it is pinned to 0 and
        // crafting is disabled.
        if (maxCraftAmount > 0)
        {
            slider.minValue = 1f;
            craftButton.interactable = true;
        }
        else
        {
            craftButton.interactable = false;
            slider.minValue = 0f;
        }
        slider.value = slider.minValue;
        // Called directly so the material lines and the button label match the reset slider value.
        SliderChanged();
    }

    public void Craft()
    {
        Debug.Log($"Slider value is {slider.value}. I'm adding that many of " + Database.GetItemBaseData(currItemId).name);
        SaveManager.AddItem(currItemId, (int)slider.value);
        RecipeBaseData recipe = Database.GetRecipeBaseData(currRecipeId);
        // Removes the slider amount once per listed component. A component listed twice therefore
        // costs twice the amount, which matches the count-times-value figure shown by
        // SliderChanged.
        foreach (int component in recipe.components)
        {
            SaveManager.RemoveItem(component, (int)slider.value);
        }
        // Both lists are rebuilt and the panel redrawn so the counts, slider limit and Take state
        // reflect the new totals.
        materialScrollArea.Restart();
        equipmentScrollArea.Restart();
        ShowEquipment(currItemId, currRecipeId);
    }

    public void Take()
    {
        if (!SaveManager.HasEmptyEquipmentSlot())
        {
            return;
        }
        ItemBaseData itemBase = Database.GetItemBaseData(currItemId);
        int itemCount = SaveManager.GetItemCount(currItemId);

        int spaceLeft = SaveManager.EquipmentSlotAmountSpace(currItemId, itemBase.maxStack);
        // Moves at most one stack. The amount is capped by the held count and maxStack, then
        // further by a positive space value from SaveManager. For example, 10 held, maxStack 5 and
        // space 3 moves 3; with space 0 it moves 5.
        int tempAmount = Mathf.Min(itemCount, itemBase.maxStack);
        if (spaceLeft > 0)
        {
            tempAmount = Mathf.Min(spaceLeft, tempAmount);
        }
        
        
        SaveManager.RemoveItem(currItemId, tempAmount);
        SaveManager.AddToEquipmentSlot(currItemId, tempAmount, itemBase.maxStack);
        RefreshEquipmentSlots();
        materialScrollArea.Restart();
        equipmentScrollArea.Restart();
        ShowEquipment(currItemId, currRecipeId);
    }

    public void SliderChanged()
    {
        equipMaterials.text = "";
        craftButtonText.text = "Craft " + ((int)slider.value).ToString();
        RecipeBaseData recipe = Database.GetRecipeBaseData(currRecipeId);
        // Tracks components already listed, so a repeated component yields one line with its full
        // need. For example, [5, 5, 7] at slider 3 shows 6/owned for item 5 and 3/owned for item
        // 7.
        List<int> alreadyDoneKeys = new List<int>();
        foreach (int component in recipe.components)
        {
            if (alreadyDoneKeys.Contains(component))
            {
                continue;
            }
            alreadyDoneKeys.Add(component);
            ItemBaseData itemBase = Database.GetItemBaseData(component);
            int amount = SaveManager.GetItemCount(component);
            int count = 0;
            foreach (int c in recipe.components)
            {
                if (component == c)
                {
                    count++;
                }
            }
            equipMaterials.text = $"{equipMaterials.text}{count * (int)slider.value}/{amount} {itemBase.name}\n";
        }
    }

    public void ClearEquipmentSlot(int id)
    {
        // Empties one equipment slot in the save, then refreshes the lists, the panel and the slot
        // labels just as Take does.
        SaveManager.RemoveFromEquipmentSlot(id);
        materialScrollArea.Restart();
        equipmentScrollArea.Restart();
        ShowEquipment(currItemId, currRecipeId);
        RefreshEquipmentSlots();
    }

    public void RefreshEquipmentSlots()
    {
        foreach(EquipmentSlotHome ess in equipmentSlots)
        {
            ess.UpdateText();
        }
    }
}
