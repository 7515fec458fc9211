/*
 * Fills a stats panel from a MonsterDisplayBase: text fields, the XP slider, up to four move rows,
 * and a fresh copy of the monster model. Display builds a MonsterSave from the given display and
 * hands it to LoadMonster. LoadMonster destroys any previous copy, looks up the species in
 * Database and instantiates that species' prefab under monsterLocation. It then restores the copy
 * from the save with its name and level hidden. Close destroys the copy and hides the panel.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class StatsDisplay : MonoBehaviour
{
    public TextMeshProUGUI monsterName;
    public TextMeshProUGUI level;
    public TextMeshProUGUI hp;
    public TextMeshProUGUI mp;
    public TextMeshProUGUI attack;
    public TextMeshProUGUI defense;
    public TextMeshProUGUI speed;
    public TextMeshProUGUI xp;
    [Header("Moves")]
    public MoveDisplay move1;
    public MoveDisplay move2;
    public MoveDisplay move3;
    public MoveDisplay move4;
    [Header("Other")]
    public Slider xpSlider;
    public RectTransform monsterLocation;
    public TempPrefabHolder prefabHolder;
    MonsterDisplayBase display = null;

    public void Display(MonsterDisplayBase monsterDisplay)
    {
        monsterName.text = monsterDisplay.monsterName;
        level.text = monsterDisplay.Stats.level.ToString();
        hp.text = monsterDisplay.Stats.currHP.ToString() + "/" + monsterDisplay.Stats.maxHP.ToString();
        mp.text = monsterDisplay.Stats.currMP.ToString() + "/" + monsterDisplay.Stats.maxMP.ToString();
        attack.text = monsterDisplay.Stats.attack.ToString();
        defense.text = monsterDisplay.Stats.defense.ToString();
        speed.text = monsterDisplay.Stats.baseSpeed.ToString();
        xp.text = monsterDisplay.Stats.experience.ToString() + "/" + monsterDisplay.Stats.XpToNextLevel.ToString() + " XP";

        //Slider
        xpSlider.maxValue = monsterDisplay.Stats.XpToNextLevel;
        // maxValue is set first because the slider clamps value to its range. For example, with an
        // old max of 100, an experience of 150 out of 200 would otherwise be stored as 100.
        xpSlider.value = monsterDisplay.Stats.experience;

        //Moves
        SetMove(move1, monsterDisplay.Stats.move1);
        SetMove(move2, monsterDisplay.Stats.move2);
        SetMove(move3, monsterDisplay.Stats.move3);
        SetMove(move4, monsterDisplay.Stats.move4);

        //Instantiated monster
        LoadMonster(new MonsterSave(monsterDisplay, monsterDisplay.Stats, monsterDisplay.monsterName));
    }

    private void SetMove(MoveDisplay display, int moveID)
    {
        // A move ID of zero or less marks an empty move slot, so its row is hidden. For example,
        // move3 = 0 hides move3.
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

    void LoadMonster(MonsterSave monsterSave)
    {
        // Removing the previous copy keeps repeated Display calls from stacking several models
        // under monsterLocation.
        if (display != null)
        {
            Destroy(display.gameObject);
        }
        MonsterBaseData monsterBaseData = Database.GetMonsterBaseData(monsterSave.speciesID);
        GameObject monsterObj = Instantiate(prefabHolder.GetMonsterPrefab(monsterBaseData.name), monsterLocation);
        display = monsterObj.GetComponent<MonsterDisplayBase>();
        display.ShowNameAndLevel(false);
        display.FromSave(monsterSave);
    }

    public void Close()
    {
        // Display must have run first, since display is otherwise null here.
        Destroy(display.gameObject);
        gameObject.SetActive(false);
    }
}
