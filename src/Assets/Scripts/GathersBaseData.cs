/*
 * Wrapper that JsonUtility fills with the array of gather records.
 */
using UnityEngine;

public class GathersBaseData {
    public GatherBaseData[] gathers;
}
