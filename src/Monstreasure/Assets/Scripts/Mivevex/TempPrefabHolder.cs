/*
 * Maps a monster name, compared in lower case, to one of two assigned prefabs; unknown names log
 * an error and return null.
 */
using UnityEngine;

public class TempPrefabHolder : MonoBehaviour
{
    public GameObject Slime;
    public GameObject Mosswing;

    /// <summary>
    /// Example: "Goopler" lowers to "goopler" and returns the Slime prefab.
    /// </summary>
    public GameObject GetMonsterPrefab(string key)
    {
        switch(key.ToLower())
        {
            case "goopler":
                return Slime;
            case "mosswing":
                return Mosswing;
        }
        Debug.LogError("Tried to get the prefab for " + key + ", but it wasn't part of the TempPrefabHolder!");
        return null;
    }
}
