/*
 * Gives the vertical offsets used to place an enemy's floating texts, health and stun bars, and
 * death particle. It also keeps a counter that callers raise, lower and clear.
 */
using UnityEngine;
using System;

[System.Serializable]
public class EnemyGUI
{

    #region Private Variables

    /// <summary>
    /// A plain counter with no bounds. SetIndex adds one, DecrementIndex takes one away and can go
    /// below zero, and ResetIndex sets it back to zero.
    /// </summary>
    private int guiIndex = 0;
    private float deathTextOffset = 1.5f;
    private float damageTextOffset = 2f;
    private float resistTextOffset = 3f;
    private float buffTextOffset = 2.5f;

    #endregion

    [SerializeField]
    [Header("UI")]
    private float hpBarOffset = 1.5f;

    [SerializeField]
    private float stunBarOffset = 2f;

    [Header("Particle")]
    [SerializeField]
    private float deathParticleYpos = 0.8f;

    public int GetIndex()
    {
        return guiIndex;
    }

    public void SetIndex()
    {
        guiIndex++;
    }

    public void DecrementIndex()
    {
        guiIndex--;
    }

    public void ResetIndex()
    {
        guiIndex = 0;
    }

    /// <summary>
    /// Every position getter returns a vector pointing straight up, scaled by its offset. For
    /// example, the damage offset of 2 gives (0, 2, 0), which callers can add to the enemy's
    /// position.
    /// </summary>
    public Vector3 GetDmgTextPos()
    {
        return Vector3.up * damageTextOffset;
    }

    public Vector3 GetDeathTextPos()
    {
        return Vector3.up * deathTextOffset;
    }

    public Vector3 GetBuffTextPos()
    {
        return Vector3.up * buffTextOffset;
    }

    public Vector3 GetResistTextPos()
    {
        return Vector3.up * resistTextOffset;
    }

    public Vector3 GetHpBarPos()
    {
        return Vector3.up * hpBarOffset;
    }

    public Vector3 GetStunBarOffset()
    {
        return Vector3.up * stunBarOffset;
    }

    /// <summary>
    /// Returns a bare height, not a vector. DeathParticle in EnemyParticles uses it to replace the
    /// particle's world Y.
    /// </summary>
    public float GetDeathParticleYPos()
    {
        return deathParticleYpos;
    }
}
