/*
 * Chooses which one of its child MonsterDisplayPartOption objects is visible, either at random or
 * from a saved index, and passes color work only to the chosen option. The chosen index is
 * recorded in the shared MonsterColors so MonsterSave can store it.
 */
using UnityEngine;

public class MonsterDisplayPart : MonoBehaviour
{
    private MonsterDisplayPartOption[] partOptions;
    private int selected;

    void Awake()
    {
        Init();
    }

    private void Init()
    {
        if(partOptions != null)
        {
            return;
        }

        partOptions = GetComponentsInChildren<MonsterDisplayPartOption>();
    }

    /// <summary>
    /// offset is this part's position among its siblings. The option at save.partIndexes[offset] is
    /// shown and restored, and every other option is hidden.
    /// </summary>
    public void FromSave(MonsterSave save, int offset)
    {
        if(partOptions == null)
        {
            Init();
        }

        selected = save.partIndexes[offset];

        for(int i = 0; i < partOptions.Length; ++i)
        {
            if(i == selected)
            {
                partOptions[i].gameObject.SetActive(true);
                partOptions[i].FromSave(save);
            }
            else
            {
                partOptions[i].gameObject.SetActive(false);
            }
        }
    }

    public MonsterColors Randomize(MonsterColors monsterColors)
    {
        Init();
        // Integer Random.Range excludes the upper bound, so with 3 options, selected is 0, 1 or 2.
        selected = Random.Range(0,partOptions.Length);

        monsterColors.AddPartIndex(selected);

        for(int i = 0; i < partOptions.Length; ++i)
        {
            if(i == selected)
            {
                partOptions[i].gameObject.SetActive(true);
                monsterColors = partOptions[i].Randomize(monsterColors);
            }
            else
            {
                partOptions[i].gameObject.SetActive(false);
            }
        }



        return monsterColors;
    }

    /// <summary>
    /// Uses selected, so Randomize or FromSave must run first.
    /// </summary>
    public void SetDependantColors(MonsterColors monsterColors)
    {
        Init();
        partOptions[selected].SetDependantColors(monsterColors);
    }
}
