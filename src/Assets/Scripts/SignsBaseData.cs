/*
 * Wrapper that JsonUtility fills with the array of sign records.
 */
using UnityEngine;

[System.Serializable]
public class SignsBaseData
{
    public SignBaseData[] signs;
}
