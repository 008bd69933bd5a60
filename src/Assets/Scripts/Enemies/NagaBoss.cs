/*
 * Drives a boss enemy that chooses between melee swings, a spinning dash, a wraith summon, a life
 * leech that stuns the player and drains them through a travelling orb, and a thrown glaive. Which
 * attack it picks depends on boolean cooldown flags, each held true for the length of its own
 * coroutine, and on health thresholds against maxHealth. Update runs the per-frame logic: it bails
 * out while hidden, dying, paused or stunned, moves the boss during the spin dash, sets the hit
 * range for the current clip, and otherwise chases or starts an attack. Other public methods
 * advance the attack sequences step by step by showing visuals, shooting, dealing damage or ending
 * the attack.
 */
using System.Collections;
using UnityEngine;
using TelriTor;

public class NagaBoss : Enemy
{
    /// <summary>
    /// True while SummonCD's wait runs; SpellCast only summons wraiths when this is false.
    /// MarkReady sets it at spawn, so no summon can happen as soon as the fight starts.
    /// </summary>
    private bool summonCD;

    [SerializeField, Header("Boss")]
    private GameObject discPos;
    [SerializeField]
    private bool leech;

    [SerializeField]
    private ParticleSystem releaseParticle;
    [SerializeField]
    private GameObject rotationParticle;

    [SerializeField]
    private ParticleSystem spawnParticle;

    [SerializeField, Header("Death")]
    private GameObject charge;
    [SerializeField]
    private GameObject explode;

    /// <summary>
    /// Fury (spin) cooldown flag, held for 25 s by JuggyCd.
    /// </summary>
    private bool juggyCd;
    /// <summary>
    /// Glaive cooldown flag, held for 15 s by DiscCd.
    /// </summary>
    private bool discCd;
    /// <summary>
    /// Leech cooldown flag, held for 15 s by LeechCD.
    /// </summary>
    private bool leechCD;

    public override void Init()
    {
        base.Init();
        charge.SetActive(false);
        explode.SetActive(false);
        enemyTrans = this.transform;
        playerTrans = Player.player.transform;
        enemyAnim = GetComponent<Animation>();
        SetAttributes();
        // Zero speed keeps the boss still until Update or Entry puts it into Chase.
        movementSpeed = 0;
        SetAnims();
        // The boss starts hidden; MarkReady reactivates the object.
        HideIt();
    }

    public void SpawnParticle()
    {
        spawnParticle.Play();
        EnemySFX.sfx.DevaEntrance(enemyTrans);
    }

    public override void MarkReady()
    {
        // Activated before base.MarkReady runs, so the base logic acts on a live object.
        gameObject.SetActive(true);
        base.MarkReady();
        string name = EnemyManager.eManager.FetchEnemyData(GetUnitName().ToString(), "name");
        CutSceneCamera.cutScene.EnemyIntro(name);
        EnemyManager.eManager.UpdateBossName(name, enemyTrans, string.Empty);
        // Queues Idle behind the taunt; Entry waits exactly this clip's length.
        PlayAnimation("SpawnTaunt2"); 
        StartCoroutine(Entry());
        Player.player.ActivateCutSceneRun(this, 5);
        // Starts the summon cooldown with a random length from bossStats.
        StartCoroutine(SummonCD(bossStats.RandomSummon()));
    }

    public override void Heal(float value)
    {
        // The incoming value is a percentage of max health. For example, maxHealth 2000 and value
        // 10 heal 200, and the result is clamped to maxHealth.
        value = attributes.maxHealth * (value / 100);
        if (eState != EnemyState.Dead && attributes.health > 0)
        {
            EnemySFX.sfx.MageCharge(enemyTrans, SpecialAttack.Heal, false, false);
            attributes.health += value;
            if (attributes.health > attributes.maxHealth)
            {
                attributes.health = attributes.maxHealth;
            }
            HealEffect();
            StartCoroutine(DelayBar());
        }
    }

