/*
 * Wrapper that JsonUtility fills with the array of item records.
 */
using UnityEngine;

public class ItemsBaseData {
    public ItemBaseData[] items;
}
