/*
 * Manages the pooled visual effects attached to one enemy: buff, debuff, minimap, armor and
 * highlight objects, plus one-shot death and hit particles. Most toggles follow one pattern.
 * Enabling loads an object from ObjectPooler or ParticlePooler only while its field is null, then
 * parents and places it on the enemy. Disabling deactivates the object and clears the field, so
 * the next enable pulls a fresh pooled instance. SetParent must run before any load, because every
 * method reads the enemy's transform. Reset turns off the totem buff, poison, bleed, burn and ice
 * armor together.
 */
using UnityEngine;
[System.Serializable]
public class EnemyParticles
{
    /// <summary>
    /// Assigned only through SetParent. Every effect method reads its transform, position or stats.
    /// </summary>
    Enemy enemy;

    #region Buffs and Debuffs

    [Header("Buff Particle")]
    [SerializeField]
    public GameObject totemBuff;

    /// <summary>
    /// A null field means this class holds no instance of that effect. The two minimap pairs are
    /// always loaded and cleared together.
    /// </summary>
    GameObject poisonBuff, bleedBuff, deathParticle, bloodParticle, miniMap, miniMap2, deathMiniMap, deathMiniMap2;
    GameObject iceArmor;
    GameObject burnEffect;

    GameObject spellHighlight;

    #endregion

    public void Reset()
    {
        ResetBuff();
        PoisonOff();
        BleedOff();
        BurnOff();
        IceArmor(false);
    }

