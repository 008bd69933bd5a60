/*
 * Keeps an enemy's animation state and its Animation reference. Reset puts the state back to Idle,
 * and GetState reads it.
 */
using UnityEngine;

[System.Serializable]
public class EnemyAnim
{

    private AnimEnums.Anim animState;
    private Animation enemyAnim;

    public void Reset()
    {
        animState = AnimEnums.Anim.Idle;
    }

    public void SetAnim(Animation anim)
        {
        enemyAnim = anim;
        }

     public AnimEnums.Anim GetState()
        {
        return animState;
        }
    }
