/*
 * Runs a two-phase boss that alternates a bola throw with a spear-drop attack. MarkReady starts
 * Entry, and Update then chases the player and calls Attack once in range. The attack plays out
 * through the public callbacks, the lock-on marker and the SpearFall coroutine, then ends in
 * AttackFinished, which schedules the next attack or a rest. The spear drop is timed by fallTimer,
 * which Update advances each frame through SpearDown. attackCounter ties the marker timeout to the
 * attack that started it.
 */
using System.Collections;
using TelriTor;
using UnityEngine;

public class MonkeyMeleeBossGreen : Enemy
{
    [Header("Boss")]
    public Transform spearPos;
    public Animation bolaAnim;
    public Renderer bolaRender;
    [SerializeField]
    private ParticleSystem bolaReleaseParticle;
    [SerializeField]
    private GameObject runDust;
    [Header("Explode")]
    [SerializeField]
    private GameObject charge;
    [SerializeField]
    private GameObject explode;
    
    /// <summary>
    /// Negative means no spear drop is pending. SpearFall sets it to 0 to start the countdown, and
    /// SpearDown sets it back to -1 when the spear spawns.
    /// </summary>
    private float fallTimer = -1;
    /// <summary>
    /// True for 10 seconds after a spear attack starts, which keeps Attack on the bola throw
    /// meanwhile.
    /// </summary>
    private bool throwCD = false;
    /// <summary>
    /// Ground point under the player when the drop ring was placed; the falling spear spawns above
    /// it.
    /// </summary>
    private Vector3 tempPos;

    public override void PoolIt()
    {
        base.PoolIt();
    }

