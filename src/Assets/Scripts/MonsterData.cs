/*
 * Holds one monster species read from JSON: stats, rarity values, capture difficulty and food
 * likes and dislikes.
 */
using UnityEngine;

[System.Serializable]
public class MonsterBaseData {
    public int id;
    public string name;
    public string description;
    public uint hp;
    public uint mp;
    public uint atk;
    public uint def;
    public uint speed;
	public int common;
	public int rare;
	public int capture_difficulty;

    /// <summary>
    /// Semicolon-separated food list as stored in the JSON; Init turns it into Loved_Foods.
    /// </summary>
    public string loved;
    public string hated;

    /// <summary>
    /// Filled only by Init; null until Init has run.
    /// </summary>
    private string[] loved_foods;
    private string[] hated_foods;

    public string[] Loved_Foods {
        get {
            return this.loved_foods;
        }
    }

    public string[] Hated_Foods {
        get {
            return this.hated_foods;
        }
    }

    /// <summary>
    /// Splits each food string on ';', so "apple;fish" gives two entries; a null or whitespace-only
    /// string gives an empty array instead.
    /// </summary>
    public void Init() {
        if (this.loved == null || this.loved.Trim().Length == 0) {
            this.loved_foods = new string[0];
        } else {
            this.loved_foods = this.loved.Split(';');
        }

        if (this.hated == null || this.hated.Trim().Length == 0) {
            this.hated_foods = new string[0];
        } else {
            this.hated_foods = this.hated.Split(';');
        }
    }

    /// <summary>
    /// Uppercases only the first character, so "slime" gives "Slime"; the name needs at least one
    /// character for Substring to succeed.
    /// </summary>
    public string UpperName {
        get {
            return name.Substring(0, 1).ToUpper() + name.Substring(1);
        }
    }
}
