/*
 * Wrapper that JsonUtility fills with the array of encounter records.
 */
using UnityEngine;

public class EncountersBaseData {
    public EncounterBaseData[] encounters;
}
