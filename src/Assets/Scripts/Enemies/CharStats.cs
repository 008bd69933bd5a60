/*
 * Holds per-enemy tuning values set in the Unity inspector and hands them to other game code
 * through getters. Evasion is a CountStat that Init builds from the player's hero evasion range
 * when there is one, otherwise from this unit's own evasionMin/evasionMax, and EvadeChance reports
 * each Increment result. Damage comes from a colon-separated string indexed by the current level
 * number, plus one on DemonLike difficulty. Awake caches the sibling drop components that GetDrop
 * and GetItemDrop return.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TelriTor;

public class CharStats: MonoBehaviour {

    public enum Tier {
        Tier1,
        Tier2,
        Tier3,
        Champ,
        Boss
    }

    public string xp = "2:3:4:5:6";

    [Header("Unit Type")]
    public Tier enemyTier = Tier.Tier1;
    public EnemyEnums.Race enemyRace;
    public bool isRangeUnit = false;
    public bool isMagicUnit = false;
    public bool isArmoredUnit = false;
    public bool isHeroUnit = false;
    [TooltipAttribute("0.1f will be added to give Variation to this!")]
    public float minPitchLevel = 1f;
    public List<EnemyEnums.ResistanceType> resistance;

    [Header("Unit Stats")]
    public int burnDuration = -1;
    public int poisonDuration = -1;

    [Header("Noob like / Rogue like")]
    public string health = "1";
    public string enemyDamage = "1:1:1:1:1";
    [Header("Demon Like")][HideInInspector]
    public string health2 = "1";
    [HideInInspector]
    public string enemyDamage2 = "1:1:1:1:1";

    [TooltipAttribute("Hero Stats")]
    [Header("Hero Buff List")][SerializeField]
    List<EnemyEnums.HeroBuff> heroBuffs;
	HeroUnit heroStats = null;
    public float heavyArmor;
    public float magicArmor;
    public float lightArmor;

    [Header("Special Stats")]
    public int evasionMin = 0;
    public int evasionMax = 0;
    public int shieldValue = 0;
    /// <summary>
    /// Null means the unit never evades; only Init and RemoveEvasion assign it.
    /// </summary>
    CountStat evadeChance;

    [Header("AI Stats")]
    public float visionDistance = -1f;
    public float chaseTimer = -1f;
    public float chaseWaitTimer = 2f;

    [Header("Movement Stats")]
    public float moveSpeed = 4f;
    public float tiredFrequency = 1f;
    public float tiredDuration = 1.5f;
    public float dashSpeed = -1f;

    [Header("RangeAttack Stats")]
    public float projectileSpeed = -1f;
    public float projectileUltiSpeed = -1f;

    [Header("Animation Speeds")]
    public float runAnimSpeed1 = -1f;
    public float runAnimSpeed2 = -1f;
    [TooltipAttribute("Attack1")]
    public float attackAnimSpeed1 = -1f;
    [TooltipAttribute("Attack2")]
    public float attackAnimSpeed2 = -1f;

    CharDrops charDrops;
    CharItemDrops charItemDrops;
    void Awake()
    {
        charDrops = GetComponent<CharDrops>();
        charItemDrops = GetComponent<CharItemDrops>();
    }

    /// <summary>
    /// Call before EvadeChance is used. If neither branch applies, evadeChance keeps whatever value
    /// it already had.
    /// </summary>
    public void Init() {
        if (Player.player.GetHeroStats() != null && Player.player.GetHeroStats().GetEvasion() != null) {
            evadeChance = new CountStat(Player.player.GetHeroStats().GetEvasion().GetMin(), Player.player.GetHeroStats().GetEvasion().GetMax(), false, false);
        } else if (evasionMin != 0 && evasionMax != 0) {
            evadeChance = new CountStat(evasionMin, evasionMax, false, false);
        }
    }

    /// <summary>
    /// Discards any hero-derived evasion and falls back to the unit's own range, or to null when
    /// either bound is zero.
    /// </summary>
    public void RemoveEvasion() {
        evadeChance = null;
        if (evasionMin != 0 && evasionMax != 0) {
            evadeChance = new CountStat(evasionMin, evasionMax, false, false);
        }
    }

    public bool EvadeChance() {
        if (evadeChance != null) {
            return evadeChance.Increment();
        } else {
            return false;
        }
    }

    /// <summary>
    /// The base class applies no boost; subclasses may override this.
    /// </summary>
    public virtual float GetAttackAnimSpeedBoost(int index) {
        return 1f;
    }

    /// <summary>
    /// Any index other than 1, such as 0 or 3, returns attackAnimSpeed2.
    /// </summary>
    public virtual float GetAttackAnimSpeed(int index = 1) {
        if (index == 1) {
            return attackAnimSpeed1;
        }
        return attackAnimSpeed2;
    }

    public float GetRunAnimSpeed(int index = 1) {
        if (index == 1) {
            return runAnimSpeed1;
        }
        return runAnimSpeed2;
    }

    public CharDrops GetDrop() {
        return charDrops;
    }

    public CharItemDrops GetItemDrop() {
        return charItemDrops;
    }

    public EnemyEnums.Race GetEnemyRace() {
        return enemyRace;
    }

	public HeroUnit GetHeroStats() {    return heroStats;   }
	public void SetHeroStats(HeroUnit h) {      heroStats = h;  }

    public EnemyEnums.HeroBuff GetHeroBuff() {
        // The index comes from OgreUltis.SystemRandValue over the list count, so the buff list is
        // expected to hold entries.
        return heroBuffs[OgreUltis.SystemRandValue(heroBuffs.Count)];
    }

    public float GetDamage() {
        string dmg = string.Empty;
        // The level number indexes the split damage string. With "1:2:3:4:5" and level 2, f[2] is
        // "3", giving 3, or 4 on DemonLike. A level past the last entry throws, and
        // RemoveEmptyEntries drops blanks, so "1::2" has only two entries.
        int formNum = LevelManager.levelManager.GetLevelNumber();
        // DemonLike reads the same enemyDamage string as the other difficulties and adds 1 to the
        // parsed value.
        if (GameManager.gManager.GetDifficulty() == GameStates.Difficulty.DemonLike) {
            dmg = this.enemyDamage;
            if (dmg.Contains(":")) {
                string[] f = dmg.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                return float.Parse(f[formNum]) +1f;
            } else {
                return float.Parse(dmg) + 1f;
            }
        } else {
            dmg = this.enemyDamage;
            if (dmg.Contains(":")) {
                string[] f = dmg.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                return float.Parse(f[formNum]);
            } else {
                return float.Parse(dmg);
            }
        }
    }

    public bool ResistanceCheck(EnemyEnums.ResistanceType r) {
        // This is a plain membership test, so duplicate entries in the list change nothing.
        return this.resistance.Contains(r);
    }
}
