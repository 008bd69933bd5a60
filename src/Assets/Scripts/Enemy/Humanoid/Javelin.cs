/*
 * Drives a spear-throwing enemy that chases the player, stops within attack range to wind up a
 * throw, and turns each throw into a delayed strike from above on a ring placed at the lock-on
 * point. Update runs the per-frame state machine: chasing, switching to attack, fleeing when the
 * player gets very close, and halting while stunned or frozen. Public methods such as LoopEvent,
 * TargetAquired, SpearThrow and AttackEnd move the attack along from outside Update. A throw is
 * split between SpearFall, which places the ring and arms fallTimer, and SpearDown, which Update
 * polls each frame until fallDelay has passed. Each finished attack counts toward a rolled stamina
 * value, and reaching it forces a rest.
 */
using UnityEngine;
using System.Collections;
using TelriTor;

public class Javelin : Enemy
{
    
    public Transform spearPos;
    public ParticleSystem spearAttack;

    /// <summary>
    /// Number of AttackEnd calls allowed before Exhausted runs. It is rolled in MarkReady and
    /// rolled again each time it is reached.
    /// </summary>
    private float eStamina;

    /// <summary>
    /// Holds the running MarkCounter so that StopMark can cancel a pending timed throw.
    /// </summary>
    private System.Collections.IEnumerator coroutine;
    /// <summary>
    /// Ground point of the last drop ring, which SpearDown uses to place the falling spear.
    /// </summary>
    private Vector3 tempPos;
    /// <summary>
    /// Seconds SpearFall waits after spawning the shell before it reads the lock-on point and
    /// places the ring.
    /// </summary>
    public float lockDelay = 1.0f;
    /// <summary>
    /// Seconds between placing the ring and spawning the falling spear.
    /// </summary>
    public float fallDelay = 0.5f;
    /// <summary>
    /// Negative means no spear is pending. Any value of zero or more counts up toward fallDelay.
    /// </summary>
    private float fallTimer = -1.0f;

    public override void PoolIt()
    {
        enemyLockOn.StopMarker();
        base.PoolIt();
    }

    public override void MarkReady()
    {
        base.MarkReady();
        // Rolled with OgreUltis.SystemRandValue from eStats.stamina and eStats.staminaMax.
        eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
        if (IsChamp())
        {
            string bossName = EnemyManager.eManager.FetchEnemyData(GetUnitName().ToString(), "name");
            EnemyManager.eManager.UpdateBossName(bossName, null, champName);
            CutSceneCamera.cutScene.EnemyIntro(bossName);
            gameObject.SetActive(true);
        }
        // Reinforcements, champions and arena spawns jump in with collisions off and wait 2.5 s
        // before chasing. Other spawns start after 0.1 s.
        if (EnemyManager.eManager.IsReinforcement() || IsChamp() || EnemyManager.eManager.IsArena()) {
            Collisions(false);
            PlayAnimation("JumpIn");
            StartCoroutine(InitDelay(2.5f));
        } else
            StartCoroutine(InitDelay(0.1f));
    }

    public override void Init()
    {
        base.Init();
        enemyTrans = transform;
        playerTrans = Player.player.transform;
        enemyAnim = GetComponent<Animation>();
        SetAttributes();

        movementSpeed = GetMS();
        PlayAnimation("JumpIn");
        SetAnims();
        // Clearing the timer keeps a reused enemy from dropping a spear that was still pending
        // from an earlier life.
        fallTimer = -1f;
        StartCoroutine(LookChecker());
    }

    public override void SetAnims()
    {
        enemyAnim["Run"].speed = stats.GetRunAnimSpeed(1);
        // All three spear-attack phases use the same scaled speed, so bloodLustAS speeds up the
        // whole wind-up and release together.
        enemyAnim["SpearAttackStart"].speed = stats.GetAttackAnimSpeed(1) * bloodLustAS;
        enemyAnim["SpearAttackLoop"].speed = stats.GetAttackAnimSpeed(1) * bloodLustAS;
        enemyAnim["SpearAttackEnd"].speed = stats.GetAttackAnimSpeed(1) * bloodLustAS;
        if (IsChamp())
            enemyAnim["SpearMultiAttack"].speed = stats.GetAttackAnimSpeed(2) * bloodLustAS;
        enemyAnim["Idle"].speed = 1f;
    }

