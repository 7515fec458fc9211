/*
 * Thin wrapper over the Animator on the same object, firing named triggers and setting the enemy
 * bool. The die, tamed, hurt and attack methods set IsAnimating to true before firing their
 * trigger; MoveAnim does not. Only SetAnimatingFalse clears the flag.
 */
using UnityEngine;

public class MonsterAnimator : MonoBehaviour
{
    private Animator animator;
    private bool isAnimating = false;
    public bool IsAnimating
    {
        get
        {
            return isAnimating;
        }
    }
    
    /// <summary>
    /// The Animator is fetched here, so the animation methods need Awake to have run first.
    /// </summary>
    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void SetAnimatingTrue()
    {
        isAnimating = true;
    }

    public void SetAnimatingFalse()
    {
        isAnimating = false;
    }

    public void SetEnemy(bool isEnemy)
    {
        animator.SetBool("enemy", isEnemy);
    }

    public void Update()
    {
    }
    public void DieAnim()
    {
        SetAnimatingTrue();
        animator.SetTrigger("TrDie");
    }
    public void MoveAnim()
    {
        animator.SetTrigger("Walk");
    }
    public void TamedAnim()//Tame, located in general animations
    {
        SetAnimatingTrue();
        animator.SetTrigger("TrTamed");
    }
    public void HurtAnim()// take damage animation
    {
        SetAnimatingTrue();
        animator.SetTrigger("TrTakeDamage");
    }
    public void AttackAnim()
    {
        SetAnimatingTrue();
        animator.SetTrigger("TrAttack");
    }
}
