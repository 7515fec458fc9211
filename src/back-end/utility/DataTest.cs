/*
 * At start, requests monster data for ID 1, discards the result, and logs this object's name.
 */
using UnityEngine;

public class DataTest : MonoBehaviour
{
    void Start()
    {
        Database.GetMonsterBaseData(1);
        Debug.Log("I belong to " + this.name);
    }
}
