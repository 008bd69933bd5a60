/*
 * Scene-wide store of trap tuning values, reached through the trapManager singleton set in Awake.
 * It holds fixed damages and attack delays, gives a random turret delay, and picks spike damages
 * per level from colon-separated strings.
 */
using UnityEngine;
using System;
using TelriTor;

public class TrapManager : MonoBehaviour
{
    public static TrapManager trapManager;

    [Header("Damages")]
    [SerializeField] float cannonDamage = 1f;
    [SerializeField] [HideInInspector] float turretDelayMin = 0.25f;
    [SerializeField] [HideInInspector] float turretDelayMax = 0.5f;
    [SerializeField] float bladeDamage = 15f;
    [SerializeField] [HideInInspector] float turretDamage = 10f;

    [Header("Attack Delays")]
    [SerializeField] float fireTotemAS = 1f;
    [SerializeField] float spreadFireTotemAS = 5f;
    [SerializeField] float cannonAS = 3f;
    [SerializeField] float coldTotemAS = 1f;

    /// <summary>
    /// Colon-separated damage for each level, indexed by the level number from 0; the default
    /// covers levels 0 to 4.
    /// </summary>
    [Header("Enemy Damage")]
    [SerializeField] string enemySpikeDamageStr = "1:1:1:1:1";

    [Header("Asura Damage")]
    [SerializeField] string asuraSpikeDamageStr = "1:1:1:1:1";

    void Awake()
    {
        trapManager = this;
    }

    public float GetTurretDelay()
    {
        // Random delay drawn between turretDelayMin and turretDelayMax.
        return OgreUltis.SystemRandValue(turretDelayMin, turretDelayMax);
    }

    public float GetSpikeDamage()
    {
        int index = LevelManager.levelManager.GetLevelNumber();      //damage entry for the current level

        // With "2:4:6" and level 1 the result is 4. A level past the last entry throws, and
        // entries are parsed with the current culture.
        string[] damages = asuraSpikeDamageStr.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

        return float.Parse(damages[index]);
    }

    public float GetSpikeEnemyDamage()
    {
        int index = LevelManager.levelManager.GetLevelNumber();      //damage entry for the current level

        // Same lookup as GetSpikeDamage, but on the enemy string.
        string[] damages = enemySpikeDamageStr.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

        return float.Parse(damages[index]);
    }

    public float GetCannonDamage()
    {
        return cannonDamage;
    }

    public float GetSpreadFireTotemAS()
    {
        return spreadFireTotemAS;
    }

    public float GetCannonAS()
    {
        return cannonAS;
    }

    public float GetFireTotemAS()
    {
        return fireTotemAS;
    }

    public float GetColdTotemAS()
    {
        return coldTotemAS;
    }

    public float GetBladeDamage()
    {
        return bladeDamage;
    }

    public float GetTurretDamage()
    {
        return turretDamage;
    }
}