    public override void MonkeyReachedGround()
    {
        GameObject ER = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.BossEnterance);
        // y is fixed at 0.6, the same ground height used for the drop ring.
        ER.transform.position = new Vector3(enemyTrans.position.x, 0.6f, enemyTrans.position.z);
        EnemySFX.sfx.VanaraEntrance(enemyTrans);
    }

    System.Collections.IEnumerator ThrowCD()
    {
        throwCD = true;
        // Waits through the base class's WaitForCoolDown and not a plain WaitForSeconds.
        yield return StartCoroutine(WaitForCoolDown(10f));
        throwCD = false;
    }

    public override void MarkReady()
    {
        gameObject.SetActive(true);

        base.MarkReady();
        Collisions(true);
        // Looks up the "name2" entry, and it feeds both the secondary boss name bar and the intro
        // cutscene.
        string name = EnemyManager.eManager.FetchEnemyData("MonkeyMeleeBoss", "name2");
        EnemyManager.eManager.UpdateBossName2(name, enemyTrans, string.Empty);
        CutSceneCamera.cutScene.EnemyIntro(name);

        bolaAnim.gameObject.SetActive(false);
        // SpawnTaunt plays once with Idle queued after it, so the boss idles through the rest of
        // Entry's delay.
        PlayAnimation("SpawnTaunt");

        StartCoroutine(Entry());
    }

    public override void Init()
    {
        base.Init();
        charge.SetActive(false);
        explode.SetActive(false);
        
        enemyTrans = transform;
        playerTrans = Player.player.transform;
        enemyAnim = GetComponent<Animation>();
        SetAttributes();

        // Starts stationary; Update sets the speed once chasing begins.
        movementSpeed = 0f;

        SetAnims();
        HideIt();
        if(runDust != null)
            runDust.SetActive(false);
    }
    public override System.Collections.IEnumerator BossCounter(int delay)
    {
        // Yields one frame and does nothing else.
        yield return null;
    }

    public override System.Collections.IEnumerator Entry()
    {
        StateChanger(EnemyState.InitDelay);
        // The boss stays in InitDelay for 3 seconds, and Update only turns it toward the player in
        // that state.
        yield return StartCoroutine(WaitForSecondsPausable(3.0f));

        // When dialogs are in use the state is left as InitDelay here.
        if(!DialogueManager.dManager.UseDialogs())
        {
            StateChanger(EnemyState.Chase);
        }

        FadeOut();
    }



    void MoveForward()
    {
        controller.enabled = true;
        // Both helpers move at 70% of GetMS; MoveBehind negates it to back away.
        movementSpeed = GetMS() * 0.7f;
    }

    void MoveBehind()
    {
        controller.enabled = true;
        movementSpeed = -GetMS() * 0.7f;
    }

    void StopMove()
    {
        movementSpeed = 0f;
    }

    public override void PlayAnimation(string animName, bool spellHit = false)
    {
        if (animName == "Reaction")
        {
            // A hit does not interrupt a clip named "SpearAttack" unless it comes from a spell.
            // The bola is hidden because the range attack is cut off.
            if (!enemyAnim.IsPlaying("SpearAttack") || spellHit)
            {
                bolaAnim.gameObject.SetActive(false);
                React1Anim();
            }
        }
        else if (animName == "Run")
        {
            enemyAnim.CrossFade("Run");
        }
        else if (animName == "Death")
        {
            // The last boss standing plays DeathReaction, then loops DeathLoop. Otherwise one of
            // two death clips is picked at random at full speed.
            if (EnemyManager.eManager.BossCount() == 1)
            {
                enemyAnim.CrossFade("DeathReaction");
                enemyAnim.CrossFadeQueued("DeathLoop");

            }
            else
            {
                // The Animation component is re-enabled and the speeds are reset so the death clip
                // plays at normal speed.
                enemyAnim.enabled = true;
                enemyAnim["Death1"].speed = 1f;
                enemyAnim["Death2"].speed = 1f;
                if (OgreUltis.SystemRand(50))
                {
                    enemyAnim.CrossFade("Death1");
                }
                else
                {
                    enemyAnim.CrossFade("Death2");
                }
            }
        }
        else if (animName == "DeathFall")
        {
            enemyAnim.CrossFade("DeathFall");
        }
        else if (animName == "SpawnTaunt")
        {
            enemyAnim.Play("SpawnTaunt");
            enemyAnim.PlayQueued("Idle");
        }
        else if (animName == "Idle")
        {
            enemyAnim.CrossFade("Idle");
        }
        else if (animName == "SpearAttackEnd")
        {
            // Queues four throw clips in all, this one plus three from the loop, then the end
            // clip. CrossFadeQueued returns a separate queued state, so its speed has to be set on
            // that returned state.
            enemyAnim["SpearAttackThrow"].speed = bossStats.GetAttackAnimSpeed(2);
            enemyAnim.CrossFade("SpearAttackThrow");
            for (int i = 0; i < 3; i++)
            {
                AnimationState anS = enemyAnim.CrossFadeQueued("SpearAttackThrow");
                anS.speed = bossStats.GetAttackAnimSpeed(2);
            }
            AnimationState anSS = enemyAnim.CrossFadeQueued("SpearAttackEnd");
            anSS.speed = bossStats.GetAttackAnimSpeed(2);
        }
        else if (animName == "SpearAttack")
        {
            // Stop clears any queued clips first, so the spear attack always begins from
            // SpearAttackStart.
            enemyAnim.Stop();
            enemyAnim.CrossFade("SpearAttackStart");
            enemyAnim.CrossFadeQueued("SpearAttackLoop");
        }
        else if(animName == "RangeAttack2")
        {
            enemyAnim.CrossFade("RangeAttack2");
            bolaAnim.gameObject.SetActive(true);
            if(bolaAnim != null)
            {
                // The bola's clip copies the body clip's speed so the two stay in sync.
                bolaAnim["RangeAttack2"].speed = enemyAnim["RangeAttack2"].speed;
                bolaAnim.Play("RangeAttack2");
            }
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

    public override void StunTrigger()
    {
        bolaAnim.gameObject.SetActive(false);
    }
    public override void FreezeTrigger()
    {
        bolaAnim.gameObject.SetActive(false);
    }
    public override void SetAnims()
    {
        // Index 1 speeds drive running and the bola throw, and index 2 drives every spear clip.
        enemyAnim["Run"].speed = bossStats.GetRunAnimSpeed(1);
        enemyAnim["Idle"].speed = 1;
        enemyAnim["RangeAttack2"].speed = bossStats.GetAttackAnimSpeed(1);
        enemyAnim["SpearAttackStart"].speed = enemyAnim["SpearAttackLoop"].speed
            = enemyAnim["SpearAttackThrow"].speed
            = enemyAnim["SpearAttackEnd"].speed =  bossStats.GetAttackAnimSpeed(2);
    }

    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0f, bool knockBack = true,
bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None)
    {
        // Damage is ignored entirely while IgnoreDamage is set or the boss is not ready.
        if (IgnoreDamage() || !IsReady())
            return;

        if (damage > 0f && IsSpellDamage(dType))
            damage = ResistanceReduction(damage, isRange, true, false);

        // Ice armor slows the player on any hit that passes the first check, even before the dead
        // check below.
        if (GetEnemyParticles().IsIceArmorActive())
            Player.player.GetPlayerEffects().FrostSlowPlayer();

        if (GetEnemyState() == EnemyState.Dead)
            return;
        
        Reaction(rune, knockBack);

        Blood(damage, isRange, dType);
        if (rune != RuneManager.RuneType.None)
            StartCoroutine(Status(rune, 3f));

        InflictDamage(rune, dType, isRange);
        if (damage > 0f)
        {
            attributes.health -= damage;
            ShowDamage(damage, isRange, dType);
        }

        // On lethal damage, when this is the only boss left, it kills the remaining enemies and
        // runs the death camera. That path passes false as DeathTrigger's second argument where
        // the other path passes true.
        if (attributes.health <= 0 && GetEnemyState() != EnemyState.Dead)
        {
            DisableAllParticles();
            movementSpeed = 0f;
            navMesh.speed = 0f;
            enemyLockOn.StopMarker();
            enemyLockOn.HideLockOn();
            if (EnemyManager.eManager.BossCount() == 1)
            {
                BossDeath();
                EnemyManager.eManager.KillAll(this);
                CutSceneCamera.cutScene.DeathCam(this, true); 
                DeathTrigger(RuneManager.RuneType.None, false, false, true, true, false, true, hand);
            }
            else
                DeathTrigger(RuneManager.RuneType.None, true, false, true, true, false, true, hand);
        }
    }

    public override void DisableAllParticles()
    {
        base.DisableAllParticles();
        // Also hides the bola model, which the base class does not handle.
        bolaRender.enabled = false;
    }

    public void PlayAttackSound()
    {
        // One callback serves both attacks. While RangeAttack2 plays it fires a bola, and
        // otherwise it deals melee damage if the player is within range.
        if (!ValidAttack()) return;

        if (enemyAnim.IsPlaying("RangeAttack2"))
        {
            BolaShot();
        }
        else
        {
            if (CanDamagePlayer())
            {
                Player.player.HPLoss(this, GetDamage(), sAttack, enemyTrans.position - Player.player.transform.position);
                Player.player.GetPlayerEffects().ArrowSlashHit(this);
                EnemySFX.sfx.InfantryHit(enemyTrans);
            }
        }
    }

    public override bool CanDamagePlayer()
    {
        // enemyHitRange is refreshed by Update each frame from the squared distance check.
        if (enemyHitRange)
            return true;
        return false;
    }

    private void AttackEnd()
    {
        enemyLockOn.StopMarker();
        AttackFinished();
    }

    public void AttackFinished()
    {
        bolaAnim.gameObject.SetActive(false);
        attackCounter += 1;
        tiredFrequency += 1;
        // Every third count (3, 6, 9…) the boss runs around before attacking again. If
        // tiredFrequency is also a multiple of bossStats.tiredFrequency, the rest lasts
        // tiredDuration instead of attackDelay. attackCounter is also raised by InitMarker, so the
        // two counters can differ.
        if (attackCounter % 3 == 0)
        {
            if(bossStats != null && tiredFrequency% bossStats.tiredFrequency == 0f)
                StartCoroutine(RunAround(0f, 1.25f, bossStats.tiredDuration));
            else 
                StartCoroutine(RunAround(0f, 1.25f, attackDelay));
        }
        else
        {
            StartCoroutine(WaitBeforeNextAttack(true));
        }
    }

    public void DisableDashDamage()
    {
        
    }

    public void BolaThrow()
    {
        EnemySFX.sfx.BolaThrow(enemyTrans, false);
    }
    public void BolaRotation()
    {
        EnemySFX.sfx.BolaThrow(enemyTrans, true);
    }

    IEnumerator SpearFall()
    {
        // The upward spear is thrown first. The drop ring marks the player's position only after
        // lockDelay, so the player can move during that wait.
        GameObject go1 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.SpearUp);
        go1.GetComponent<IceShells>().SetParent(this);
        go1.transform.position = spearPos.position;
        go1.transform.forward = enemyTrans.forward;
        EnemySFX.sfx.JavelinThrow(enemyTrans);
        yield return StartCoroutine(WaitForSecondsPausable(bossStats.lockDelay));

        Vector3 playerPos = playerTrans.position;
        GameObject go2 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.DropRingGreen);
        go2.transform.position = new Vector3(playerPos.x, 0.6f, playerPos.z);

        tempPos = go2.transform.position;

        
        // Arms the countdown. Calling SpearDown now adds the current frame, and Update advances it
        // on later frames.
        fallTimer = 0f;
        SpearDown();
    }

    void SpearDown()
    {
        // Time only accumulates while the game state is Running. For example, with a dropDelay of
        // 1.5 the spear spawns once about 1.5 running seconds pass, 15 units above tempPos.
        if (fallTimer >= 0 && GameManager.gManager.GetGameState() == GameStates.GameState.Running)
        {
            fallTimer += Time.deltaTime;
            if (fallTimer >= bossStats.dropDelay)
            {
                fallTimer = -1;
                GameObject go3 = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.SpearDown);
                go3.transform.position = tempPos + (new Vector3(0,15,0));
                go3.GetComponent<IceRain>().SetParent(this);
            }
        }
    }

    public void SpearThrow()
    {
        if (!ValidAttack()) return;

        StartCoroutine(SpearFall());
    }
  
    void Attack()
    {
        StateChanger(EnemyState.Attacking);
        enemyAnim.Stop();

        // The spear attack is only chosen at or below 75% health, for example 750 or less of 1000,
        // and only when the cooldown is clear.
        if(!throwCD && attributes.health <= attributes.maxHealth * 0.75f)
        {
            StartCoroutine(ThrowCD());
            PlayAnimation("SpearAttack");
        }
        else
            PlayAnimation("RangeAttack2");
    }

    public void SlowAnim()
    {
        if (!ValidAttack()) return;

        // Slows the "SpearAttack" state to half speed.
        enemyAnim["SpearAttack"].speed = 0.5f;
    }

    public void BossReleaseParticle()
    {
        bolaReleaseParticle.Play();
    }

    void BolaShot()
    {
        // Hides the held bola for one second while the thrown one flies. It uses plain
        // WaitForSeconds, not the pausable wait.
        StartCoroutine(DelaySwitchOn());
        GameObject go = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.BossBola);
        go.transform.position = spearPos.position;
        go.GetComponent<Bola>().SetParent(this);
        go.transform.forward = enemyTrans.forward;
    }


    IEnumerator DelaySwitchOn()
    {
        bolaRender.enabled = false;
        yield return new WaitForSeconds(1);
        bolaRender.enabled = true;
    }
    void Update()
    {
        if (IsHidden()) return;

        // Runs before the sink and state checks, so a pending spear still drops while the boss is
        // sinking or dead.
        SpearDown();

        if (sink)
            return;

        EnemyManager.eManager.UpdateBossHp2(attributes.health / attributes.maxHealth);
        if (enemyAnim.IsPlaying("Run"))
        {
            if(runDust != null)
                runDust.SetActive(true);
        }
        else
        {
            if (runDust != null)
                runDust.SetActive(false);
        }
        // While dead, entering or not ready, the boss only turns toward the player, and it doesn't
        // turn once dead.
        if (GetEnemyState() == EnemyState.Dead || GetEnemyState() == EnemyState.InitDelay || !IsReady())
        {
            if (!IsDead())
                SlerpTowards(playerTrans.position, 15f);
            return;
        }

        Vector3 posdiff = playerTrans.position - enemyTrans.position;
        // Squared distances avoid a square root. For example, with attackRange 4 a player 3 units
        // away gives 9 < 16, which is in range.
        float playerDist = posdiff.sqrMagnitude;
        if (playerDist < bStats.attackRange * bStats.attackRange)
            enemyHitRange = true;
        else
            enemyHitRange = false;

        // The range flag is updated before the pause check, so it stays current while paused.
        if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause)
            return;

        if(isSpell || sState == SpecialState.Frozen || sState == SpecialState.Stunned)
        {
            navMesh.speed = 0f;
            movementSpeed = 0f;
            return;
        }

        enemyLockOn.AsuraMarker();
        StuckChecker();
        // A new decision is only made outside these busy states, which leaves Chase and any state
        // not listed.
        if (GetEnemyState() == EnemyState.Charge || GetEnemyState() == EnemyState.Back || GetEnemyState() == EnemyState.Taunt || GetEnemyState() == EnemyState.Idle ||
            GetEnemyState() == EnemyState.Reaction || GetEnemyState() == EnemyState.Run || GetEnemyState() == EnemyState.Frenzy ||
            GetEnemyState() == EnemyState.Attacking || GetEnemyState() == EnemyState.Wait || GetEnemyState() == EnemyState.Wait2)
            return;

        WeaponTrailOff();
        WeaponTrail2Off();
        ResumeRotation();
        if (playerDist < bStats.attackRange * bStats.attackRange)
        {
            // In range but not in Chase, for example in a state not listed above, the boss does
            // nothing this frame.
            if (GetEnemyState() == EnemyState.Chase)
            {
                PlayAnimation("Idle");
                movementSpeed = 0f;

                Attack();
            }

        }
        else
        {
            movementSpeed = GetMS();
            PlayAnimation("Run");
            dashMS = 1f;
            StateChanger(EnemyState.Chase);
        }
    }

    void InitMarker()
    {
        if (!ValidAttack()) return;

        enemyLockOn.LoadMarker(bStats.lockSpeed, this, ObjectPooler.PrefabName.SpotterGreen);
        // Raising the counter here lets MarkCounter tell whether a newer attack has started since
        // this marker.
        attackCounter += 1;
        StartCoroutine(MarkCounter());
    }

    IEnumerator MarkCounter()
    {
        int savedAttackCounter = attackCounter;
        yield return StartCoroutine(WaitForSecondsPausable(4f));
        // If the marker has not found its target within 4 pausable seconds and the same spear loop
        // is still running, the attack ends without a throw.
        if (enemyAnim.IsPlaying("SpearAttackLoop") && savedAttackCounter == attackCounter && GetEnemyState() == EnemyState.Attacking && sState == SpecialState.None)
        {
            Throw();
        }
    }

    public override void TargetAquired()
    {
        enemyLockOn.StopMarker();
        // The marker is stopped even when the method returns early. The lockOn check stops a
        // second acquisition from throwing twice.
        if (GetEnemyState() == EnemyState.Dead || enemyLockOn.lockOn)
            return;

        if (!ValidAttack()) return;

        enemyLockOn.lockOn = true;
        Throw(true);
    }

    IEnumerator DelayLockOff()
    {
        enemyLockOn.ShowLockOn();
        yield return new WaitForSeconds(0.3f);
        enemyLockOn.HideLockOn();
    }

    void Throw(bool animate = false)
    {
        enemyLockOn.StopMarker();
        AttackParticleOff();
        enemyLockOn.lockOn = false;
        // An animated throw plays the throw sequence. A timed-out throw idles and goes straight to
        // AttackFinished.
        if (animate)
        {
            StartCoroutine(DelayLockOff());
            PlayAnimation("SpearAttackEnd");
        }
        else
        {
            PlayAnimation("Idle");
            AttackFinished();
        }
    }


    public void BossInflictDamage()
    {
        ScreenShake();
        InflictDamage();
        StartCoroutine(ColorFlicker(Color.white, 0.25f));
    }

    public void DeathCharge()
    {
        charge.SetActive(true);
        GameCam.cam.DeathBossShakeCam();
    }

    public override void DeathBlast()
    {
        base.DeathBlast();
        // The explosion replaces the charge effect that DeathCharge turned on.
        explode.SetActive(true);
        charge.SetActive(false);
    }
}
