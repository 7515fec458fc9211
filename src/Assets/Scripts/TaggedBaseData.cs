/*
 * Base class for records that carry a semicolon-separated tag string, some tags of the form
 * name:value. CreateTags splits that string once into an array, and the three query methods scan
 * it, comparing case-insensitively. CreateTags must run before any query, or the array is still
 * null.
 */
using UnityEngine;

public class TaggedBaseData {
    public string tags;
    private string[] detailedTags;

    public string[] Tags {
        get {
            return this.detailedTags;
        }
    }

    /// <summary>
    /// Splits on ';' so "rare;heal:25" gives two tags; a null tags string gives an empty array.
    /// Spaces are kept, so " heal" would not match "heal".
    /// </summary>
    public void CreateTags() {
        if (this.tags != null) {
            this.detailedTags = this.tags.Split(';');
        } else {
            this.detailedTags = new string[0];
        }
    }

    /// <summary>
    /// Matches a whole tag ignoring case: "Rare" matches the tag "rare" but not "rare:1".
    /// </summary>
    public bool ContainsTag(string tag) {
        string tagL = tag.ToLower();
        for (int i = 0; i < this.detailedTags.Length; i++) {
			if (this.detailedTags[i].ToLower() == tagL) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Checks for a tag starting with the name plus a colon, ignoring case.
    /// </summary>
    public bool ContainsValueTag(string tag) {
        string tagL = tag.ToLower() + ":";
        for (int i = 0; i < this.detailedTags.Length; i++) {
            if (this.detailedTags[i].ToLower().StartsWith(tagL)) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the text after the first colon of the first matching tag, keeping its case;
    /// "heal:25" with tag "HEAL" gives "25", and "a:b:c" with tag "a" gives "b:c". Returns an empty
    /// string when no tag matches.
    /// </summary>
    public string GetTagValue(string tag) {
        string tagL = tag.ToLower() + ":";
        for (int i = 0; i < this.detailedTags.Length; i++) {
            if (this.detailedTags[i].ToLower().StartsWith(tagL)) {
                return this.detailedTags[i].Substring(this.detailedTags[i].IndexOf(":") + 1);
            }
        }

        return "";
    }
}
