/*
 * Wrapper that JsonUtility fills with the array of element records.
 */
using UnityEngine;

[System.Serializable]
public class ElementsBaseData {
    public ElementBaseData[] elements;
}
