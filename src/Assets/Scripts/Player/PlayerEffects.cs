/*
 * Drives the player's hit, status and death visuals and keeps the player's debuff state: stun or
 * freeze, frost slow, maim, fear, burn and poison. Enemy-facing entry points such as Burnt,
 * Poisonned, Stun, Frozen, Scare and the frost-slow methods first refuse the effect during a
 * cutscene, on death, while rolling or when elemental resistance or immunity is on. Otherwise they
 * set flags, show effect objects and start a timer. Burn and poison tick once a second through
 * InvokeRepeating. Slows, maim, fear, stun and freeze run as coroutines that undo their changes
 * when the wait ends. Several paths share isStunned and Slowed(1.0f), so one effect ending can
 * clear state that another effect set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class PlayerEffects : OgreBehaviour
{
    #region state
    /// <summary>
    /// Pooled hit particles are parented here by HitParticle and placed at its local origin.
    /// </summary>
    [HeaderAttribute("HitPos")]
    [SerializeField]
    private Transform hitPos;

    [HeaderAttribute("Animation")]
    [SerializeField]
    private Animation heroAnim;

    [HeaderAttribute("DeathParticles")]
    [SerializeField]
    private List<GameObject> deathParticles;

    [HeaderAttribute("Hit Effects")]
    [SerializeField]
    private ParticleSystem slashEffect;
    [SerializeField]
    private ParticleSystem slashPoisonEffect;
    [SerializeField]
    private ParticleSystem slashYellowEffect;
    [SerializeField]
    private ParticleSystem slashRedEffect;
    [SerializeField]
    private ParticleSystem burnHit;
    [SerializeField]
    private ParticleSystem coldHit;
    [SerializeField]
    private ParticleSystem blackBlood;
    [SerializeField]
    private GameObject bloodTrail;

    [HeaderAttribute("Status Effects")]
    [SerializeField]
    private GameObject stunEffect;
    [SerializeField]
    private GameObject burnEffect;
    [SerializeField]
    private GameObject poisonEffect;
    [SerializeField]
    private GameObject beamHit;
    [SerializeField]
    private GameObject freezeGround;
    [SerializeField]
    private GameObject frostEffect;
    [SerializeField]
    private GameObject fearEffect;
    [SerializeField]
    private GameObject coldSlowEffect;

    [HeaderAttribute("LeftFootPos")]
    [SerializeField]
    private Transform leftFoot;
    [SerializeField]
    private Transform rightFoot;

    [HeaderAttribute("Land Particle")]
    [SerializeField]
    private GameObject landParticle;

    [HeaderAttribute("Mage")]
    [SerializeField]
    private ParticleSystem elementalHeal;

    /// <summary>
    /// Set by both Stun and Frozen, so IsFrozen and IsStunned return the same value, and either
    /// effect blocks the other.
    /// </summary>
    private bool isStunned;
    private bool isSlowed;
    /// <summary>
    /// Reset to 0 when a stun or freeze starts and incremented by SetStunCounter only while
    /// isStunned is true.
    /// </summary>
    private int stunCounter;
    /// <summary>
    /// Remaining BurnAsura ticks, counted down once per second while the game is Running; the burn
    /// ends on the tick that finds it at 0 or below.
    /// </summary>
    private int burnDuration;
    private int poisonDuration;
    private bool coldHitStatus;
    /// <summary>
    /// 1 normally and 2 for the ten seconds of Fear; callers read it through GetFearPenalty.
    /// </summary>
    private float fearPenalty = 1;
    /// <summary>
    /// Movement multiplier that Slowed sets together with the Run animation speed; 1.0 means no
    /// slow.
    /// </summary>
    private float debuffMS = 1.0f;
    #endregion

    #region Interface
    /// <summary>
    /// Returns every status to its neutral state: it hides all effect objects, clears the flags,
    /// restores speed and animation through Slowed(1.0f) and Freeze(false), and stops the burn
    /// through Extinguish(false) without the healed label.
    /// </summary>
    public void ResetEffects()
    {
        stunCounter = 0;
        landParticle.SetActive(false);
        stunEffect.SetActive(false);
        burnEffect.SetActive(false);
        poisonEffect.SetActive(false);
        beamHit.SetActive(false);
        freezeGround.SetActive(false);
        frostEffect.SetActive(false);
        fearEffect.SetActive(false);
        coldSlowEffect.SetActive(false);
        coldHitStatus = false;
        isStunned = false;
        isSlowed = false;
        fearPenalty = 1;
        debuffMS = 1.0f;
        Slowed(1.0f);
        Freeze(false);
        Extinguish(false);
        // Cancels every Invoke-scheduled repeat on this component, which includes PoisonAsura.
        // Coroutines started with StartCoroutine are not stopped by CancelInvoke.
        CancelInvoke();
    }

    /// <summary>
    /// Freeze and stun share isStunned, so this cannot tell them apart.
    /// </summary>
    public bool IsFrozen()
    {
        return isStunned;
    }

    public bool IsStunned()
    {
        return isStunned;
    }

    public bool IsSlowed()
    {
        return isSlowed;
    }

    public float GetFearPenalty()
    {
        return fearPenalty;
    }

    public bool IsBurning()
    {
        // The burn state is the active state of burnEffect itself, so showing or hiding that
        // object is what starts or ends "burning" for every caller.
        return burnEffect.activeInHierarchy;
    }

    public bool IsPoisonned()
    {
        return poisonEffect.activeInHierarchy;
    }

    public float GetDebuffMS()
    {
        return debuffMS;
    }

    public int GetStunCounter()
    {
        return stunCounter;
    }

    public bool IsColdActive()
    {
        return coldHitStatus;
    }
    #endregion

    /// <summary>
    /// Counts calls made during a stun or freeze; the count restarts at 0 with each new stun or
    /// freeze.
    /// </summary>
    public void SetStunCounter()
    {
        if (IsStunned())
        {
            stunCounter++;
        }
    }

    /// <summary>
    /// Picks one slash particle from the attacking enemy. Nothing plays while the player is
    /// invulnerable, and a null enemy gets the plain slash.
    /// </summary>
    public void ArrowSlashHit(Enemy e = null)
    {
        if (Player.player.IsInvul())
        {
            return;
        }

        // The checks run in order and the first match wins, so a poison or cold enemy gets its
        // element effect even if it is a boss. A MonkeyBoss gets red only after IsTransformed;
        // before that it falls through to the yellow or plain checks.
        if (e != null)
        {
            if (e.GetSpecial() == Enemy.SpecialAttack.Poison)
            {
                slashPoisonEffect.Play();
            }
            else if (e.GetSpecial() == Enemy.SpecialAttack.Cold)
            {
                coldHit.Play();
            }
            else if (e.GetUnitName() == EnemyEnums.EnemyEnum.MonkeyDemon)
            {
                slashRedEffect.Play();
            }
            else if (e.GetUnitName() == EnemyEnums.EnemyEnum.MonkeyBoss && e.IsTransformed())
            {
                slashRedEffect.Play();
            }
            else if (e.IsBoss() || e.IsChamp() || e.IsHero() || e.GetEStats().enemyTier >= CharStats.Tier.Tier2)
            {
                slashYellowEffect.Play();
            }
            else
            {
                slashEffect.Play();
            }
        }
        else
        {
            slashEffect.Play();
        }
    }

    public void LandBreak()
    {
        landParticle.SetActive(true);
    }

    public void BurnHit()
    {
        slashEffect.Stop();
        burnHit.Play();
    }

    public void ColdHit(bool enable)
    {
        coldHitStatus = enable;
        if (enable)
        {
            coldHit.Play();
        }
    }

    public void BloodTrail(bool enable)
    {
        bloodTrail.SetActive(enable);
    }

    public void BlackBloodGround()
    {
        // Takes a pooled particle and drops it at the player's x and z, with the height fixed at
        // 0.53, so it sits at ground level rather than at the player's pivot.
        GameObject particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.BlackBloodGround).gameObject;

        particle.transform.position = new Vector3(Player.player.transform.position.x, 0.53f, Player.player.transform.position.z);
    }

    public void BlackBlood()
    {
        blackBlood.Play();
    }

    /// <summary>
    /// Attaches a pooled particle to hitPos. With rotation set, the particle is turned -90 degrees
    /// about its local X axis; otherwise it keeps hitPos's orientation.
    /// </summary>
    public void HitParticle(ParticlePooler.PrefabName pName, bool rotation = false)
    {
        GameObject particle = ParticlePooler.poolManager.LoadParticleGo(pName).gameObject;
        // The parent is set first, so the following local angle and position values are relative
        // to hitPos.
        particle.transform.parent = hitPos;
        particle.transform.localEulerAngles = Vector3.zero;
        if (rotation)
        {
            particle.transform.localEulerAngles = new Vector3(-90, 0, 0);
        }
        particle.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Spawns the pooled AsuraLeftFoot object only when the player's HP is 2 or lower; at higher HP
    /// the call does nothing.
    /// </summary>
    public void LeftFoot(Transform t)
    {
        if (Player.player.GetHP() <= 2.0f)
        {
            GameObject lFoot = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.AsuraLeftFoot, false);
            // Aligns the object's up axis with t's forward to get the facing, then forces the X
            // angle to -90 while keeping the resulting Y and Z angles.
            lFoot.transform.up = t.forward;
            lFoot.transform.position = leftFoot.position;
            lFoot.transform.localEulerAngles = new Vector3(-90, lFoot.transform.localEulerAngles.y, lFoot.transform.localEulerAngles.z);
        }
    }

    public void RightFoot(Transform t)
    {
        if (Player.player.GetHP() <= 2.0f)
        {
            GameObject rFoot = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.AsuraRightFoot, false);
            rFoot.transform.up = t.forward;
            rFoot.transform.position = rightFoot.position;
            rFoot.transform.localEulerAngles = new Vector3(-90, rFoot.transform.localEulerAngles.y, rFoot.transform.localEulerAngles.z);
        }
    }

    /// <summary>
    /// Returns false while stunned or frozen, even if a burn or poison is active; otherwise returns
    /// true if either burn or poison is showing.
    /// </summary>
    public bool CanCastElementalHeal()
    {
        if (isStunned)
        {
            return false;
        }
        if (IsBurning())
        {
            return true;
        }
        if (poisonEffect.activeInHierarchy)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears each active debuff. If both burn and poison are active, the heal particle and debuff
    /// sound play twice and both the BurntHeal and PoisonHeal labels are shown.
    /// </summary>
    public void ElementalHeal()
    {
        if (IsBurning())
        {
            elementalHeal.Play();
            Player.player.GetSFX().AsuraDebuff();
            Extinguish(true);
        }
        if (poisonEffect.activeInHierarchy)
        {
            Player.player.GetSFX().AsuraDebuff();
            elementalHeal.Play();
            AntiDote(true);
        }
    }

    /// <summary>
    /// Starts a burn unless a burn is already running, so a second burn does not restart or extend
    /// the first.
    /// </summary>
    public void Burnt(Enemy e)
    {
        if (GameManager.gManager.GetGameState() == GameStates.GameState.CutScene)
        {
            return;
        }

        if (Player.player.IsDead() || IsBurning() ||
            Player.player.GetAsuraMove().GetCharState() == AsuraMove.CharacterState.Roll)
        {
            return;
        }

        // Resistance or immunity blocks the burn completely and only shows the BurnResisted label.
        if (Player.player.GetAttribute().GetElementalResistance() || Player.player.GetAttribute().ElementalImmunity)
        {
            Player.player.GetSFX().AsuraDebuff();
            Player.player.GetPlayerGUI().SetLabel(Statuses.Status.BurnResisted, 0, true);
            return;
        }

        Player.player.GetSFX().PlayerTaunt(false);

        // Defaults to 3 ticks when no enemy is given; otherwise the enemy's burn duration is used.
        burnDuration = 3;
        if (e != null)
        {
            burnDuration = e.GetBurnDuration();
        }
        Player.player.GetPlayerBar().Burn(burnDuration);
        burnEffect.SetActive(true);
        Player.player.GetRender().ResetAsuraBody();
        // The first tick runs at once, followed by one tick each second until BurnAsura cancels
        // the repeat.
        InvokeRepeating("BurnAsura", 0, 1);
    }

    /// <summary>
    /// Unlike Burnt, this does not check for an active poison, so a new poison replaces the running
    /// one.
    /// </summary>
    public void Poisonned(Enemy e)
    {
        if (GameManager.gManager.GetGameState() == GameStates.GameState.CutScene)
        {
            return;
        }

        if (Player.player.IsDead() ||
            Player.player.GetAsuraMove().GetCharState() == AsuraMove.CharacterState.Roll)
        {
            return;
        }

        if (Player.player.GetAttribute().GetElementalResistance() || Player.player.GetAttribute().ElementalImmunity)
        {
            Player.player.GetSFX().AsuraDebuff();
            Player.player.GetPlayerGUI().SetLabel(Statuses.Status.PoisonResisted, 0, true);
            return;
        }

        Player.player.GetSFX().PlayerTaunt(false);

        poisonDuration = 3;
        if (e != null)
        {
            poisonDuration = e.GetPoisonDuration();
        }
        Player.player.GetPlayerBar().Poison(poisonDuration, false);
        poisonEffect.SetActive(true);
        Player.player.GetRender().ResetAsuraBody();
        // Cancelling first keeps a single PoisonAsura repeat; re-poisoning restarts the countdown
        // from the new duration instead of adding a second ticker.
        CancelInvoke("PoisonAsura");
        InvokeRepeating("PoisonAsura", 0, 1);
    }

    /// <summary>
    /// Ticks only in the Running state, so ticks during other states do not count down. The poison
    /// ends through AntiDote(false), without the heal label.
    /// </summary>
    private void PoisonAsura()
    {
        if (GameManager.gManager.GetGameState() == GameStates.GameState.Running)
        {
            Player.player.GetSFX().PoisonSFX();
            if (poisonDuration <= 0)
            {
                AntiDote(false);
            }
            poisonDuration--;
        }
    }

    /// <summary>
    /// Each Running tick plays the burn hit and sound. With burnDuration 3, the ticks see 3, 2, 1,
    /// 0, and the fourth extinguishes the burn and discards a random item. A burn removed earlier
    /// through Extinguish(true) skips the discard.
    /// </summary>
    private void BurnAsura()
    {
        if (GameManager.gManager.GetGameState() == GameStates.GameState.Running)
        {
            BurnHit();
            Player.player.GetSFX().BurnSFX();
            if (burnDuration <= 0)
            {
                Extinguish(false);
                ArmoryManager.aManager.DiscardRandItem();
            }
            burnDuration--;
        }
    }

    /// <summary>
    /// Ends a burn from any path. Only a healed burn shows the BurntHeal label and event text; the
    /// bar, the burning sound channel, the repeat, the effect object and the body tint are reset in
    /// both cases.
    /// </summary>
    public void Extinguish(bool healed)
    {
        if (healed)
        {
            Player.player.GetPlayerGUI().SetLabel(Statuses.Status.BurntHeal, 0, true);
            EventList.eventList.AddText(Statuses.Status.BurntHeal);
        }
        SFXHandler.sfx.Stop2DChannel(SoundLibrary.SFX.Name.MonkeyFireBurning);
        Player.player.GetPlayerBar().Burn(0);
        CancelInvoke("BurnAsura");
        burnEffect.SetActive(false);
        Player.player.GetRender().FlashAsura(Color.white, 0);
    }

    /// <summary>
    /// Ends a poison. usedAntiDote controls the PoisonHeal label and event text and is also passed
    /// to the player bar.
    /// </summary>
    public void AntiDote(bool usedAntiDote)
    {
        if (usedAntiDote)
        {
            Player.player.GetPlayerGUI().SetLabel(Statuses.Status.PoisonHeal, 0, true);
            EventList.eventList.AddText(Statuses.Status.PoisonHeal);
        }
        Player.player.GetPlayerBar().Poison(0, usedAntiDote);
        CancelInvoke("PoisonAsura");
        poisonEffect.SetActive(false);
        Player.player.GetRender().FlashAsura(Color.white, 0);
    }

    /// <summary>
    /// Timed frost slow: 0.75 speed for a wait of 3 seconds, then full speed again. isSlowed keeps
    /// FrostSlowPlayer from stacking another one during the wait.
    /// </summary>
    private IEnumerator SpecialSlow()
    {
        isSlowed = true;
        coldSlowEffect.SetActive(true);
        Player.player.GetRender().FreezeTextureChange();
        Slowed(0.75f);
        Player.player.GetPlayerBar().Slow(3);
        yield return StartCoroutine(WaitForSecondsPausable(3));
        coldSlowEffect.SetActive(false);
        Player.player.GetRender().ResetAsuraBody();
        Slowed(1.0f);
        isSlowed = false;
    }

    /// <summary>
    /// Ends any active slow at once. A SpecialSlow coroutine that is still waiting will later run
    /// its own reset as well.
    /// </summary>
    public void RemoveFreeze()
    {
        if (isSlowed)
        {
            coldSlowEffect.SetActive(false);
            Player.player.GetRender().ResetAsuraBody();
            BeamHit(false);
            Slowed(1.0f);
            isSlowed = false;
        }
    }

    /// <summary>
    /// Every slow and restore goes through here. A value of exactly 1.0 also clears isSlowed, the
    /// beam hit and the body tint, so any source that restores full speed, such as Maim ending,
    /// also ends a frost slow that is still active.
    /// </summary>
    public void Slowed(float value)
    {
        debuffMS = value;
        heroAnim["Run"].speed = value;
        if (value == 1.0f)
        {
            BeamHit(false);
            isSlowed = false;
            Player.player.GetRender().ResetAsuraBody();
        }
    }

    public void OffSlowEffect()
    {
        coldSlowEffect.SetActive(false);
    }

    /// <summary>
    /// 0.75 speed with the stun effect showing for 4 seconds. It does not set isSlowed and does not
    /// touch isStunned.
    /// </summary>
    private IEnumerator Maim()
    {
        Slowed(0.75f);
        stunEffect.SetActive(true);
        yield return StartCoroutine(WaitForSecondsPausable(4.0f));
        stunEffect.SetActive(false);
        Slowed(1.0f);
    }

    /// <summary>
    /// Doubles fearPenalty for 10 seconds and at the start applies a hit through Player.HPLoss with
    /// the fearing enemy.
    /// </summary>
    private IEnumerator Fear(Enemy fEnmey)
    {
        fearPenalty = 2;
        fearEffect.SetActive(true);
        Player.player.HPLoss(fEnmey, 0, Enemy.SpecialAttack.None, transform.forward, 5, 1);
        yield return StartCoroutine(WaitForSecondsPausable(10.0f));
        fearEffect.SetActive(false);
        fearPenalty = 1;
    }

    /// <summary>
    /// Applies a 0.6 slow with no resistance check and no timer. It stays until something calls
    /// Slowed(1.0f), RemoveFreeze or FrostSlow(false).
    /// </summary>
    public void FrostSlowPlayerTrigger()
    {
        if (!isSlowed)
        {
            isSlowed = true;
            coldSlowEffect.SetActive(true);
            Player.player.GetRender().FreezeTextureChange();
            Slowed(0.6f);
        }
    }

    /// <summary>
    /// Starts the timed SpecialSlow only if no other slow is active; an existing slow is left as it
    /// is.
    /// </summary>
    public void FrostSlowPlayer()
    {
        if (Player.player.GetAttribute().GetElementalResistance() || Player.player.GetAttribute().ElementalImmunity)
        {
            Player.player.GetSFX().AsuraDebuff();
            Player.player.GetPlayerGUI().SetLabel(Statuses.Status.SlowResisted, 0, true);
            return;
        }

        if (!isSlowed)
        {
            StartCoroutine(SpecialSlow());
        }
    }

    public void MaimAsura()
    {
        if (Player.player.GetAttribute().GetElementalResistance() || Player.player.GetAttribute().ElementalImmunity)
        {
            Player.player.GetSFX().AsuraDebuff();
            Player.player.GetPlayerGUI().SetLabel(Statuses.Status.SlowResisted, 0, true);
            return;
        }

        StartCoroutine(Maim());
    }

    /// <summary>
    /// Zone-driven slow at 0.7 speed, switched by the Slow-tag trigger callbacks.
    /// </summary>
    public void FrostSlow(bool enable)
    {
        // This check runs before enable is read, so with resistance on even a release call shows
        // the SlowResisted label and returns.
        if (Player.player.GetAttribute().GetElementalResistance() || Player.player.GetAttribute().ElementalImmunity)
        {
            Player.player.GetSFX().AsuraDebuff();
            Player.player.GetPlayerGUI().SetLabel(Statuses.Status.SlowResisted, 0, true);
            return;
        }

        // A second enable while any slow is active is ignored, so an earlier slow keeps its own
        // speed and timer.
        if (isSlowed && enable)
        {
            return;
        }

        if (enable)
        {
            isSlowed = true;
            Slowed(0.7f);
            coldSlowEffect.SetActive(true);
            Player.player.GetRender().FreezeTextureChange();
        }
        else
        {
            coldSlowEffect.SetActive(false);
            Player.player.GetRender().ResetAsuraBody();
            Slowed(1.0f);
            isSlowed = false;
        }
    }

    public void BeamHit(bool enable)
    {
        beamHit.SetActive(enable);
    }

    /// <summary>
    /// Besides the usual guards, an active shield also prevents fear.
    /// </summary>
    public void Scare(bool forceLoss = false, Enemy fe = null)
    {
        if (GameManager.gManager.GetGameState() == GameStates.GameState.CutScene)
        {
            return;
        }

        if (Player.player.IsDead() ||
            Player.player.IsShieldActive() ||
            Player.player.GetAsuraMove().GetCharState() == AsuraMove.CharacterState.Roll)
        {
            return;
        }

        if (Player.player.GetAttribute().GetElementalResistance() ||
            Player.player.GetAttribute().ElementalImmunity)
        {
            Player.player.GetSFX().AsuraDebuff();
            Player.player.GetPlayerGUI().SetLabel(Statuses.Status.FearResisted, 0, true);
            return;
        }

        EnemySFX.sfx.ElephantBossFearAttackAsuraHit(transform);
        Player.player.GetPlayerGUI().SetLabel(Statuses.Status.PlayerFear, 0, true);
        EventList.eventList.AddText(Statuses.Status.PlayerFear);
        StartCoroutine(Fear(fe));
    }

    /// <summary>
    /// e is dereferenced for its unit name, so callers must pass an enemy.
    /// </summary>
    public void Stun(Enemy e)
    {
        if (GameManager.gManager.GetGameState() == GameStates.GameState.CutScene)
        {
            return;
        }

        if (Player.player.IsDead() ||
            Player.player.GetAsuraMove().GetCharState() == AsuraMove.CharacterState.Roll)
        {
            return;
        }

        if (Player.player.GetAttribute().GetElementalResistance() || Player.player.GetAttribute().ElementalImmunity)
        {
            Player.player.GetSFX().AsuraDebuff();
            Player.player.GetPlayerGUI().SetLabel(Statuses.Status.StunResisted, 0, true);
            return;
        }

        float dur = 1.5f;
        // MonkeyRangeBoss stuns for 2.25 seconds; every other enemy stuns for 1.5.
        if (e.GetUnitName() == EnemyEnums.EnemyEnum.MonkeyRangeBoss)
        {
            dur = 2.25f;
        }

        // A stun or freeze already in progress makes this call do nothing; the running duration is
        // not refreshed.
        if (!isStunned)
        {
            GameManager.gManager.SetSlowMo(0.1f, 1, .2f);
            Player.player.GetSFX().Stun();
            isStunned = true;
            stunCounter = 0;
            Player.player.RemoveInvul();
            Player.player.Stop(true);
            Player.player.PlayIdle();
            StartCoroutine(Stunned(dur));
        }
    }

    /// <summary>
    /// Ends a stun early. The Stunned coroutine keeps waiting, and when its wait ends it resets the
    /// character state, hides the effect and clears isStunned again.
    /// </summary>
    public void RemoveStun()
    {
        if (isStunned)
        {
            isStunned = false;
            stunEffect.SetActive(false);
            Player.player.GetPlayerBar().Stun(-1);
            Player.player.GetPlayerGUI().Fade(Statuses.Status.PlayerStun);
            Player.player.GetAsuraMove().ResetCharState(AsuraMove.CharacterState.Idle);
        }
    }

    public void DelayFreeze()
    {
        StartCoroutine(DelayFrozen());
    }

    /// <summary>
    /// Waits 0.1 seconds through WaitForSecondsPausable, then applies Frozen with its usual guards.
    /// </summary>
    private IEnumerator DelayFrozen()
    {
        yield return StartCoroutine(WaitForSecondsPausable(0.1f));
        Frozen();
    }

    /// <summary>
    /// Freezes the player for 2 seconds. A stun or freeze already running blocks it through the
    /// shared isStunned flag.
    /// </summary>
    public void Frozen()
    {
        if (GameManager.gManager.GetGameState() == GameStates.GameState.CutScene)
        {
            return;
        }

        if (Player.player.IsDead() ||
            IsStunned() ||
            Player.player.GetAsuraMove().GetCharState() == AsuraMove.CharacterState.Roll)
        {
            return;
        }

        if (Player.player.GetAttribute().GetElementalResistance() || Player.player.GetAttribute().ElementalImmunity)
        {
            Player.player.GetSFX().AsuraDebuff();
            Player.player.GetPlayerGUI().SetLabel(Statuses.Status.FreezeResisted, 0, true);
            return;
        }

        isStunned = true;
        stunCounter = 0;
        Player.player.RemoveInvul();
        Player.player.Stop(true);
        Player.player.PlayIdle();
        float dur = 2;
        StartCoroutine(FreezeIt(dur));
    }

    /// <summary>
    /// Shows the stun on the bar and character state for the full duration, then returns the
    /// character to Idle.
    /// </summary>
    private IEnumerator Stunned(float duration)
    {
        Player.player.GetPlayerBar().Stun(duration);
        Player.player.GetAsuraMove().SetCharState(AsuraMove.CharacterState.Stun);
        stunEffect.SetActive(true);

        yield return StartCoroutine(WaitForSecondsPausable(duration));

        Player.player.GetAsuraMove().ResetCharState(AsuraMove.CharacterState.Idle);
        stunEffect.SetActive(false);
        isStunned = false;
    }

    /// <summary>
    /// Restores the animation, the beam hit and full speed when the freeze ends, so a frost slow
    /// that was active before the freeze is also cleared by Slowed(1.0f).
    /// </summary>
    private IEnumerator FreezeIt(float duration)
    {
        Freeze(true);
        Player.player.GetPlayerBar().Freeze(duration);

        yield return StartCoroutine(WaitForSecondsPausable(duration));

        Freeze(false);
        BeamHit(false);
        Slowed(1.0f);
        isStunned = false;
    }

    /// <summary>
    /// Pauses or resumes the player animation and turns the freeze visuals on or off together.
    /// ColdHit, reached through the player's effects accessor, sets coldHitStatus to match.
    /// </summary>
    private void Freeze(bool isFreeze)
    {
        if (isFreeze)
        {
            Player.player.PauseAnim();
        }
        else
        {
            Player.player.ResumeAnim();
        }

        freezeGround.SetActive(isFreeze);
        frostEffect.SetActive(isFreeze);
        Player.player.GetPlayerEffects().ColdHit(isFreeze);
        Player.player.GetRender().ResetAsuraBody();
    }

    /// <summary>
    /// Entering a Slow-tag collider starts the zone slow, except when the player is dead.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (Player.player.IsDead())
        {
            return;
        }
        if (other.gameObject.CompareTag(Tags.Tag.Slow.ToString()))
        {
            FrostSlow(true);
        }
    }

    /// <summary>
    /// There is no death check on exit, so leaving the zone always restores speed unless resistance
    /// makes FrostSlow return early.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == Tags.Tag.Slow.ToString())
        {
            FrostSlow(false);
        }
    }

    /// <summary>
    /// Shows only the death particle whose object name equals the current skin's enum name; if no
    /// name matches, all of them stay hidden.
    /// </summary>
    public void DeathParticles(bool enable)
    {
        if (enable)
        {
            foreach (GameObject p in deathParticles)
            {
                if (p.name == AsuraStats.stats.GetSkin().ToString())
                {
                    p.SetActive(true);
                }
                else
                {
                    p.SetActive(false);
                }
            }
        }
        else
        {
            foreach (GameObject p in deathParticles)
            {
                p.SetActive(false);
            }
        }
    }
}