    public override IEnumerator InitDelay(float delay=0.1f)
    {
        StateChanger(EnemyState.InitDelay);
        yield return new WaitForSeconds(delay);
        // Chase starts only if nothing else changed the state during the delay, so a reaction or
        // death is not overwritten.
        if (GetEnemyState() == EnemyState.InitDelay)
        {
            Collisions(true);
            StateChanger(EnemyState.Chase);
        }
    }

    public override void PlayAnimation(string animName, bool spellHit = false)
    {

        // Maps logical names to clips. A name with no matching branch plays nothing.
        if (animName == "Reaction")
        {
            ReactAnim();
            enemyLockOn.StopMarker();
            enemyLockOn.HideLockOn();
        }
        else if (animName == "JumpIn") {
            enemyAnim.CrossFade("JumpIn");
            enemyAnim.CrossFadeQueued("Idle");
        }
        else if (animName == "Exhausted")
        {
            enemyAnim.CrossFade("Taunt");
            enemyAnim.CrossFadeQueued("Idle");
        }
        else if (animName == "Run")//run
        {
            enemyAnim.CrossFade("Run");
        }
        else if (animName == "SpearAttackEnd")
        {
            // StopAll ends the looping wind-up so the release does not blend with it.
            enemyAnim.CrossFade("SpearAttackEnd", 0.3f, UnityEngine.PlayMode.StopAll);
        }
        else if (animName == "SpearAttack")
        {
            enemyAnim.CrossFade("SpearAttackStart", 0.3f, UnityEngine.PlayMode.StopAll);
        }
        else if (animName == "Death")//death
        {
            DeathRandAnim();
        }
        else if (animName == "Idle")
        {
            enemyAnim.CrossFade("Idle");
        }
        else if (animName == "Attack2")
        {
            enemyAnim.Play("Attack2");
        }
        else if (animName == "SpearMultiAttack")
        {
            enemyAnim.CrossFade("SpearMultiAttack");
        }
        else if (animName == "Incinerate")
        {
            enemyAnim.CrossFade("Incinerate");
        }
        else if (animName == "Stun")
        {
            enemyAnim.CrossFade("StunReaction");
            enemyAnim.CrossFadeQueued("Stun");
            enemyAnim.CrossFadeQueued("StunLoop");
        }
        else if (animName == "StunEnd")
        {
            enemyAnim.CrossFade("StunEnd");
        }
        else if (animName == "Electrocute")
        {
            enemyAnim.CrossFade("Electrocute");
        }
        else if (animName == "IdleLook")
        {
            enemyAnim.CrossFade("IdleLook");
        }
    }

    public void LoopEvent()
    {
        // The wind-up keeps looping only while nothing is locked on and no special state applies.
        // Once locked on, Throw has already moved on to the release clip.
        if (!enemyLockOn.lockOn && sState == SpecialState.None)
            enemyAnim.CrossFade("SpearAttackLoop");
    }