    /// <summary>
    /// When enabled a second time, no new object is loaded; the existing one is only reactivated.
    /// </summary>
    public void IceArmor(bool enable)
    {
        if (enable)
        {
            if (iceArmor == null)
            {
                iceArmor = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.IceArmor);
                // Parenting makes the armor follow the enemy. The local offset keeps it centred
                // about half a unit up.
                iceArmor.transform.parent = enemy.transform;
                iceArmor.transform.localPosition = new Vector3(-0.0149468f, 0.5f, -0.00326643f);

            }
            iceArmor.SetActive(true);
        }
        else if (iceArmor != null)
        {
            iceArmor.SetActive(false);
            iceArmor = null;
        }
    }

    /// <summary>
    /// An effect counts as active only if a reference is held and the object is active in the
    /// hierarchy. A reference to an object deactivated from elsewhere reads as false.
    /// </summary>
    public bool IsBurnActive()
    {
        if(burnEffect != null && burnEffect.activeInHierarchy)
        {
            return true;
        }
        return false;
    }

    public bool IsIceArmorActive()
    {
        if(iceArmor != null && iceArmor.activeInHierarchy)
        {
            return true;
        }
        return false;
    }

    public void LoadMinimap(bool enable)
    {
        if (enable)
        {
            // On the first enable, both icons are loaded and placed, tilted -90 on X at height 2.
            // After that, enabling only reactivates both. The second icon is never checked on its
            // own, because the two fields are set and cleared as a pair.
            if (miniMap == null)
            {
                miniMap = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Minimap);
                miniMap.transform.parent = enemy.transform;
                miniMap.transform.localEulerAngles = new Vector3(-90, 0, 0);
                miniMap.transform.localPosition = new Vector3(0, 2, 0);
                miniMap2 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Minimap2);
                miniMap2.transform.parent = enemy.transform;
                miniMap2.transform.localEulerAngles = new Vector3(-90, 0, 0);
                miniMap2.transform.localPosition = new Vector3(0, 2, 0);
            }
            else
            {
                miniMap.SetActive(true);
                miniMap2.SetActive(true);
            }
        }
        else if (miniMap != null)
        {
            miniMap.SetActive(false);
            miniMap2.SetActive(false);
            miniMap = null;
            miniMap2 = null;
        }
    }

    /// <summary>
    /// Enabling loads and places the highlight only when none is held. Disabling clears the field
    /// even if it was already null.
    /// </summary>
    public void EnemySpellHighlight(bool enable)
    {
        if (enable)
        {
            if (spellHighlight == null)
            {
                spellHighlight = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.SpellHighlight);
                spellHighlight.transform.parent = enemy.transform;
                // The highlight sits 6.16 units above the enemy and is rolled 180 degrees around
                // Z.
                spellHighlight.transform.localPosition = new Vector3(0, 6.16f, 0);
                spellHighlight.transform.localEulerAngles = new Vector3(0, 0, 180f);
            }
        }
        else
            {
            if(spellHighlight != null)
                {
                spellHighlight.SetActive(false);
                }
            spellHighlight = null;
            }
    }

    /// <summary>
    /// Uses the same paired load, reactivate and clear steps as LoadMinimap, with the death icon
    /// prefabs.
    /// </summary>
    public void LoadDeathMinimap(bool enable)
    {
        if (enable)
        {
            if (deathMiniMap == null)
            {
                deathMiniMap = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.DeathMinimap);
                deathMiniMap.transform.parent = enemy.transform;
                deathMiniMap.transform.localEulerAngles = new Vector3(-90, 0, 0);
                deathMiniMap.transform.localPosition = new Vector3(0, 2, 0);
                deathMiniMap2 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.DeathMinimap2);
                deathMiniMap2.transform.parent = enemy.transform;
                deathMiniMap2.transform.localEulerAngles = new Vector3(-90, 0, 0);
                deathMiniMap2.transform.localPosition = new Vector3(0, 2, 0);
            }
            else
            {
                deathMiniMap.SetActive(true);
                deathMiniMap2.SetActive(true);
            }
        }
        else if (deathMiniMap != null)
        {
            deathMiniMap.SetActive(false);
            deathMiniMap2.SetActive(false);
            deathMiniMap = null;
            deathMiniMap2 = null;
        }
    }

    /// <summary>
    /// Calling this again while poison is showing does nothing. PoisonOff must run before a new
    /// poison effect can load.
    /// </summary>
    public void LoadPoisonBuff()
    {
        if (poisonBuff == null)
        {
            poisonBuff = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.PoisonBuffed);
            poisonBuff.transform.parent = enemy.transform;
            poisonBuff.transform.localPosition = new Vector3(0, 0.471f, 0);
        }
    }

	/// <summary>
	/// The splatter is not parented. It is left at the enemy's X and Z at a fixed height of 0.52,
	/// so it stays where the enemy stood.
	/// </summary>
	public void BloodSplatter(bool enable)
		{
        if (enable)
        {
            if (bloodParticle == null)
            {
                bloodParticle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.BloodSplatter);
                bloodParticle.transform.position = new Vector3(enemy.transform.position.x, 0.52f, enemy.transform.position.z);
            }
        }
        else
        {
            if (bloodParticle != null)
            {
                bloodParticle.SetActive(false);
            }
            bloodParticle = null;
        }
    }

    public void DeathParticle(bool enable)
    {
        if (enable)
        {
            if (deathParticle == null)
            {
                deathParticle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.ScavengeParticle);
                // Starts from the chest point if the enemy has one, or else from the enemy's
                // origin.
                if (enemy.GetEnemyPositions().chestPos != null)
                {
                    deathParticle.transform.position = enemy.GetEnemyPositions().chestPos.position;
                }
                else
                {
                    deathParticle.transform.position = enemy.transform.position;
                }
                // Only X and Z of that point are kept. Y is replaced with the height from
                // EnemyGUI, 0.8 by default, so the particle sits at one set height whatever the
                // chest height.
                deathParticle.transform.position = new Vector3(deathParticle.transform.position.x, enemy.GetGUI().GetDeathParticleYPos(), deathParticle.transform.position.z);
            }
        }
        else
        {
            if (deathParticle != null)
            {
                deathParticle.SetActive(false);
            }
            deathParticle = null;
        }
    }

    /// <summary>
    /// Like poison, this loads only once until BleedOff clears the field.
    /// </summary>
    public void LoadBleedBuff()
    {
        if (bleedBuff == null)
        {
            bleedBuff = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.BleedBuff);
            bleedBuff.transform.parent = enemy.transform;
            bleedBuff.transform.localPosition = new Vector3(0, 0.25f, 0);
        }
    }

    public void LoadBurn()
    {
        if (burnEffect == null)
        {
            burnEffect = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.Burn);
            burnEffect.transform.parent = enemy.transform;
            burnEffect.transform.localPosition = Vector3.zero;
        }
    }

    public void PoisonOff()
    {
        if (poisonBuff != null)
        {
            poisonBuff.SetActive(false);
            poisonBuff = null;
        }
    }

    public void BleedOff()
    {
        if (bleedBuff != null)
        {
            bleedBuff.SetActive(false);
            bleedBuff = null;
        }
    }

    public void BurnOff()
    {
        if (burnEffect != null)
        {
            burnEffect.SetActive(false);
            burnEffect = null;
        }
    }

    /// <summary>
    /// The damage and health totem buffs share the totemBuff field with no null check. Each call
    /// loads a new object, and ResetBuff acts only on the one loaded last.
    /// </summary>
    public void LoadDamageBuff()
    {
        totemBuff = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.TotemDamageBuff);
        totemBuff.transform.parent = enemy.transform;
        totemBuff.transform.localPosition = Vector3.zero;
    }

    public void LoadHealthBuff()
    {
        totemBuff = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.TotemHealthBuff);
        totemBuff.transform.parent = enemy.transform;
        totemBuff.transform.localPosition = Vector3.zero;
    }

    public void SetParent(Enemy e)
    {
        enemy = e;
    }

    /// <summary>
    /// Unlike the other off methods, this only deactivates the buff and keeps the reference.
    /// </summary>
    public void ResetBuff()
    {
        if (totemBuff != null)
        {
            totemBuff.SetActive(false);
        }
    }

    /// <summary>
    /// Picks the heal effect by the enemy's race. Deva, Hathira, Naga and Vanara each get their own
    /// prefab. Any other race gets null, so callers must handle a null result.
    /// </summary>
    public ParticleSystem GetHealParticle()
    {
        ParticleSystem healPS = null;

        if (enemy.GetEStats().GetEnemyRace() == EnemyEnums.Race.Deva)
        {
            healPS = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.DevaEnemyHeal).GetComponent<ParticleSystem>();
        }
        else if (enemy.GetEStats().GetEnemyRace() == EnemyEnums.Race.Hathira)
        {
            healPS = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.HathiraEnemyHeal).GetComponent<ParticleSystem>();
        }
        else if (enemy.GetEStats().GetEnemyRace() == EnemyEnums.Race.Naga)
        {
            healPS = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.NagaEnemyHeal).GetComponent<ParticleSystem>();
        }
        else if (enemy.GetEStats().GetEnemyRace() == EnemyEnums.Race.Vanara)
        {
            healPS = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.VanaraEnemyHeal).GetComponent<ParticleSystem>();
        }

        return healPS;
}

    public void BleedHit()
    {
        GameObject go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.BleedHit);
        // The hit effect is placed at the enemy's X and Z, 2 units up. Its rotation and parent are
        // not changed.
        go.transform.localPosition = new Vector3(enemy.transform.position.x, 2, enemy.transform.position.z);
    }

    public void DeathBlood()
    {
        GameObject go = null;
        // Splits the roll into three bands: above 66 gives DeathBlood, 34 to 66 gives DeathBlood2,
        // and 33 or below gives DeathBlood3. For example, a roll of 50 picks DeathBlood2.
        int randHit = TelriTor.OgreUltis.SystemRandValue(100);
        if (randHit > 66)
            {
            go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.DeathBlood);
            }
        else if (randHit > 33)
            {
            go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.DeathBlood2);
            }
        else
            {
            go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.DeathBlood3);
            }
        // The splatter is turned to face the way the enemy faces, then set at height 1.35.
        go.transform.forward = enemy.transform.forward;
        go.transform.localPosition = new Vector3(enemy.transform.position.x, 1.35f, enemy.transform.position.z);
    }

    /// <summary>
    /// Shows the Execute label, spawns the execute particle facing the enemy's direction at height
    /// 1.65, calls SetSlowMo with 0.2 and 1.25, and plays the player's execute sound.
    /// </summary>
    public void ShowExecute()
    {
        GUIManager.gui.SetLabel(Statuses.Status.Execute, enemy.transform, 0);
        GameObject go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.Execute);
        go.transform.forward = enemy.transform.forward;
        go.transform.localPosition = new Vector3(enemy.transform.position.x, 1.65f, enemy.transform.position.z);
        GameManager.gManager.SetSlowMo(0.2f, 1.25f);
        Player.player.GetSFX().Execute();
    }

    /// <summary>
    /// Uses the same execute particle and placement as ShowExecute, but without the label, slow
    /// motion or sound.
    /// </summary>
    public void BossDeath()
    {
        GameObject go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.Execute);
        go.transform.forward = enemy.transform.forward;
        go.transform.localPosition = new Vector3(enemy.transform.position.x, 1.65f, enemy.transform.position.z);
    }

    /// <summary>
    /// Shows the Execute label but spawns the JumpDeath particle, placed the same way as the
    /// execute effect.
    /// </summary>
    public void ShowDeathJump()
    {
        GUIManager.gui.SetLabel(Statuses.Status.Execute, enemy.transform, 0);
        GameObject go = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.JumpDeath);
        go.transform.forward = enemy.transform.forward;
        go.transform.localPosition = new Vector3(enemy.transform.position.x, 1.65f, enemy.transform.position.z);
    }
}
