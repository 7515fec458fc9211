/*
 * Colors this object's UI Image: named pickers pick a random option and record it under their
 * index in a shared MonsterColors, unnamed ones copy that recorded color, and FromSave restores
 * saved colors.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonsterColorPicker : MonoBehaviour
{
    private Image image;
    [Tooltip("Set it to something earlier in the process to pull from that color no matter what")]
    public int index;
    public string colorName;
    public Color[] colorOptions;

    public void Awake()
    {
        Init();
    }

    private void Init()
    {
        if(image != null)
        {
            return;
        }
        image = GetComponent<Image>();
    }

    public void FromSave(MonsterColorSave[] colors)
    {
        Init();
        // With duplicate ids the last match wins, and alpha is 1 because only r, g and b are
        // saved.
        for(int i = 0; i < colors.Length; ++i)
        {
            if(index == colors[i].id)
            {
                image.color = new Color(colors[i].r, colors[i].g, colors[i].b);
            }
        }
    }

    public MonsterColors ChooseColor(MonsterColors monsterColors)
    {
        Init();
        if(colorName.Length > 0)
        {
            // The integer overload excludes the maximum, so three options give index 0, 1 or 2.
            Color color = colorOptions[Random.Range(0, colorOptions.Length)];
            image.color = color;
            monsterColors.AddMonsterColor(index, colorName, color);
        }

        return monsterColors;
    }

    public void SetDependantColor(MonsterColors monsterColors)
    {
        Init();
        if(colorName.Length == 0)
        {
            // This is null if no ChooseColor has recorded this index yet, and the image then keeps
            // its color.
            MonsterColor monsterColor = monsterColors.GetMonsterColor(index);
            if(monsterColor != null)
            {
                image.color = monsterColor.color;
            }
        }
    }
}