    private void Update()
    {
        if (IsHidden())
            return;
        // Runs before the sink, death and stun returns below, so a spear already thrown can still
        // land.
        SpearDown();

        if (sink)
        {
            enemyTrans.Translate(enemyTrans.up * Time.deltaTime * -0.5f);
            return;
        }

        if (IsChamp())
            EnemyManager.eManager.UpdateBossHp(attributes.health / attributes.maxHealth);

        // A dead enemy whose controller is still enabled keeps sliding forward at its last
        // movementSpeed.
        if (GetEnemyState() == EnemyState.Dead && controller.enabled) {
            controller.SimpleMove(enemyTrans.forward * movementSpeed);
            return; }
        if (VisionCheck() || ChaseCheck()) { WaitIdleCheck(); return; }

        if ((GetEnemyState() == EnemyState.Dead || GetEnemyState() == EnemyState.InitDelay) || !IsReady())
            return;
        Vector3 rel = playerTrans.position - enemyTrans.position;
        // Squared distance is compared with squared ranges. For example, with asuraAttackRange 3
        // and the player 2.5 away, 6.25 < 9, so enemyHitRange becomes true.
        float dist = rel.sqrMagnitude;
        if (isSpell) {
            StuckChecker();
            navMesh.speed = 0f;
            movementSpeed = 0;
            return; }

        if (dist < eStats.asuraAttackRange * eStats.asuraAttackRange)
        {
            enemyHitRange = true;
        }
        else
            enemyHitRange = false;

        // Hit range is updated before this pause check, so CanDamagePlayer stays current even
        // while paused.
        if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause) return;

        if (sState == SpecialState.Stunned)
        {
            StuckChecker();
            movementSpeed = 0;
            return;
        }else if (sState == SpecialState.Frozen)
        {
            movementSpeed = 0;
            return;
        }



            // A non-champion flees for 1.25 s when the player comes within 1.6 units (2.56
            // squared). It does not flee while running, attacking, reacting or on flee cooldown,
            // and it first clears its marker and attack particles.
            if (!IsChamp() && !IsChamp() && GetEnemyState() != EnemyState.Run && !fleeCD && GetEnemyState() != EnemyState.Attacking && !enemyAnim.IsPlaying("Reaction1") && !enemyAnim.IsPlaying("Reaction2") &&  dist < (1.6f * 1.6f)) {
                enemyLockOn.StopMarker();
                enemyLockOn.HideLockOn();
                AttackParticleOff();
                FleeCoolDown();
                StartCoroutine(RunAround(runDur: 1.25f));
            }

        StuckChecker();
        if (GetEnemyState() == EnemyState.Run)
        {
            enemyLockOn.StopMarker();
            enemyLockOn.HideLockOn();
        }

        enemyLockOn.AsuraMarker();

        // Update leaves these states alone. The coroutines and callbacks that set them also end
        // them.
        if (GetEnemyState() == EnemyState.Taunt || GetEnemyState() == EnemyState.Idle || GetEnemyState() == EnemyState.Reaction
            || GetEnemyState() == EnemyState.Run || GetEnemyState() == EnemyState.Frenzy || GetEnemyState() == EnemyState.Attacking
            || GetEnemyState() == EnemyState.Wait || GetEnemyState() == EnemyState.Wait2)
        {

        }

