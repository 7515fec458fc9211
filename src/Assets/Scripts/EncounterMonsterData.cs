/*
 * Holds one monster entry of an encounter, with level range and weight.
 */
using UnityEngine;

[System.Serializable]
public class EncounterMonsterBaseData {
	public int id;
	public int species;
	public int levelMin;
	public int levelMax;
	public int weight;
}
