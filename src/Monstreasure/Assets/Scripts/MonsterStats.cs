/*
 * Holds a monster's numbers: species, HP, MP, attack, defense, speed, level, experience, four move
 * ids and drops. BuildStats derives them from the species base data and level using StatCalc and
 * PointCalc, and fills moves from the species move list. FromSave runs BuildStats and then puts
 * back the saved moves. GainExp adds experience and levels up at most once per call, after which
 * RefreshStats recomputes the maxima.
 */
using UnityEngine;

public class MonsterStats : MonoBehaviour
{
    public int speciesID;
    public uint maxHP;
    public uint maxMP;
    public int currHP;
    public int  currMP;
    public uint attack;
    public uint defense;
    public uint baseSpeed;
    public uint level;
    public uint experience;
    public int move1;
    public int move2;
    public int move3;
    public int move4;
    public int commonDrop;
    public int rareDrop;

    public MonsterBaseData MyBaseData
    {
        get
        {
            return monsterBaseData;
        }
    }
    public const int MAX_LEVEL = 100;

    /// <summary>
    /// Set only in BuildStats; GainExp and the battle gauges call ExpNeededForLevel directly
    /// instead.
    /// </summary>
    public uint XpToNextLevel;
    private MonsterBaseData monsterBaseData;

    private const float initialXPAmount = 100f;
    private const float XPGrowthRate = 1.4f;
    private const int battlesPerLevel = 4;

    /// <summary>
    /// BuildStats may fill moves from the level path first, but the four saved ids then overwrite
    /// them.
    /// </summary>
    public void FromSave(MonsterSave save)
    {
        BuildStats(save.speciesID, save.level, save.experience);
        move1 = save.move1;
        move2 = save.move2;
        move3 = save.move3;
        move4 = save.move4;
    }
    
    //Also works to create a new one
    public void BuildStats(int id, uint level, uint experience)
    {
        // Current HP and MP start full, at the computed maxima.
        speciesID = id;
        monsterBaseData = Database.GetMonsterBaseData(id);
        maxHP = PointCalc(monsterBaseData.hp, level);
        currHP = (int)maxHP;
        maxMP = PointCalc(monsterBaseData.mp, level);
        currMP = (int)maxMP;
        baseSpeed = monsterBaseData.speed;
        
        this.level = level;
        this.experience = experience;

        commonDrop = monsterBaseData.common;
        rareDrop = monsterBaseData.rare;

        attack = StatCalc(monsterBaseData.atk, level);
        defense = StatCalc(monsterBaseData.def, level);

        //moves
        XpToNextLevel = ExpNeededForLevel();
        // Walks the species move list in order, taking each entry whose level is at or below the
        // monster's. Move slots that are already nonzero count as filled. Empty slots fill first;
        // once all four are full, the oldest move is dropped and the rest shift up. Example,
        // starting with all slots empty and five eligible moves A to E: A, B, C and D fill the
        // slots, then E leaves B, C, D, E.
        var paths = Database.GetMonsterMovesBaseData(speciesID);
        for(int i = 0; i < paths.Count; i++)
        {
            if(paths[i].level <= level)
            {
                if(move1 == 0)
                {
                    move1 = paths[i].move;
                }
                else if(move2 == 0)
                {
                    move2 = paths[i].move;
                }
                else if(move3 == 0)
                {
                    move3 = paths[i].move;
                }
                else if(move4 == 0)
                {
                    move4 = paths[i].move;
                }
                else
                {
                    move1 = move2;
                    move2 = move3;
                    move3 = move4;
                    move4 = paths[i].move;
                }
            }
        }
    }

    /// <summary>
    /// Current HP and MP keep their values, so they may sit below the new maxima.
    /// </summary>
    public void RefreshStats()
    {
        maxHP = PointCalc(monsterBaseData.hp, level);
        maxMP = PointCalc(monsterBaseData.mp, level);
        attack = StatCalc(monsterBaseData.atk, level);
        defense = StatCalc(monsterBaseData.def, level);
    }

