/*
 * Fills a level-up screen from a monster save: nickname and level, HP and MP through
 * MonsterStats.PointCalc, attack and defense through MonsterStats.StatCalc, all from the species
 * base data at the save's level, plus up to four move panels.
 */
using TMPro;
using UnityEngine;

public class LevelUpMenu : MonoBehaviour
{
    public TextMeshProUGUI monsterName;
    public TextMeshProUGUI level;
    public TextMeshProUGUI hp;
    public TextMeshProUGUI mp;
    public TextMeshProUGUI attack;
    public TextMeshProUGUI defense;
    public MoveDisplay move1;
    public MoveDisplay move2;
    public MoveDisplay move3;
    public MoveDisplay move4;

    public void Init(MonsterSave save)
    {
        MonsterBaseData baseData = Database.GetMonsterBaseData(save.speciesID);

        monsterName.text = save.nickname;
        level.text = save.level.ToString();
        hp.text = MonsterStats.PointCalc(baseData.hp, save.level).ToString();
        mp.text = MonsterStats.PointCalc(baseData.mp, save.level).ToString();
        attack.text = MonsterStats.StatCalc(baseData.atk, save.level).ToString();
        defense.text = MonsterStats.StatCalc(baseData.def, save.level).ToString();

        SetMove(move1, save.move1);
        SetMove(move2, save.move2);
        SetMove(move3, save.move3);
        SetMove(move4, save.move4);
    }

    private void SetMove(MoveDisplay display, int moveID)
    {
        // A move ID of zero or below marks an empty slot, so its panel is hidden; a positive ID
        // loads the move and shows the panel.
        if (moveID > 0)
        {
            display.Init(moveID);
            display.gameObject.SetActive(true);
        }
        else
        {
            display.gameObject.SetActive(false);
        }
    }
}
