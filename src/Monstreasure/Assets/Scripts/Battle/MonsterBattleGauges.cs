/*
 * Mirrors one MonsterBattle's state onto four sliders every frame. HP, MP and XP are shown as
 * current-over-maximum fractions, and the action slider as BattleTimer divided by
 * MonsterBattle.FULL_TIMER. The action slider is visible only while the battle reports Active, and
 * the XP slider only while ShowXP is set.
 */
using UnityEngine;
using UnityEngine.UI;


public class MonsterBattleGauges : MonoBehaviour
{
    public Slider HP;
    public Slider MP;
    public Slider action;
    public Slider XP;
    public MonsterBattle monsterBattle;

    /// <summary>
    /// Starts true, so a battle that is inactive on the first frame hides the action slider at
    /// once.
    /// </summary>
    private bool active = true;


    void Update()
    {
        if(!active && monsterBattle.Active)
        {
            active = true;
            action.gameObject.SetActive(active);
        }
        if(active && !monsterBattle.Active)
        {
            active = false;
            action.gameObject.SetActive(active);
        }

        if (monsterBattle.Stats != null)
        {
            HP.value = (float)monsterBattle.Stats.currHP / (float)monsterBattle.Stats.maxHP;
            MP.value = (float)monsterBattle.Stats.currMP / (float)monsterBattle.Stats.maxMP;
            XP.value = (float)monsterBattle.Stats.experience / (float)monsterBattle.Stats.ExpNeededForLevel();
            XP.gameObject.SetActive(monsterBattle.ShowXP);
        }

        action.value = monsterBattle.BattleTimer/MonsterBattle.FULL_TIMER;
    }
    /// <summary>
    /// Update rewrites action.value every frame, so a value set here lasts only until the next
    /// Update.
    /// </summary>
    public void SetValues(float time)
    {
        action.value = time;
    }
}
