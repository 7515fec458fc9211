/*
 * Fills a content container with one EquipmentButton per unlocked recipe, in the order SaveManager
 * returns them. It can also rebuild the whole list or turn off every button's aura.
 */
using UnityEngine;

public class EquipmentScrollArea : MonoBehaviour
{
    public EquipmentButton buttonPrefab;

    public RectTransform content;

    public ItemTab itemTab;


    private void Start()
    {
        var recipes = SaveManager.GetUnlockedRecipes();

        for (int i = 0; i < recipes.Count; i++)
        {
            Instantiate<EquipmentButton>(buttonPrefab, content).Initialize(recipes[i], itemTab);
        }
    }

    public void Restart()
    {
        var buttons = GetComponentsInChildren<EquipmentButton>();

        for (int i = buttons.Length - 1; i >= 0; i--)
        {
            Destroy(buttons[i].gameObject);
        }

        // Destroy is deferred to the end of the frame, so the old buttons still exist for a moment
        // while the new ones are added.
        Start();
    }

    public void HideAuras()
    {
        var buttons = GetComponentsInChildren<EquipmentButton>();

        for (int i = buttons.Length - 1; i >= 0; i--)
        {
            buttons[i].ShowAura(false);
        }
    }
}
