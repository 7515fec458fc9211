/*
 * Spawns floating battle text: each message is a new copy of the prefab, parented to this object
 * and tinted by kind, such as "-12" for damage or "+30 XP".
 */
using TMPro;
using UnityEngine;

public class AnimatedMessages : MonoBehaviour
{
    //The prefab's animation removes it when done (DestroyThisGameobject).
    public TextMeshProUGUI messagePrefab;
    public Color allyDamageColor = Color.red;
    public Color enemyDamageColor = Color.white;
    public Color xpColor = Color.yellow;

    public void DamageAlly(RectTransform target, int damage)
    {
        ShowMessage(target, "-" + damage, allyDamageColor);
    }

    public void DamageEnemy(RectTransform target, int damage)
    {
        ShowMessage(target, "-" + damage, enemyDamageColor);
    }

    public void GainXP(RectTransform target, uint xp)
    {
        ShowMessage(target, "+" + xp + " XP", xpColor);
    }

    private void ShowMessage(RectTransform target, string message, Color color)
    {
        TextMeshProUGUI text = Instantiate(messagePrefab, transform);
        // Only the position is copied once, so the text appears at the target's pivot but does not
        // follow the target if it moves afterwards.
        text.transform.position = target.position;
        text.text = message;
        text.color = color;
    }
}
