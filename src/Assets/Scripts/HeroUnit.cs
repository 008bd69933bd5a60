/*
 * Serializable settings for one hero buff: the getters return the inspector-set values unchanged,
 * while the evasion stat is built on request from its min and max.
 */
using UnityEngine;
using TelriTor;

[System.Serializable]
public class HeroUnit
{
    public EnemyEnums.HeroBuff buff;

    [Header ("Inspire")]
    public float inspireDamage; //several levels of buff. Count towards level.

    [Header ("Protector")]
    public float protectorHP; //gives health to the enemies with max cap if you go over.

    [Header ("Dancer")]
    public int evasionMin;
    public int evasionMax;
    [Header ("Venomancer")]
    public bool venomancer; //achieve a venomous achillies special

    [Header ("Pyromancer")]
    public bool pyromancer;

    [Header ("Might")]
    public bool might;

    CountStat evadeChance;

    [Header ("BuffType")]
    public string buffType = string.Empty;

    public HeroUnit()
    {
    }

    public float Damage()
    {
        return inspireDamage;
    }

    public float HP()
    {
        return protectorHP;
    }

    public EnemyEnums.HeroBuff GetBuff()
    {
        return buff;
    }

    /// <summary>
    /// When evasionMin is 0, no new CountStat is made and the field's current value is returned as
    /// is; otherwise each call replaces it, e.g. min 5 and max 10 give a new CountStat(5, 10,
    /// false, false).
    /// </summary>
    public CountStat GetEvasion()
    {
        if (evasionMin != 0)
        {
            evadeChance = new CountStat(evasionMin, evasionMax, false, false);
        }
        return evadeChance;
    }

    public bool Venomancer()
    {
        return venomancer;
    }

    public bool Pyromancer()
    {
        return pyromancer;
    }

    public bool Might()
    {
        return might;
    }
}
