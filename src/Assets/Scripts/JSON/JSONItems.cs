/*
 * Loads item definitions from a JSON text asset in Resources into an array, then sets a flag once
 * parsing finishes.
 */
using UnityEngine;

public class JSONItems : MonoBehaviour
{
    public bool Initialized;
    public ItemBaseData[] itemBaseDatas;

    void Awake()
    {
    }

    public void Init()
    {
        string json = Resources.Load<TextAsset>("JSON/items").ToString();
        ItemsBaseData itemsBaseData = JsonUtility.FromJson<ItemsBaseData>(json);
        itemBaseDatas = itemsBaseData.items;
        Debug.Log("Loaded the items.");
        Debug.Log("There are " + itemBaseDatas.Length.ToString() + " items");
        // Set only after parsing succeeds, so callers can check it before reading itemBaseDatas.
        Initialized = true;
    }
}
