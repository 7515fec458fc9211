/*
 * Wrapper that JsonUtility fills with the array of map records.
 */
using UnityEngine;

public class MapsBaseData {
    public MapBaseData[] maps;
}
