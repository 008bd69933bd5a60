/*
 * Holds designer-tuned game data in one scene object, reached through the static dCommander field.
 * This data covers scoring constants, poison and burn stats, per-floor enemy health and boss
 * health tables, display names for trap types, and base rune bonuses. Each rune getter adds one
 * point to the stat that matches the player's current skin.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Score
{
    [Header("Score")]
    public int maxDurationScore = 20000;
    public int minDurationScore = 100;
    public float scorePerSec = 100.0f;
    public int exploreScore = 100;
}

[System.Serializable]
public class CurScore
{
    [Header("Score")]
    public int scorePerMin;
    public int exploreScore;
    public int totalScore;
    public int deathCount;
    public int curScore;

    public void Reset()
    {
        scorePerMin = 0;
        exploreScore = 0;
        totalScore = 0;
        deathCount = 0;
        curScore = 0;
    }
}

/// <summary>
/// Pairs a display name with a trap type for GetTrapName.
/// </summary>
[System.Serializable]
public class TrapName
{
    public string name;
    public TrapBase.ObstacleType type;
}

/// <summary>
/// Champion unlock entry holding an enemy count, the champion type and a list of required enemy
/// types.
/// </summary>
[System.Serializable]
public class ChampUnlock
{
    public int enemyCount;
    public EnemyEnums.EnemyEnum champUnlocked;
    public List<EnemyEnums.EnemyEnum> enemyRequirement;
}

public class DesignCommander : OgreBehaviour
{
    public static DesignCommander dCommander;

    [Tooltip("IsDemo")]
    [SerializeField]
    private bool isDemo;

    [Header("Demon Like Stats")]
    [SerializeField]
    private List<int> healthBonusPerFloor;
    [SerializeField]
    private List<float> bossHealthPercentPerFloor;

    [Header("Game Data")]
    [HideInInspector]
    [SerializeField]
    private bool showEnemyDamage;
    [HideInInspector]
    [SerializeField]
    private bool showEnemyStatus;
    [SerializeField]
    private Stat poison;
    [SerializeField]
    private Stat burn;
    [SerializeField]
    private Score score;

    [Header("Trap Names")]
    [SerializeField]
    private List<TrapName> traps;

    [Header("Rune Stats")]
    [SerializeField]
    private int damage = 1;
    [SerializeField]
    private int stamina = 2;
    [SerializeField]
    private int health = 1;

    public void Awake()
    {
        dCommander = this;
    }

    public bool ShowEnemyDmg() { return showEnemyDamage; }

    public bool ShowEnemyStatus() { return showEnemyStatus; }

    /// <summary>
    /// With the default damage of 1, a Warrior skin gets 2 and every other skin gets 1; the stamina
    /// and health getters apply the same rule for Ranger and Paladin.
    /// </summary>
    public int GetDamageVal()
    {
        int tmpVal = damage;

        if (AsuraStats.stats.GetSkin() == PlayerEnums.SkinType.Warrior)
        {
            tmpVal += 1;
        }

        return tmpVal;
    }

    public int GetStaminaVal()
    {
        int tmpVal = stamina;

        if (AsuraStats.stats.GetSkin() == PlayerEnums.SkinType.Ranger)
        {
            tmpVal += 1;
        }

        return tmpVal;
    }

    public int GetHealthVal()
    {
        int tmpVal = health;

        if (AsuraStats.stats.GetSkin() == PlayerEnums.SkinType.Paladin)
        {
            tmpVal += 1;
        }

        return tmpVal;
    }

    public Score GetScore() { return score; }

    public Stat GetPoison() { return poison; }

    public Stat GetBurn() { return burn; }

    /// <summary>
    /// The floor is used as a direct list index, so it must lie between 0 and the list count minus
    /// one or the indexer throws.
    /// </summary>
    public int GetHealth(int _floor) { return healthBonusPerFloor[_floor]; }

    /// <summary>
    /// Stored as a percentage; an entry of 150 returns 1.5.
    /// </summary>
    public float GetBossHealth(int _floor) { return bossHealthPercentPerFloor[_floor] / 100.0f; }

    /// <summary>
    /// Returns the name of the first entry whose type matches, or the enum member's own name when
    /// no entry lists that type.
    /// </summary>
    public string GetTrapName(TrapBase.ObstacleType ob)
    {
        foreach (TrapName tn in traps)
        {
            if (tn.type == ob)
            {
                return tn.name;
            }
        }

        return ob.ToString();
    }

    public bool IsDemo()
    {
        return isDemo;
    }
}