    /// <summary>
    /// Integer math with truncation. Base 50 at level 10: 7*50*10/100 = 35, plus (10+10)/4 = 5,
    /// plus 10, gives 50.
    /// </summary>
    public static uint StatCalc(uint baseStat, uint level)
    {
        return (7u * baseStat * level / 100u) + (level + 10u) / 4u + 10u;
    }

    /// <summary>
    /// Base 50 at level 10: 8*50*10/100 = 40, plus 10*3 = 30, plus 50, gives 120.
    /// </summary>
    public static uint PointCalc(uint baseStat, uint level)
    {
        return 8u * baseStat * level / 100u + level * 3u + 50u;
    }

    public void SetMoves(int m1, int m2, int m3, int m4)
    {
        move1 = m1;
        move2 = m2;
        move3 = m3;
        move4 = m4;
    }

    /// <summary>
    /// Experience counts from the start of the current level, because GainExp subtracts the
    /// requirement on level up; a level 1 monster needs 200.
    /// </summary>
    public uint ExpNeededForLevel()
    {
        return ExpToReachLevel(level + 1u);
    }

    /// <summary>
    /// Computed in float, then truncated. N = 2 gives 10 - 10 + 200 = 200, and N = 10 gives 1250 -
    /// 250 + 1000 = 2000. Past MAX_LEVEL it returns uint.MaxValue, so a level 100 monster never
    /// reaches the requirement.
    /// </summary>
    public static uint ExpToReachLevel(uint targetLevel)
    {

        // Formula: floor(5/4 * (N^3) - 5/2 * (N^2) + 100 * N)
        if(targetLevel > MAX_LEVEL)
        {
            return uint.MaxValue;
        }
        return (uint)(1.25f * targetLevel * targetLevel * targetLevel - 2.5f * targetLevel * targetLevel + 100 * targetLevel);
    }

    /// <summary>
    /// A quarter of this monster's own next-level requirement; at level 1 that is 200 / 4 = 50.
    /// </summary>
    public uint ExpGiven()
    {
        return ExpNeededForLevel() / 4u;
    }

    /// <summary>
    /// Levels up only once per call, even when the leftover experience covers the next level too.
    /// Example at level 1 with 180 experience: gaining 50 makes 230, which passes 200, leaving 30
    /// at level 2 and returning true.
    /// </summary>
    public bool GainExp(uint xp)
    {
        Debug.Log("Getting XP: " + xp.ToString());
        experience += xp;
        uint requiredExp = ExpNeededForLevel();
        Debug.Log($"At level {level} I need {requiredExp} XP");
        if(experience >= requiredExp)
        {
            Debug.Log("I leveled up!");
            experience -= requiredExp;
            ++level;
            RefreshStats();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Capped at maxHP; a negative gain lowers HP with no floor.
    /// </summary>
    public void GainHP(int gain)
    {
        currHP = (int)Mathf.Min(currHP + gain, maxHP);
    }

    /// <summary>
    /// Floors at 0.
    /// </summary>
    public void RemoveMP(int mp_loss)
    {
        currMP = Mathf.Max(0, currMP - mp_loss);
    }
    
    //Sees if a move on the current level path is available
    //to fill an open move spot
    public void AddMoveByNewLevel()
    {
        // Only entries for exactly the current level count, and at most one move is added, into
        // the first empty slot. With all four slots full nothing changes, unlike BuildStats, which
        // shifts the moves.
        var move_paths = Database.GetMonsterMovesBaseData(speciesID);
        foreach(MonsterMovesBaseData path in move_paths)
        {
            if(path.level == level)
            {
                if(move1 == 0)
                {
                    move1 = path.move;
                    return;
                }
                else if(move2 == 0)
                {
                    move2 = path.move;
                    return;
                }
                else if(move3 == 0)
                {
                    move3 = path.move;
                    return;
                }
                else if(move4 == 0)
                {
                    move4 = path.move;
                    return;
                }
            }
        }
    }
}
