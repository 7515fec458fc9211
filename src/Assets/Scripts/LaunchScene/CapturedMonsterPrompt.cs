/*
 * Fills a capture prompt with the saved monster's upper-case species name, "Level N" text and
 * current nickname for editing.
 */
using UnityEngine;
using TMPro;

public class CapturedMonsterPrompt : MonoBehaviour
{
    public TextMeshProUGUI species;
    public TextMeshProUGUI level;
    public TMP_InputField nickname;

    public void Display(MonsterSave save)
    {
        species.text = Database.GetMonsterBaseData(save.speciesID).UpperName;
        level.text = "Level " + save.level.ToString();
        nickname.text = save.nickname;
    }
}
