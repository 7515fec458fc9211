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
        ItemsBaseData basess = JsonUtility.FromJson<ItemsBaseData>(json);
        itemBaseDatas = basess.items;
        Debug.Log("Loaded the items.");
        Debug.Log("There are " + itemBaseDatas.Length.ToString() + " items");
        Initialized = true;
    }
}
