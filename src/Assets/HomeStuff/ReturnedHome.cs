/*
 * Reports the outcome of an exploration when the home scene opens, based on the returning_home
 * PlayerPrefs value. A value of 1 banks the material bag into the inventory, unlocks newly
 * possible recipes and lists captures. A value of 2 empties the bag and equipment and warns of the
 * loss. Results appear as header and detail text copies under content, the save is written, and
 * the flag is reset to 0 so reopening the scene shows nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ReturnedHome : MonoBehaviour
{
    public RectTransform content;
    public RectTransform resultsArea;
    public TextMeshProUGUI header;
    public TextMeshProUGUI detail;

    private void Awake()
    {
        if (PlayerPrefs.GetInt("returning_home", 0) == 1)
        {
            // Materials are added before UnlockRecipes so items just brought home count toward
            // recipe unlocks.
            bool showResults = HandleMaterials();
            UnlockRecipes();
            // The compound OR always runs HandleCaptures, even when materials have already set
            // showResults.
            showResults |= HandleCaptures();
            resultsArea.gameObject.SetActive(showResults);
            SaveManager.Save();
        }
        else if (PlayerPrefs.GetInt("returning_home", 0) == 2)
        {
            resultsArea.gameObject.SetActive(true);
            LostMaterials();
            HandleCaptures();
            SaveManager.Save();
        }
        // Reset on every path, including when no flag was set.
        PlayerPrefs.SetInt("returning_home", 0);
    }

    private bool HandleMaterials()
    {
        bool showResults = false;
        // Tallies each nonzero item id in the bag. For example, a bag of [3, 3, 8] yields a line
        // of 2 for item 3 and 1 for item 8.
        Dictionary<int, int> found = new Dictionary<int, int>();
        int[] materials = SaveManager.GetMaterialBag();
        for (int i=0; i<materials.Length; i++)
        {
            SaveManager.AddItem(materials[i], 1);
            // Zero entries skip the tally and do not make the results area visible.
            if (materials[i] == 0)
            {
                continue;
            }
            showResults = true;
            if (!found.ContainsKey(materials[i]))
            {
                found.Add(materials[i], 0);
            }
            found[materials[i]]++;
        }
        SaveManager.EmptyMaterialBag();
        if (found.Count > 0)
        {
            TextMeshProUGUI newText = Instantiate(header, content);
            newText.text = "Gathered Materials";
            foreach (KeyValuePair<int, int> result in found)
            {
                TextMeshProUGUI newDetail = Instantiate(detail, content);
                newDetail.text = $"{result.Value.ToString()} {Database.GetItemBaseData(result.Key).name}";
            }
        }
        return showResults;
    }
    private bool HandleCaptures()
    {
        // Returns false without adding a header when nothing was captured. Otherwise it lists each
        // name and clears the saved list so the names are not shown again.
        List<string> names = SaveManager.GetCapturedMonsterNames();
        if (names.Count == 0)
        {
            return false;
        }
        TextMeshProUGUI newText = Instantiate(header, content);
        newText.text = "Captured Monsters";
        for (int i = 0; i < names.Count; i++)
        {
            TextMeshProUGUI newDetail = Instantiate(detail, content);
            newDetail.text = names[i];
        }
        SaveManager.ClearCapturedMonsterNames();
        return true;
    }

    private void UnlockRecipes()
    {
        List<int> allRecipes = Database.GetRecipeKeys();
        List<int> unlockedRecipes = SaveManager.GetUnlockedRecipes();
        bool title = false;
        // A locked recipe unlocks once at least one of each listed component is held. The header
        // is added only before the first unlock.
        foreach (int recipeID in allRecipes)
        {
            if (unlockedRecipes.Contains(recipeID))
            {
                continue;
            }
            RecipeBaseData recipe = Database.GetRecipeBaseData(recipeID);
            bool haveAllComponents = true;
            foreach (int componentID in recipe.components)
            {
                if (SaveManager.GetItemCount(componentID) < 1)
                {
                    haveAllComponents = false;
                    break;
                }
            }
            if (haveAllComponents)
            {
                if (!title)
                {
                    TextMeshProUGUI newText = Instantiate(header, content);
                    newText.text = "Learned How to Make";
                    title = true;
                }
                TextMeshProUGUI newDetail = Instantiate(detail, content);
                newDetail.text = Database.GetItemBaseData(Database.GetRecipeBaseData(recipeID).result).name;
                SaveManager.AddUnlockedRecipe(recipeID);
            }
        }
    }

    private void LostMaterials()
    {
        // Runs for flag 2: the bag and all equipment are emptied before the warning text is added.
        SaveManager.EmptyMaterialBag();
        SaveManager.RemoveAllEquipment();
        TextMeshProUGUI newText = Instantiate(header, content);
        newText.text = "Oh Crap!";
        TextMeshProUGUI newDetail = Instantiate(detail, content);
        newDetail.text = "You made it back safely, but lost everything you had with you!";
        HandleCaptures();
    }
}
