/*
 * Holds one sign record: its id and display text.
 */
using UnityEngine;

[System.Serializable]
public class SignBaseData
{
    public int id;
    public string text;
}