    public override void HealEffect()
    {
        StartCoroutine(ColorFlicker(Color.green, .15f));
        ParticleSystem particle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.NagaBossEnemyHeal).GetComponent<ParticleSystem>();
        // The heal particle is parented to healParticlePos when it is assigned and to the boss
        // otherwise; zeroing localPosition then centres it on that parent.
        if (!particlePostions.healParticlePos)
        {
            particle.transform.parent = enemyTrans;
        }
        else
        {
            particle.transform.parent = particlePostions.healParticlePos;
        }
        particle.transform.localPosition = Vector3.zero;

        var hit = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.NagaBossHealHit);
        hit.transform.parent = particlePostions.healParticleTriggerPos;
        hit.transform.localPosition = Vector3.zero;
        GUIManager.gui.SetLabel(Statuses.Status.EnemyHealed, enemyTrans);
    }

    private void SuckOrb()
    {
        Chant();
        EnemySFX.sfx.NagaMageBossBloodLustRelease(enemyTrans);
        GameObject orbObj = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.NagaBossSuckHealthOrb);
        // The orb appears at the player's X/Z at height 1 and is given the boss's heal trigger
        // point as its destination.
        orbObj.transform.position = new Vector3(playerTrans.position.x, 1, playerTrans.position.z);
        orbObj.GetComponent<SuckHealthOrb>().UpdateDest(particlePostions.healParticleTriggerPos, this);
    }

    public override IEnumerator Entry()
    {
        // InitDelay makes Update skip all AI and only turn toward the player until the taunt ends.
        eState = EnemyState.InitDelay;
        yield return StartCoroutine(WaitForSecondsPausable(enemyAnim["SpawnTaunt2"].length));
        // Without dialogs the boss starts chasing right away; otherwise this method leaves the
        // state at InitDelay.
        if (!DialogueManager.dManager.UseDialogs())
        {
            StateChanger(EnemyState.Chase);
        }
        FadeOut();
    }

    private void InitMarker()
    {
        Chant();
        enemyLockOn.LoadMarker(bStats.lockSpeed, this, ObjectPooler.PrefabName.NagaBossSpotter);
        // Starts a 4 s timeout that ends the leech if the marker has not acquired the player by
        // then.
        StartCoroutine(LeechCounter());
    }

    public override bool CanDamagePlayer()
    {
        // enemyHitRange is recomputed each frame in Update from the damage range of the clip that
        // is playing.
        return enemyHitRange;
    }


    private IEnumerator SummonCD(float cdTime)
    {
        summonCD = true;
        yield return StartCoroutine(WaitForReinforcement(cdTime));
        summonCD = false;
    }

    private IEnumerator JuggyCd()
    {
        juggyCd = true;
        yield return StartCoroutine(WaitForCoolDown(25));
        juggyCd = false;
    }

    private IEnumerator DiscCd()
    {
        discCd = true;
        yield return StartCoroutine(WaitForCoolDown(15));
        discCd = false;
    }

    private void DestructiveDance()
    {
        // The Charger layer is kept for the length of the spin; SpinDuration sets the layer back
        // to Enemy.
        ChangeLayer(Layers.Layer.Charger);
        Dash();
        // Dash only aims the boss; Update moves it forward while FuryLoop plays.
        StartCoroutine(SpinDuration());
    }

    private IEnumerator SpinDuration()
    {
        yield return StartCoroutine(WaitForSecondsPausable(5f));
        // After 5 s the spin ends only if it is still running as a valid attack. If the spin was
        // interrupted, this coroutine leaves the layer as it is.
        if(eState == EnemyState.Attacking && enemyAnim.IsPlaying("FuryLoop") && ValidAttack())
        {
            ChangeLayer(Layers.Layer.Enemy);
            PlayAnimation("FuryEnd");
        }
    }

    private void Dash()
    {
        // Rotates only. OnTriggerEnter calls this again after a wall hit so the dash heads back at
        // the player.
        enemyTrans.LookAt(playerTrans);
    }

    private void MoveBehind()
    {
        controller.enabled = true;
        // A negative speed moves the boss backwards wherever movementSpeed is applied. For
        // example, GetMS 4 gives -8.
        movementSpeed = -GetMS() * 2;
    }

    public override void PlayAnimation(string animName, bool spellHit = false)
    {
        if (animName == "Reaction")
        {
            // Because of operator precedence, spellHit forces the reaction even while a fury,
            // leech or chakra clip is playing.
            if(!enemyAnim.IsPlaying("ChakraAttack") && !enemyAnim.IsPlaying("FuryStart") && !enemyAnim.IsPlaying("FuryLoop") && !enemyAnim.IsPlaying("FuryEnd")
                && !enemyAnim.IsPlaying("LifeLeechStart") && !enemyAnim.IsPlaying("LifeLeechLoop") && !enemyAnim.IsPlaying("LifeLeechEnd") || spellHit)
            {
                ReactAnim();
            }     
        }
        else if (animName == "Run")
        {
            enemyAnim.CrossFade("Run");
        }
        else if (animName == "Death")
        {
            enemyAnim.CrossFade("Death");
        }
        else if (animName == "DeathFall")
        {
            // DeathFall reuses the Death clip.
            enemyAnim.CrossFade("Death");
        }
        else if (animName == "SpawnTaunt2")
        {
            enemyAnim.CrossFade("SpawnTaunt2");
            enemyAnim.CrossFadeQueued("Idle");
        }
        else if (animName == "Idle")
        {
            enemyAnim.CrossFade("Idle");
        }
        else if (animName == "ChakraAttack")
        {
            enemyAnim.CrossFade("ChakraAttack");
        }
        else if (animName == "Attack1")
        {
            // Rolls above 50 play Attack1 and the rest play Attack3; either one then returns to
            // Idle.
            int selectType = OgreUltis.SystemRandValue(0, 100);
            if(selectType > 50)
            {
                enemyAnim.CrossFade("Attack1");
            }
            else
            {
                enemyAnim.CrossFade("Attack3");
            }
            enemyAnim.CrossFadeQueued("Idle");
        }
        else if (animName == "Attack2")
        {
            enemyAnim.CrossFade("Attack2");
        }
        else if (animName == "Attack3")
        {
            enemyAnim.CrossFade("Attack3");
        }
        else if (animName == "FuryStart")
        {
            enemyAnim.CrossFade("FuryStart");
        }
        else if (animName == "FuryEnd")
        {
            enemyAnim.CrossFade("FuryEnd");
        }
        else if (animName == "LifeLeechStart")
        {
            enemyAnim.CrossFade("LifeLeechStart");
            // The leech start clip flows into its loop, which lasts until DisableLeech plays
            // LifeLeechEnd.
            enemyAnim.CrossFadeQueued("LifeLeechLoop");
        }
        else if (animName == "LifeLeechEnd")
        {
            enemyAnim.CrossFade("LifeLeechEnd");
        }
        else if (animName == "Stun")
        {
            enemyAnim.CrossFade("Stun");
            enemyAnim.CrossFadeQueued("StunLoop");
        }
        else if (animName == "StunEnd")
        {
            enemyAnim.CrossFade("StunEnd");
        }
    }

    public void SlowAnim()
    {
        if (!ValidAttack()) return;
        // These 0.9 speeds override the bossStats values set in SetAnims until SetAnims runs
        // again.
        enemyAnim["Attack1"].speed = .9f;
        enemyAnim["Attack2"].speed = .9f;
        enemyAnim["Attack3"].speed = .9f;
    }

    public void FuryLoop()
    {
        if (!ValidAttack()) return;
        enemyAnim.CrossFade("FuryLoop");
        // Starts the looping spin together with the layer change, aiming and 5 s timer.
        DestructiveDance();
    }

    public override void SetAnims()
    {
        if (!ValidAttack()) return;
        // The taunt plays at half speed, which lengthens Entry's wait to match.
        enemyAnim["SpawnTaunt2"].speed = .5f;
        enemyAnim["Run"].speed = bossStats.runAnimSpeed1;
        enemyAnim["Attack1"].speed = bossStats.attackAnimSpeed1;
        enemyAnim["Attack2"].speed = bossStats.attackAnimSpeed2;
        enemyAnim["Attack3"].speed = bossStats.attackAnimSpeed3;
        enemyAnim["FuryStart"].speed = bossStats.attackAnimSpeed4;
        enemyAnim["FuryEnd"].speed = bossStats.attackAnimSpeed4;
        enemyAnim["LifeLeechStart"].speed = bossStats.attackAnimSpeed5;
        enemyAnim["ChakraAttack"].speed = bossStats.attackAnimSpeed6;
        enemyAnim["Idle"].speed = 1;
    }

    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0, bool knockBack = true, 
        bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None)
    {
        if (IgnoreDamage() || !IsReady()) return;
        // Frost slow is applied before the dead check, so hits landed during death still slow the
        // player.
        if (GetEnemyParticles().IsIceArmorActive())
        {
            Player.player.GetPlayerEffects().FrostSlowPlayer();
        }
        if (eState == EnemyState.Dead) return;
        Reaction(rune, knockBack);
        Blood(damage, isRange, dType);
        if (rune != RuneManager.RuneType.None)
        {
            // A rune hit applies its status for 3 units.
            StartCoroutine(Status(rune, 3));
        }
        InflictDamage(rune, dType, isRange);
        if (damage > 0)
        {
            attributes.health -= damage;
            ShowDamage(damage, isRange, dType);
        }
       
        if (attributes.health <= 0 && eState != EnemyState.Dead)
        {
            DisableAllParticles();
            movementSpeed = 0;
            navMesh.speed = 0;
            EnemyManager.eManager.KillAll(this);
            CutSceneCamera.cutScene.DeathCam(this, true);
            DeathTrigger
            (RuneManager.RuneType.None, false, false, true, true, false, true, hand);
            BossDeath();
            rotationParticle.SetActive(false);
        }
    }

    public override void DisableAllParticles()
    {
        base.DisableAllParticles();
        AttackParticleOff();
        discPos.SetActive(false);
        rotationParticle.SetActive(false);
    }

    public void PauseDisc()
    {
        if (!ValidAttack()) return;
        StartCoroutine(DelayShoot());
    }

    private IEnumerator DelayShoot()
    {
        // Freezing the clip at speed 0 holds the boss mid-throw while the disc shows for
        // chargeDuration. Playback then resumes at speed 1, not at attackAnimSpeed6.
        enemyAnim["ChakraAttack"].speed = 0;
        discPos.SetActive(true);
        yield return StartCoroutine(WaitForSecondsPausable(bossStats.chargeDuration));
        enemyAnim["ChakraAttack"].speed = 1;
    }

    public void ShootDisc()
    {
        if (!ValidAttack()) return;
        discPos.SetActive(false);
        releaseParticle.Play();
        EnemySFX.sfx.NagaBossGlaiveAttack(enemyTrans);
        GameObject glaive = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.BossGlaive);
        glaive.transform.position = discPos.transform.position;
        // The glaive is pooled, so its owner and a bounce count of 1 are reset on every throw; it
        // flies along the boss's current facing.
        glaive.GetComponent<Boomerang>().SetParent(this);
        glaive.GetComponent<Boomerang>().SetBounceCount(1);
        glaive.transform.forward = enemyTrans.forward;
    }

    private void Chant()
    {
        EnemySFX.sfx.NagaSupportChant(enemyTrans, GetEStats().minPitchLevel);
    }

    public void PlayAttackSound()
    {
        if (!ValidAttack()) return;
        EnemySFX.sfx.NagaAttack(enemyTrans, GetEStats().minPitchLevel);
        EnemySFX.sfx.NagaBossSlash(enemyTrans);
        // Damage needs the current clip's hit range from Update and the player inside the attack
        // arc. The status check runs first so sAttack is current when HPLoss gets it.
        if (CanDamagePlayer() && IsInArc())
        {
            StatusEffectCheck();
            Player.player.HPLoss(this, GetDamage(), sAttack, enemyTrans.position - Player.player.transform.position, 15, 1);
            Player.player.GetPlayerEffects().HitParticle(ParticlePooler.PrefabName.NagaBossMeleeHitParticle);
            EnemySFX.sfx.InfantryHit(enemyTrans);
        }
    }

    public void AttackFinished()
    {
        // After a spin, WaitAfterSpell is used. After a leech or glaive, the wait gets false.
        // After a melee swing, the wait gets the inverse of successHit.
        if (enemyAnim.IsPlaying("FuryEnd"))
        {
            StartCoroutine(WaitAfterSpell(true));
        }
        else if (enemyAnim.IsPlaying("LifeLeechEnd") || enemyAnim.IsPlaying("ChakraAttack"))
        {
            StartCoroutine(WaitBeforeNextAttack(false));
        }
        else
        {
            StartCoroutine(WaitBeforeNextAttack(!successHit));
        }
    }

    public void MoveAhead()
    {
        // For example, GetMS 4 gives a lunge speed of 6.
        movementSpeed = GetMS() * 1.5f;
    }

    public void StopMove()
    {
        movementSpeed = 0;
    }

    private void Attack()
    {
        eState = EnemyState.Attacking;
        PlayAnimation("Idle");
        // The spin needs its cooldown free and health at or below 80 %. For example, with max 1000
        // it opens at 800 or less; otherwise the attack is a melee swing.
        if (!juggyCd && attributes.health <= attributes.maxHealth * .8f)
        {
            Chant();
            StartCoroutine(JuggyCd());
            PlayAnimation("FuryStart");
        }
        else
        {
            PlayAnimation("Attack1");
        }
    }

    public void StartLeech()
    {
        if (!ValidAttack()) return;
        InitMarker();
    }

    private IEnumerator LeechCounter()
    {
        yield return StartCoroutine(WaitForSecondsPausable(4));
        // The leech ends only if it is still looping without a target and the boss is still in a
        // valid attack.
        if (enemyAnim.IsPlaying("LifeLeechLoop") && !leech && eState == EnemyState.Attacking && ValidAttack())
        {
            DisableLeech(true);
        }
    }

    public override void TargetAquired()
    {
        // A second acquisition is ignored while a leech is active.
        if (eState == EnemyState.Dead || leech) return;
        if (!ValidAttack()) return;
        // Raises the boss-spell event, shows the fog, stuns the player, and starts the drain.
        EventManager.eManager.BossSpellEvent();
        fogOfWar.SetActive(true);
        Player.player.GetPlayerEffects().Stun(this);
        leech = true;
        StartCoroutine(DelayLeech());
    }

    private void DisableLeech(bool animate = false)
    {
        // The marker, particles, bar colour and flag are always reset. Only the animate path plays
        // the end clip, hides the fog and raises the end event, and both callers pass true.
        AttackParticleOff();
        enemyLockOn.StopMarker();
        RedBar();
        leech = false;
        if (animate)
        {
            PlayAnimation("LifeLeechEnd");
            fogOfWar.SetActive(false);
            EventManager.eManager.BossSpellEndEvent();
        }
    }

    public void LifeLeech()
    {
        if (leech)
        {
            SuckOrb();
        }
    }

    private IEnumerator DelayLeech()
    {
        int count = 0;
        // The loop runs once: after 0.4 s it spawns a single orb if the leech is still active,
        // then ends the leech.
        while (count < 1)
        {
            yield return StartCoroutine(WaitForSecondsPausable(.4f));
            LifeLeech();
            count++;
        }

        if (leech)
        {
            DisableLeech(true);
        }
    }

    private IEnumerator LeechCD()
    {
        leechCD = true;
        yield return StartCoroutine(WaitForCoolDown(15));
        leechCD = false;
    }

    private void DiscOn()
    {
        // Shows the disc, chants and plays the charge sound.
        discPos.SetActive(true);
        Chant();
        EnemySFX.sfx.NagaBossGlaiveCharge(enemyTrans);
    }

    /// <summary>
    /// Special moves are tried in priority order: summon, then leech, then glaive. Each sets the
    /// boss to Attacking and returns true when it fires. For example, with max 1000 and health 700,
    /// the leech (500 or less) is skipped and the glaive (750 or less) is chosen if its cooldown is
    /// free.
    /// </summary>
    private bool SpellCast()
    {
        // Summons only when the manager's creature count is exactly 1.
        if (!summonCD && EnemyManager.eManager.GetCreatureCount() == 1)
        {
            StartCoroutine(SummonCD(bossStats.RandomSummon()));
            EnemyManager.eManager.SummonWraiths();
            movementSpeed = 0;
            eState = EnemyState.Attacking;
            // The summon has no animation, so the wait is started here; the leech and glaive clips
            // end through AttackFinished.
            StartCoroutine(WaitBeforeNextAttack(true));
            return true;
        }
        if (!leechCD && attributes.health <= attributes.maxHealth * .5f)
        {
            StartCoroutine(LeechCD());
            PlayAnimation("LifeLeechStart");
            movementSpeed = 0;
            eState = EnemyState.Attacking;
            return true;
        }
        if (!discCd && attributes.health <= attributes.maxHealth * .75f)
        {
            StartCoroutine(DiscCd());
            PlayAnimation("ChakraAttack");
            movementSpeed = 0;
            eState = EnemyState.Attacking;
            return true;
        }

        return false;
    }

    private void Update()
    {
        if (IsHidden()) return;
        Vector3 playerDistance = playerTrans.position - enemyTrans.position;
        float sqrDist = playerDistance.sqrMagnitude;
        if (enemyAnim.IsPlaying("Death"))
        {
            // While Death plays, the boss keeps sliding along its facing at the current speed.
            controller.SimpleMove(enemyTrans.forward * movementSpeed);
            return;
        }
        if (sink) return;
        if (eState == EnemyState.Dead || eState == EnemyState.InitDelay || !IsReady())
        {
            // During the intro delay the boss turns toward the player but does not act.
            if(!IsDead()) SlerpTowards(playerTrans.position, 15f);
            return;
        }
        // The boss bar is updated before the pause check, so it stays current while the game is
        // paused.
        EnemyManager.eManager.UpdateBossHp(attributes.health / attributes.maxHealth);
        if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause)
        {
            return; //Freeze
        }
        if (isSpell || sState == SpecialState.Stunned || sState == SpecialState.Frozen)
        {
            movementSpeed = 0;
            navMesh.speed = 0;
            return;
        }
        if(GetEnemyState() == EnemyState.Attacking)
        {
            if (enemyAnim.IsPlaying("FuryLoop") || enemyAnim.IsPlaying("FuryEnd"))
            {
                // The spin moves through the CharacterController, so the NavMesh agent is turned
                // off while it runs.
                NavMesh(false);
                if (!enemyAnim.IsPlaying("FuryEnd"))
                {
                    controller.SimpleMove(enemyTrans.forward * GetMS() * bossStats.dashSpeed);
                    rotationParticle.SetActive(true);
                    if (sqrDist < (bStats.attackRange * bStats.attackRange))
                    {
                        // HPLoss is called on every frame that the dashing boss is within
                        // attackRange.
                        Player.player.HPLoss(this, GetDamage(), SpecialAttack.None, enemyTrans.position - Player.player.transform.position, 15, 1);
                        Player.player.GetPlayerEffects().ArrowSlashHit(this);
                    }
                }
                else
                {
                    rotationParticle.SetActive(false);
                }
                return;
            }
        }

        rotationParticle.SetActive(false);
        enemyLockOn.AsuraMarker();
        StuckChecker();
        // Squared distances are compared so no square root is needed; for example, a range of 3 is
        // tested against 9. Attack1 and Attack2 have their own ranges, and any other clip, Attack3
        // included, uses damageRange3.
        if (enemyAnim.IsPlaying("Attack1"))
        {
            if(sqrDist < (bossStats.damageRange1 * bossStats.damageRange1))
            {
                enemyHitRange = true;
            }  
            else
            {
                enemyHitRange = false;
            }
        }
        else if (enemyAnim.IsPlaying("Attack2"))
        {
            if(sqrDist < (bossStats.damageRange2 * bossStats.damageRange2))
            {
                enemyHitRange = true;
            }
            else
            {
                enemyHitRange = false;
            }
        }
        else
        {
            if(sqrDist < (bossStats.damageRange3 * bossStats.damageRange3))
            {
                enemyHitRange = true;
            }
            else
            {
                enemyHitRange = false;
            }
        }

        // Busy states return here, so only states not in this list, such as Chase, reach the chase
        // and attack decision.
        if (eState == EnemyState.Taunt || eState == EnemyState.Idle || eState == EnemyState.Reaction || eState == EnemyState.Run ||
            eState == EnemyState.Frenzy || eState == EnemyState.Attacking || eState == EnemyState.Wait || eState == EnemyState.Wait2)
        {
            return;
        }
        ResumeRotation();
        if (sqrDist < (bStats.attackRange * bStats.attackRange))
        {
            // In range but not chasing, nothing more happens this frame.
            if (eState == EnemyState.Chase)
            {
                if (SpellCast())
                {
                    return;
                }
                PlayAnimation("Idle");
                movementSpeed = 0;
                Attack();
            }
        }
        else
        {
            // Out of range, the boss may still cast a spell while chasing. Otherwise it resets
            // dashMS and runs toward the player.
            if (eState == EnemyState.Chase && SpellCast())
            {
                return;
            }
            dashMS = 1;
            movementSpeed = GetMS();
            eState = EnemyState.Chase;
            PlayAnimation("Run");
        }
    }

    public void SpinSound()
    {
        EnemySFX.sfx.NagaBossSpinAttack(enemyTrans);
    }

    public void HealCharge()
    {
        EnemySFX.sfx.HealChargeLoop(enemyTrans);
    }

    public override void OnTriggerEnter(Collider other)
    {
        // Hitting a wall or collision-tagged trigger calls WallCollision and turns the boss back
        // toward the player.
        if (other.gameObject.tag == Tags.Tag.Wall.ToString() || other.gameObject.tag == Tags.Tag.Collision.ToString())
        {
            WallCollision();
            Dash();
        }
    }

    public override void StunTrigger()
    {
        // A stun cancels the glaive charge and spin visuals.
        discPos.SetActive(false);
        rotationParticle.SetActive(false);
    }

    public override void FreezeTrigger()
    {
        // A freeze hides the same visuals as a stun.
        discPos.SetActive(false);
        rotationParticle.SetActive(false);
    }

    public void DeathCharge()
    {
        GameCam.cam.DeathBossShakeCam();
        // Shakes the camera and shows the pre-explosion charge.
        charge.SetActive(true);
    }

    public override void DeathBlast()
    {
        base.DeathBlast();
        // Replaces the charge visual with the explosion after the base blast logic runs.
        explode.SetActive(true);
        charge.SetActive(false);
    }
}
