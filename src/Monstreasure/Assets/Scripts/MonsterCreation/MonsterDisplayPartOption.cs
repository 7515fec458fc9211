/*
 * Passes work on to every MonsterColorPicker below this option. Randomizing threads one
 * MonsterColors through each picker in turn, the dependant pass hands it to each picker, and
 * loading gives each picker the whole saved color array.
 */
using UnityEngine;

public class MonsterDisplayPartOption : MonoBehaviour
{
    private MonsterColorPicker[] colorPickers;

    void Awake()
    {
        Init();
    }

    private void Init()
    {
        if(colorPickers != null)
        {
            return;
        }

        colorPickers = GetComponentsInChildren<MonsterColorPicker>();
    }

    public void FromSave(MonsterSave save)
    {
        Init();
        for(int i = 0; i < colorPickers.Length; ++i)
        {
            colorPickers[i].FromSave(save.monsterColors);
        }
    }

    /// <summary>
    /// Each picker receives the object returned by the previous one, so the order follows
    /// GetComponentsInChildren.
    /// </summary>
    public MonsterColors Randomize(MonsterColors monsterColors)
    {
        Init();
        for(int i = 0; i < colorPickers.Length; ++i)
        {
            monsterColors = colorPickers[i].ChooseColor(monsterColors);
        }

        return monsterColors;
    }

    public void SetDependantColors(MonsterColors monsterColors)
    {
        Init();
        for(int i = 0; i < colorPickers.Length; ++i)
        {
            colorPickers[i].SetDependantColor(monsterColors);
        }
    }
}
