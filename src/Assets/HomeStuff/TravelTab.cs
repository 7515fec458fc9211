/*
 * Fills the travel list with one ExploreButton per unlocked map key. Each button gets the shared
 * monster slot controller and the sign objects it uses when the team is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class TravelTab : MonoBehaviour
{
    public ExploreButton buttonPrefab;
    public RectTransform content;
    public MonsterSlotController monsterSlotController;
    public GameObject sign;
    public TextMeshProUGUI signText;


    private void Awake()
    {
        List<string> mapKeys = SaveManager.GetUnlockedMapKeys();
        foreach (string name in mapKeys)
        {
            ExploreButton newButton = Instantiate(buttonPrefab, content);
            newButton.Initialize(name, monsterSlotController, sign, signText);
        }
    }
}
