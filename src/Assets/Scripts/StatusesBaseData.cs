/*
 * Wrapper that JsonUtility fills with the array of status records.
 */
using UnityEngine;

[System.Serializable]
public class StatusesBaseData {
    public StatusBaseData[] statuses;
}
