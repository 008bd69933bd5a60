/*
 * Holds the state and behaviour shared by traps and buff totems: hit points, obstacle and buff
 * type, room, health bar and effect references. Player arrows reach OnTriggerEnter, and HitTrap
 * applies their damage only to turrets, totems, cannons and buff traps. Those traps play hit
 * feedback and, at zero HP, call the overridable Death, remove the GUI bar and switch off.
 * Subclasses override LoadTrap, CanShoot and Death to add firing and rewards. maxHp, captured in
 * Awake, is the value that ResetTrap and GetHP refer back to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelriTor;

public class TrapBase : OgreBehaviour
{
    public enum BuffType
    {
        None,
        ReinforceBuff,
        DoubleDamageBuff,
        ColdAuraBuff,
        RegenBuff,
        HealthBuff,
        Mine
    }
    public BuffType bType;

    public enum ObstacleType
    {
        None,
        Spikes,
        Blade,
        Turret,
        Reserved,
        WaterPit,
        FirePit,
        Barricade,
        FireTotem,
        SpreadTotem,
        ColdTotem,
        SpikePattern,
        HealthBuff,
        CritBuff,
        FireBuff,
        SpellBuff,
        HighResist,
        Chopper,
        Cannon,
        BonFire,
        StaticSpike,
        StaticPoisonSpike,
        MechanicalSpike,
        MechanicalPoisonSpike,
    }
    /// <summary>
    /// Cleared when the trap dies; subclasses also read it to gate firing and their health bar.
    /// </summary>
    [HideInInspector] public bool isTrapActive = true;
    /// <summary>
    /// -1 means no id was assigned, and Death then records nothing.
    /// </summary>
    protected int id = -1;

    [Header("Trap Stat")]
    public float trapHP;
    /// <summary>
    /// Copied from trapHP in Awake, so the inspector value of trapHP sets full health.
    /// </summary>
    [HideInInspector] public float maxHp;

    [Header("Cache")]
    [SerializeField] protected Transform trapTrans;

    [Header("Room")]
    [SerializeField] protected PathNode room;

    [Header("Trap Type")]
    public ObstacleType obType = ObstacleType.Spikes;

    [Header("Trap Data")]
    public Animation spikeAnim;
    public Hover highlight;
    public string trapName;
    [HideInInspector] public UISlider hpBar;
    public List<GameObject> offObjects;

    [Header("Colliders")]
    public BoxCollider bCollider;
    public NavMeshObstacle navObstacle;

    [Header("Flash")]
    [SerializeField] protected HitFlash flash;
    [HideInInspector] public Transform playerTrans;

    /// <summary>
    /// Follows Unity's OnBecameVisible and OnBecameInvisible callbacks for this object's renderer.
    /// </summary>
    protected bool visible;

    private void Awake()
    {
        maxHp = trapHP;
    }

    private void OnBecameVisible()
    {
        visible = true;
    }

    private void OnBecameInvisible()
    {
        visible = false;
    }

    /// <summary>
    /// Restores full HP, re-enables the highlight renderer and the objects that death switched off;
    /// isTrapActive is left unchanged.
    /// </summary>
    public virtual void ResetTrap()
    {
        trapHP = maxHp;
        if (highlight != null)
        {
            highlight.RenderToggle(true);
        }
        foreach (GameObject o in offObjects)
        {
            o.SetActive(true);
        }
    }

    public void AssignPlayerTrans()
    {
        if (Player.player != null)
        {
            playerTrans = Player.player.transform;
        }
    }

    public virtual bool CanShoot()
    {
        return false;
    }

    public void SetID(int _id)
    {
        id = _id;
    }

    public bool IsSpike()
    {
        return GetObType() == ObstacleType.StaticSpike ||
            GetObType() == ObstacleType.StaticPoisonSpike ||
            GetObType() == ObstacleType.MechanicalSpike ||
            GetObType() == ObstacleType.MechanicalPoisonSpike ||
            GetObType() == ObstacleType.Spikes;
    }

    public TrapBase.BuffType GetBuffType()
    {
        // A destroyed trap reports no buff, so its effect stops as soon as HP reaches zero.
        if (trapHP <= 0) return BuffType.None;
        return bType;
    }

    public void SetRoom(PathNode _room)
    {
        room = _room;
    }

    public Transform GetMidPt()
    {
        return room.GetMidPoint();
    }

    public virtual void HitTrap(float damage)
    {
        // Only turrets, the three totem types, cannons and traps with a buff take damage; every
        // other trap ignores hits. CanDamageTrap accepts the same set.
        if(obType != ObstacleType.Turret &&
            obType != ObstacleType.FireTotem &&
            obType != ObstacleType.ColdTotem &&
            obType != ObstacleType.Cannon &&
            obType != ObstacleType.SpreadTotem &&
            bType == BuffType.None)
        {
            return;
        }
        // Hits on a trap that is already destroyed do nothing, so Death and the destruction
        // effects run only once.
        if(trapHP > 0)
        {
            GameCam.cam.ShakeCam();
            trapHP -= damage;
            if (bType != BuffType.None)
            {
                EnemySFX.sfx.TotemBuffHit(transform);
            }
            else
            {
                EnemySFX.sfx.TotemHit(transform);
            }
            // The break particle is parented to this trap's parent and placed at that parent's
            // origin.
            GameObject hr = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.PotBreak).gameObject;
            hr.transform.parent = transform.parent;
            hr.transform.localPosition = Vector3.zero;
            // Totems play Vibrate1 or Vibrate2, depending on OgreUltis.SystemRand(50).
            if (obType == ObstacleType.FireTotem || obType == ObstacleType.ColdTotem || obType == ObstacleType.SpreadTotem)
            {
                if (OgreUltis.SystemRand(50))
                {
                    spikeAnim.Play("Vibrate1");
                }
                else
                {
                    spikeAnim.Play("Vibrate2");
                }
            }
            if (bType != BuffType.None || obType == ObstacleType.Cannon)
            {
                spikeAnim.Play("Hit");
            }
            highlight.HitFlash();
            if (trapHP <= 0)
            {
                // A hit of exactly 100 damage is passed on as a load death, and Totem then skips
                // its orb drop. For example, 100 damage on an 80 HP totem kills it with no orbs,
                // while 99 damage drops them.
                Death(damage == 100);
                GUIManager.gui.RemoveBar(this);
                if (obType == ObstacleType.FireTotem || obType == ObstacleType.ColdTotem || obType == ObstacleType.SpreadTotem || obType == ObstacleType.Cannon)
                {
                    spikeAnim.Play("Destruct");
                }
                if (bType != BuffType.None)
                {
                    spikeAnim.Play("Destruct");
                }
                if (bType != BuffType.None)
                {
                    EnemySFX.sfx.TotemBuffDestroy(transform);
                }
                else
                {
                    EnemySFX.sfx.TotemDestroy(transform);
                }
                foreach (GameObject o in offObjects)
                {
                    o.SetActive(false);
                }
                // This runs before isTrapActive is cleared, but with HP at or below zero it takes
                // the hiding branch either way.
                LoadHpBar(false);
                isTrapActive = false;
                if (hpBar != null)
                {
                    hpBar.gameObject.SetActive(false);
                }
                // Turrets also hide their mesh one second later through OffRender and clear the
                // highlight's ready state.
                if(obType == ObstacleType.Turret)
                {
                    StartCoroutine(OffRender());
                    highlight.Ready(false);
                }
            }
        }
    }

    public bool IsCurrentTrapActive()
    {
        return isTrapActive;
    }

    /// <summary>
    /// When enable is set on a living, active trap, fetches the slider for trapName and shows it.
    /// In every other case it hides and releases the current slider, which also stops HpUpdate from
    /// moving it.
    /// </summary>
    public virtual void LoadHpBar(bool enable)
    {
        if(isTrapActive && trapHP > 0 && enable)
        {
            hpBar = EnemyManager.eManager.GetTrapSlider(trapName);
            hpBar.gameObject.SetActive(true);
            return;
        }
        if(hpBar != null)
        {
            hpBar.gameObject.SetActive(false);
            hpBar = null;
        }
    }

    bool CanDamageTrap()
    {
        if(obType == ObstacleType.Turret)
        {
            return true;
        }
        if(obType == ObstacleType.FireTotem)
        {
            return true;
        }
        if (obType == ObstacleType.ColdTotem)
        {
            return true;
        }
        if (obType == ObstacleType.SpreadTotem)
        {
            return true;
        }
        if (obType == ObstacleType.Cannon)
        {
            return true;
        }
        if(bType != BuffType.None)
        {
            return true;
        }
        return false;
    }

    IEnumerator OffRender()
    {
        yield return new WaitForSeconds(1);
        highlight.RenderToggle(false);
    }

    public ObstacleType GetObType()
    {
        return obType;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        // Damage comes from the player's current damage value, and the arrow is then told it hit a
        // trap.
        if (other.gameObject.CompareTag(Tags.Tag.PlayerArrow.ToString()) && CanDamageTrap())
        {
            HitTrap(Player.player.GetDamage(true, false));
            other.GetComponent<RangeAttack>().TrapHit(false);
        }
    }

    public virtual BuffType LoadTrap()
    {
        return BuffType.None;
    }

    public float GetHP()
    {
        // Fraction of full health, for example 30 of 120 gives 0.25; after overkill damage it goes
        // below zero.
        return trapHP / maxHp;
    }

    public virtual void Death(bool load=false)
    {
        // Records this trap in the floor data under its id, unless no id was set.
        if (id != -1)
        {
            FloorManager.fManager.SetFloorData(id, GameSave.DataType.Traps);
        }
    }

    public void HpUpdate()
    {
        if(hpBar != null && isTrapActive)
        {
            // Eases the slider toward the HP fraction, closing deltaTime * 15 of the gap each
            // frame, about a quarter at 60 fps.
            hpBar.value = Mathf.Lerp(hpBar.value, GetHP(), Time.deltaTime * 15);
        }
    }

    public virtual void Destroyed()
    {

    }
}