        else
        {
            ResumeRotation();
            // Chase switches to attack only inside attackRange. Every other case falls through to
            // the run branch below.
            if (GetEnemyState() == EnemyState.Chase && dist < eStats.attackRange * eStats.attackRange)
            {
                movementSpeed = 0;
                StateChanger(EnemyState.Attacking);
                // Idle is queued first, then SpearAttack cross-fades into SpearAttackStart with
                // StopAll.
                PlayAnimation("Idle");
                PlayAnimation("SpearAttack");
            }
            else
            {
                // Covers chasing outside range and any state not listed above, which is forced
                // back into Chase.
                movementSpeed = GetMS();
                PlayAnimation("Run");
                StateChanger(EnemyState.Chase);
            }
        }
    }

    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType , float damage = 0f, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None)
    {
        if (IgnoreDamage() || !IsReady())
            return;
        // Evasion applies only to physical melee hits, and only when neither a special buff nor
        // True Strike is active.
        if (!IsSpecialBuff(rune) && !Player.player.GetSpell().IsTrueStrike() && dType == Player.DamageType.Physical && !isRange && GetEStats().EvadeChance()) { ShowMiss(); return; };
        rangeAttack = isRange;
        if (GetEnemyParticles().IsIceArmorActive())
            Player.player.GetPlayerEffects().FrostSlowPlayer();
        // A false result from DestroyShield ends the hit here, before any blood, knockback or
        // damage.
        if (!DestroyShield()) return;
        if (GetEnemyState() == EnemyState.Dead)
            return;
        Blood(damage, isRange, dType);
        if (knockBack)
            if (!isRange)
                EnemyKB();
        Reaction(rune, knockBack);
        if (rune != RuneManager.RuneType.None)
            StartCoroutine(Status(rune));
        InflictDamage(rune, dType, isRange);
        if (damage > 0)
        {
            attributes.health -= damage;
            ShowDamage(damage, isRange, dType);
        }
        // The state check lets DeathTrigger run only once, even if several hits land at zero
        // health.
        if (attributes.health <= 0 && GetEnemyState() != EnemyState.Dead)
        {
            enemyLockOn.StopMarker();
            enemyLockOn.HideLockOn();
            DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);
        }
    }

    public override bool CanDamagePlayer()
    {
        // Set each frame in Update from asuraAttackRange, not from attackRange.
        return enemyHitRange;
    }

    private void SpearDown()
    {
            // The timer stops counting while paused or under a spell. With fallDelay 0.5 and a
            // fallTimer of 0.45, a frame of 0.06 s reaches 0.51 and the spear spawns.
            if (fallTimer >= 0.0f && GameManager.gManager.GetGameState() == GameStates.GameState.Running && !isSpell)
            {
                fallTimer += Time.deltaTime;
                if (fallTimer >= fallDelay)
                {
                    fallTimer = -1f;
                    GameObject spearDown = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.SpearDown);
                    // The falling spear starts 15 units above the ring.
                    spearDown.transform.position = tempPos + new Vector3(0f, 15f, 0f);
                    spearDown.GetComponent<IceRain>().SetParent(this);
                }
            }
    }

    private IEnumerator SpearFall()
    {
        GameObject shell = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.SpearUp);
        shell.GetComponent<IceShells>().SetParent(this); 
        shell.transform.position = spearPos.position;
        shell.transform.forward = enemyTrans.forward;
        // The ring is placed from the lock-on vector read after this wait, not at the moment of
        // the throw.
        yield return StartCoroutine(WaitForSecondsPausable(lockDelay));
        EnemySFX.sfx.JavelinThrow(enemyTrans);
        Vector3 tempVec = enemyLockOn.GetVec();
        GameObject temp2 = null;
        // Tier1 and higher tiers get the boss ring prefab.
        if (GetEStats().enemyTier >= CharStats.Tier.Tier1)
            temp2 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.BossDropRing);
        else
            temp2 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.DropRing);
        temp2.transform.position = new Vector3(tempVec.x, 0.6f, tempVec.z);
        tempPos = temp2.transform.position;
        // Arming the timer hands the rest of the strike over to SpearDown.
        fallTimer = 0.0f;
    }

    public void SpearThrow()
    {
        if (!ValidAttack())
            return;
        StartCoroutine(SpearFall());
        EnemySFX.sfx.DevaAttack(enemyTrans, GetEStats().minPitchLevel);
        if (spearAttack != null)
            spearAttack.Play();
        enemyLockOn.StopMarker();
        AttackParticleOff();
    }

    public void AttackEnd()
    {
        enemyLockOn.StopMarker();
        enemyLockOn.HideLockOn();
        // Counts this attack toward stamina. Because StartCoroutine runs Exhausted up to its first
        // wait, its Wait state is already set when the check below runs, so no follow-up starts.
        ChaseExhaust();
        if ( GetEnemyState() != EnemyState.Wait)
        {
           if (IsChamp())
                StartCoroutine(RunAround(runDur: 1.25f));
            else
                StartCoroutine(WaitBeforeNextAttack(true));
        }
    }

    public override void ReactionEnd()
    {
        RemoveStun();
        // Enemies other than Tier2 run around half the time after a reaction. Tier2 always goes
        // straight back to chasing after a delay.
        if (GetTier() != CharStats.Tier.Tier2 && OgreUltis.SystemRand(50))
            StartCoroutine(RunAround(runDur: 1.25f));
        else
            StartCoroutine(DelayChasePlayer());
    }

    IEnumerator AttackDelay()
    {
        StateChanger(EnemyState.Wait);
        StunEffect(false);
        PlayAnimation("Idle");
        // Chase resumes only if nothing else changed the state during attackDelay.
        yield return StartCoroutine(WaitForSecondsPausable(attackDelay));
        if (GetEnemyState() == EnemyState.Wait)
            StateChanger(EnemyState.Chase);
    }

    public override void FreezeTrigger() {
    }

    private void InitMarker()
    {
        if (!ValidAttack())
            return;
        // Loads the marker at lockOnSpeed. MarkCounter throws after 1.5 s unless a lock-on or a
        // state change cancels it first.
        enemyLockOn.LoadMarker(eStats.lockOnSpeed, this, ObjectPooler.PrefabName.Spotter);
        attackCounter++;
        coroutine = MarkCounter();
        StartCoroutine(coroutine);
    }

    public override void StateChanger(EnemyState newState)
    {
        // Only a real state change cancels a pending MarkCounter, so a timed throw from an
        // interrupted attack never fires.
        if (newState != eState)
        {
            eState = newState;
            StopMark();
        }

    }

    private void StopMark()
    {
        if (coroutine != null)
            StopCoroutine(coroutine);
    }

    private IEnumerator MarkCounter()
    {
        int savedAttackCounter = attackCounter;
        // This wait pauses for spells as well as for the game pause.
        yield return StartCoroutine(WaitForSecondsSpellPausable(1.5f));
        enemyLockOn.StopMarker();
        Throw();
    }

    public override void TargetAquired()
    {
        // Ignores a second lock-on while one is already active.
        if (GetEnemyState() == EnemyState.Dead || enemyLockOn.lockOn)
            return;
        if (!ValidAttack())
            return;
        // Cancels the timed throw, because the lock-on makes the throw happen right away.
        StopMark();
        enemyLockOn.lockOn = true;
        Throw();
    }
    IEnumerator DelayLockOff()
    {
        enemyLockOn.ShowLockOn();
        yield return new WaitForSeconds(0.3f);
        enemyLockOn.HideLockOn();
    }

    private void Throw(bool animate = true)
    {
        // Without a lock-on the enemy stops turning and throws along its current facing. With one,
        // the lock-on indicator shows for 0.3 s.
        if (!enemyLockOn.lockOn)
            StopRotation();
        else
            StartCoroutine(DelayLockOff());
        enemyLockOn.StopMarker();
        if (animate)
            if (IsChamp()&& enemyLockOn.lockOn)
                PlayAnimation("SpearMultiAttack");
            else
                PlayAnimation("SpearAttackEnd");

    }
    
    public override IEnumerator Exhausted()
    {
        PlayAnimation("Exhausted");
        // The Wait state makes AttackEnd skip its follow-up and lets any later state change cancel
        // the return to Chase.
        StateChanger(EnemyState.Wait);
        movementSpeed = 0;
        // Resets the attack count that ChaseExhaust compares with eStamina.
        chaseTimer = 0f;
        yield return StartCoroutine(WaitForSecondsPausable(3.5f));
        if (GetEnemyState() == EnemyState.Wait)
        {
            PlayAnimation("Idle");
            StateChanger(EnemyState.Chase);
        }
    }

    public override void ChaseExhaust()
    {
        // With eStamina rolled as 3, the third call reaches 3, rolls a new stamina value and
        // starts Exhausted, which resets chaseTimer to 0.
        chaseTimer += 1f;
        if (chaseTimer >= eStamina)
        {
            eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
            StartCoroutine(Exhausted());
        }
        

    }

    

    
}
