/*
 * Holds one recipe: the result item and its component item ids.
 */
using UnityEngine;

[System.Serializable]
public class RecipeBaseData {
	public int id;
	public int result;
	public int[] components;
}
