/*
 * Drives a mage enemy that runs into range and then raises a wall at the player's position. Update
 * moves Chase to Attacking and starts the RaiseWall animation. DetermineWallPos records the
 * player's position and places an indicator, RaiseWall spawns the pooled wall there, and AttackEnd
 * picks either another attack or a run-around. wallPos and stoneParticle are shared by these
 * steps, so DetermineWallPos has to run before RaiseWall in each attack. runCounter sets how many
 * attacks fall between runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelriTor;

public class StoneMage : Enemy {

    [Header("StoneMage")]

    public List<GameObject> chargeParticles;

    /// <summary>
    /// Divisor for attackCounter in AttackEnd, rerolled in 2..4 after each run.
    /// </summary>
    int runCounter;

    /// <summary>
    /// Indicator from the latest DetermineWallPos. MarkReady clears it so a reused unit doesn't
    /// disable an earlier life's indicator.
    /// </summary>
    GameObject stoneParticle;


    /// <summary>
    /// Starts stationary; Update gives it speed only once it chases.
    /// </summary>
    public override void Init()
    {
        runCounter = OgreUltis.SystemRandValueMaxInclusive(2, 4);
        base.Init();
        enemyTrans = transform;
        playerTrans = Player.player.transform;
        enemyAnim = GetComponent<Animation>();
        PlayAnimation("JumpIn");
        SetAttributes();
        movementSpeed = 0f;
        SetAnims();
        StartCoroutine(LookChecker());
    }


    public override void IdleLook()
    {

        if (!enemyAnim.IsPlaying("IdleLook1") && !enemyAnim.IsPlaying("IdleLook2"))
        {
            int look = OgreUltis.SystemRandValueMaxInclusive(1, 2);
            if (look == 1)
                PlayAnimation("IdleLook1");
            else if (look == 2)
                PlayAnimation("IdleLook2");
        }
    }


    public override void MarkReady()
    {
        base.MarkReady();
        // The indicator reference is dropped before respawn timing, just as in SpearMen's spawn
        // logic.
        stoneParticle = null;

        if (EnemyManager.eManager.IsReinforcement() || EnemyManager.eManager.IsArena())
        {
            Collisions(false);
            PlayAnimation("JumpIn");
            StartCoroutine(InitDelay(2.5f));
        }
        else
            StartCoroutine(InitDelay(0.1f));
    }


    void ChargeParticles()
    {
        foreach (GameObject go in chargeParticles)
            go.SetActive(true);
    }


    public override void SetAnims()
    {
        enemyAnim["Run"].speed = stats.GetRunAnimSpeed();
        enemyAnim["Idle"].speed = 1f;
        enemyAnim["RaiseWallStart"].speed = stats.GetAttackAnimSpeed();
    }


    /// <summary>
    /// Target captured by DetermineWallPos. RaiseWall keeps its x and z but forces y to 0.
    /// </summary>
    Vector3 wallPos;

    /// <summary>
    /// Skips the wall when ValidAttack fails. Otherwise it spawns the pooled wall at the stored
    /// target and shakes the camera.
    /// </summary>
    public void RaiseWall()
    {
        if (!ValidAttack())
            return;

        GameObject l = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.MageWall, false);
        l.transform.position = new Vector3(wallPos.x, 0f, wallPos.z);

        GameCam.cam.ShakeCam();
    }


    public override void PlayAnimation(string animName, bool spellHit = false)
    {
        
        // Reaction is handled outside the chain below and matches none of its names. It resets the
        // mage's sounds and turns off its charge particles on top of the reaction animation.
        if (animName == "Reaction")
        {
            hitBySpell = spellHit;
            ReactAnim();
            GetSound().Reset();
            TurnOffParticles();
        }

        if (animName == "Run")
            enemyAnim.CrossFade("Run");
        else if (animName == "Absorb")
            enemyAnim.CrossFade("Absorb");
        else if (animName == "JumpIn")
        {
            enemyAnim.Play("JumpIn");
            enemyAnim.PlayQueued("Idle");
        }
        else if (animName == "Death")
            DeathRandAnim();
        else if (animName == "Idle")
            enemyAnim.CrossFade("Idle");
        else if (animName == "RaiseWall")
        {
            // The wall cast loops in RaiseWallLoop until RaiseWallEnd is played, for example by
            // DelayEnd.
            enemyAnim.CrossFade("RaiseWallStart");
            enemyAnim.CrossFadeQueued("RaiseWallLoop");
        }
        else if (animName == "RaiseWallEnd")
            enemyAnim.CrossFade("RaiseWallEnd");
        else if (animName == "MageCast1")
        {
            enemyAnim.CrossFade("MageCast1");
            enemyAnim.CrossFadeQueued("Idle");
        }
        else if (animName == "MageCast2")
        {
            enemyAnim.CrossFade("MageCast2");
            enemyAnim.CrossFadeQueued("Idle");
        }
        else if (animName == "Incinerate")
            enemyAnim.CrossFade("Incinerate");
        else if (animName == "Stun")
        {
            enemyAnim.CrossFade("StunReaction");
            enemyAnim.CrossFadeQueued("Stun");
            enemyAnim.CrossFadeQueued("StunLoop");
        }
        else if (animName == "StunEnd")
            enemyAnim.CrossFade("StunEnd");
        else if (animName == "Electrocute")
            enemyAnim.CrossFade("Electrocute");
        else if (animName == "IdleLook1")
            enemyAnim.CrossFade("IdleLook1");
        else if (animName == "IdleLook2")
            enemyAnim.CrossFade("IdleLook2");
    }


    /// <summary>
    /// Ends the wall loop after a pausable 2 s, but only if the mage is still attacking with no
    /// stun or freeze.
    /// </summary>
    IEnumerator DelayEnd()
    {
        yield return StartCoroutine(WaitForSecondsPausable(2f));
        if (eState == EnemyState.Attacking && sState == SpecialState.None)
            PlayAnimation("RaiseWallEnd");
    }


    void Update()
    {

        if (IsHidden())
            return;

        if (sink)
        {
            enemyTrans.Translate(enemyTrans.up * Time.deltaTime * -0.5f, Space.World);
            return;
        }

        // Champions push their health ratio to the boss bar every frame, e.g. 30 of 120 gives
        // 0.25.
        if (IsChamp())
            EnemyManager.eManager.UpdateBossHp(attributes.health / attributes.maxHealth);

        // Allow vision checking so they can appear from dungeon to location smoothly
        if (VisionCheck() || ChaseCheck())
        {
            WaitIdleCheck();
            return;
        }


        if (eState == EnemyState.Dead && controller.enabled)
        {
            controller.SimpleMove(enemyTrans.forward * movementSpeed);
            return;
        }

        if (eState == EnemyState.Dead || eState == EnemyState.InitDelay || !IsReady())
            return;

        // Override others while casting a tier 1+
        if (isSpell)
        {
            StuckChecker();
            navMesh.speed = 0f;
            movementSpeed = 0f;
            return;
        }

        if (GameManager.gManager.GetGameState() == GameStates.GameState.Pause)
        {
            return;
        }

        Vector3 distanceVector = playerTrans.position - enemyTrans.position;
        // square magnitude for speed
        float sqrLen = distanceVector.sqrMagnitude;

        // stop if not attacking
        if (sState == SpecialState.Stunned)
        {
            StuckChecker();
            movementSpeed = 0f;
            return;
        }
        else if (sState == SpecialState.Frozen)
        {
            movementSpeed = 0f;
            return;
        }

        StuckChecker();
        if (eState == EnemyState.Taunt || eState == EnemyState.Idle || eState == EnemyState.Reaction ||
            eState == EnemyState.Run || eState == EnemyState.Frenzy || eState == EnemyState.Attacking || eState == EnemyState.Wait
            || eState == EnemyState.Wait2 || eState == EnemyState.Ulti2)
            return;

        ResumeRotation();
        // In range, only Chase starts a wall cast. Other states that reach here stay put with
        // their current speed.
        if (sqrLen < eStats.attackRange * eStats.attackRange)
        {
            if (eState == EnemyState.Chase)
            {
                movementSpeed = 0;
                StateChanger(EnemyState.Attacking);
                enemyAnim.Stop();
                GetSound().AddSoundFile(EnemySFX.sfx.MageImpact(enemyTrans, Enemy.SpecialAttack.Earth, true));
                PlayAnimation("RaiseWall");
            }
        }
        else
        {
            movementSpeed = GetMS();
            PlayAnimation("Run");
            // Sets eState directly rather than through StateChanger as the attack branch does.
            eState = EnemyState.Chase;
        }
    }


    /// <summary>
    /// Unlike SpearMen there is no miss roll. While DestroyShield returns false, the hit stops
    /// after the resistance and ice-armor steps.
    /// </summary>
    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0f, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None)
    {
        if (IgnoreDamage() || !IsReady())
            return;

        if (damage > 0 && IsSpellDamage(dType))
            damage = ResistanceReduction(damage, isRange, true);

        if (GetEnemyParticles().IsIceArmorActive())
            Player.player.GetPlayerEffects().FrostSlowPlayer();

        if (!DestroyShield())
            return;

        if (knockBack)
        {
            if (isRange)
                EnemyKB(6f);
            else if (!isRange)
                EnemyKB(6f);
        }

        Blood(damage, isRange, dType);

        if (eState == EnemyState.Dead)
            return;

        Reaction(rune, knockBack);

        if (rune != RuneManager.RuneType.None)
            StartCoroutine(Status(rune, 3f));

        InflictDamage(rune, dType, isRange);

        if (damage > 0)
        {
            attributes.health -= damage;
            ShowDamage(damage, isRange, dType);
        }

        if (attributes.health <= 0 && eState != EnemyState.Dead)
        {
            DisableAllParticles();
            DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);
        }
    }

    public override void DisableAllParticles()
    {
        base.DisableAllParticles();

        if (stoneParticle != null)
            stoneParticle.SetActive(false);

        TurnOffParticles();

    }


    /// <summary>
    /// With runCounter 3, attacks 1 and 2 wait and attack 3 runs and rerolls. The next run comes
    /// when attackCounter is divisible by the new value, so a reroll to 4 runs again right after
    /// attack 4.
    /// </summary>
    public void AttackEnd()
    {
        TurnOffParticles();
        attackCounter++;
        if (attackCounter % runCounter == 0)
        {
            runCounter = OgreUltis.SystemRandValueMaxInclusive(2, 4);
            StartCoroutine(RunAround(0.25f, 0.5f, 0.2f));
        }
        else
            StartCoroutine(WaitBeforeNextAttack(true));
    }


    /// <summary>
    /// Locks rotation and stores the player's current position, so the wall lands where the player
    /// stood, not where they later move.
    /// </summary>
    public void DetermineWallPos()
    {
        if (!ValidAttack())
            return;

        StopRotation();
        wallPos = playerTrans.position;
        stoneParticle = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.StoneIndicator);
        stoneParticle.transform.position = wallPos + new Vector3(0f, 0.1f, 0f);
    }


    void TurnOffParticles()
    {
        foreach (GameObject go in chargeParticles)
            go.SetActive(false);
    }
}
