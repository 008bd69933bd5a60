/*
 * Holds one enemy's identity, health and status flags. Only enemyName shows in the Inspector; the
 * other fields are hidden and set from code.
 */
using UnityEngine;

[System.Serializable]
public class EnemyAttributes
{

    public EnemyEnums.EnemyEnum enemyName;
    [HideInInspector]
    public bool isRakthor = false;
    [HideInInspector]
    public bool rakthorCD = false;
    [HideInInspector]
    public bool bossSpell = false;

    [HideInInspector]
    public float maxHealth;

    [HideInInspector]
    public float health;

    [HideInInspector]
    public bool hpDecreaseBuff = false;

    [HideInInspector]
    public bool hpTotemHpBuff = false;

    [HideInInspector]
    public bool hpHeroHpBuff = false;

	[HideInInspector]
	public int bonusGold = 0;

    [HideInInspector]
    public bool invul = false;

    [HideInInspector]
    public bool canDash = false;

    [HideInInspector]
    public bool resisted = false;

    [HideInInspector]
    public bool deathLabel = false;

    /// <summary>
    /// Clears every flag and the bonus gold so a pooled enemy can be reused. enemyName, maxHealth
    /// and health are left alone, so whatever spawns the enemy must set health itself.
    /// </summary>
    public void Reset()
    {
        hpTotemHpBuff = false;
        hpHeroHpBuff = false;
        deathLabel = false;
        resisted = false;
        bonusGold = 0;
        bossSpell = false;
        isRakthor = false;
        rakthorCD = false;
        hpDecreaseBuff = false;
        invul = false;
        canDash = false;
    }
}
