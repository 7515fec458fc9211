/*
 * Wrapper that JsonUtility fills with the array of recipe records.
 */
using UnityEngine;

[System.Serializable]
public class RecipesBaseData {
    public RecipeBaseData[] recipes;
}
