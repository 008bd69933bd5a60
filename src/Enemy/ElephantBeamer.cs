/*
 * An enemy that attacks with a frost beam instead of melee. Update moves it through its states.
 * While it is chasing, and the player is in range and in sight, it starts the beam animation. When
 * Kamehamehaaaaa is called, it runs the Kamehameha coroutine, which shows the beam objects and
 * ends the beam after a pausable wait. BeamHit ends the beam sooner. The two share attackCounter,
 * so whichever ends the beam first makes the other skip its cleanup. DisableAllParticles is the
 * shared teardown for beam visuals and player effects, and stun, freeze and reactions all use it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelriTor;

public class ElephantBeamer : Enemy
{
    [SerializeField]
    private Transform cannonPos, shoutPos;
    [SerializeField]
    private TweenPosition tpos;
    [SerializeField]
    private ParticleSystem gunShot;
    [SerializeField]
    private List<GameObject> charge, specialBeamCannon;

    public override void PoolIt()
    {
        base.PoolIt();
    }

    public override void MarkReady()
    {
        base.MarkReady();

        // Arena and reinforcement spawns start with collisions off and wait 1.0 s instead of 0.1
        // s. InitDelay turns collisions back on.
        if (EnemyManager.eManager.IsArena() || EnemyManager.eManager.IsReinforcement())
        {
            Collisions(false);
            StartCoroutine(InitDelay(1.0f));
        }
        else
        {
            StartCoroutine(InitDelay(0.1f));
        }
    }

    public override IEnumerator InitDelay(float delay = 0.1f)
    {
        // Only these spawns play the taunt, which matches their longer delay before chasing.
        if (EnemyManager.eManager.IsReinforcement() || EnemyManager.eManager.IsArena())
        {
            PlayAnimation("SpawnTaunt3");
        }

        StateChanger(EnemyState.InitDelay);

        yield return new WaitForSeconds(delay);

        // If the state changed during the wait, for example to Dead, the enemy is not pushed into
        // Chase and collisions are not re-enabled.
        if (GetEnemyState() == EnemyState.InitDelay)
        {
            Collisions(true);

            StateChanger(EnemyState.Chase);
        }
    }

    public override void Init()
    {
        base.Init();

        enemyTrans = transform;

        playerTrans = Player.player.transform;

        enemyAnim = GetComponent<Animation>();

        SetAttributes();

        movementSpeed = 0.0f;

        SetAnims();

        StartCoroutine(LookChecker());
    }

    public override void IdleLook()
    {
        // A new look clip is chosen only while neither look clip is playing, so calling this every
        // frame does not restart the clip.
        if (!enemyAnim.IsPlaying("IdleLook1") && !enemyAnim.IsPlaying("IdleLook2"))
        {
            int result = OgreUltis.SystemRandValueMaxInclusive(1, 2);

            // Any result other than 1 or 2 plays nothing.
            if (result == 1)
            {
                PlayAnimation("IdleLook1");
            }
            else if (result == 2)
            {
                PlayAnimation("IdleLook2");
            }
        }
    }

    IEnumerator Kamehameha()
    {
        foreach (GameObject go in specialBeamCannon)
        {
            go.SetActive(true);
        }

        EnemySFX.sfx.FrostShoot(enemyTrans);

        GameCam.cam.ShakeCam();

        // attackCounter works as a token. If it is 3 here, it becomes 4 and 4 is saved. A BeamHit
        // during the wait raises it to 5, so the check after the wait (4 == 5) fails and this
        // coroutine leaves the beam alone.
        attackCounter += 1;

        int savedAttackCounter = attackCounter;

        // The 4.1 s wait goes through WaitForSecondsPausable rather than a plain WaitForSeconds.
        yield return StartCoroutine(WaitForSecondsPausable(4.1f));

        if (savedAttackCounter == attackCounter)
        {
            // The end animation needs ValidAttack, but the particles are always turned off once
            // the token still matches.
            if (ValidAttack())
            {
                PlayAnimation("BeamEnd");
            }

            DisableAllParticles();
        }
    }

    public override void BeamHit()
    {
        // This freezes the player, then applies damage along the direction from the player to this
        // enemy. It raises attackCounter so a pending Kamehameha timeout does nothing.
        Player.player.GetPlayerEffects().Frozen();

        EnemySFX.sfx.ColdImpact(transform);

        Player.player.HPLoss(this, GetDamage(), SpecialAttack.None, transform.position - Player.player.transform.position);

        attackCounter += 1;

        PlayAnimation("BeamEnd");

        DisableAllParticles();
    }

    public override void SetAnims()
    {
        // Run and the three beam clips scale with stats. Idle stays at normal speed.
        enemyAnim["Run"].speed = stats.GetRunAnimSpeed();

        enemyAnim["BeamAttackStart"].speed = stats.GetAttackAnimSpeed();

        enemyAnim["BeamAttackLoop"].speed = stats.GetAttackAnimSpeed();

        enemyAnim["BeamAttackEnd"].speed = stats.GetAttackAnimSpeed();

        enemyAnim["Idle"].speed = 1.0f;
    }

    public void ChargePrep()
    {
        foreach (GameObject go in charge)
        {
            go.SetActive(true);
        }

        // This turns on the charge objects and the charge sound. Nothing in this class turns the
        // charge objects off except the reaction and DisableAllParticles.
        EnemySFX.sfx.FrostCharge(enemyTrans);
    }

    public void Kamehamehaaaaa()
    {
        // No beam coroutine starts when ValidAttack fails, so the counter is not bumped either.
        if (!ValidAttack())
        {
            return;
        }

        StartCoroutine(Kamehameha());
    }

    public override void PlayAnimation(string animName, bool spellHit = false)
    {
        // "Reaction" interrupts the beam only when no beam clip is playing, unless spellHit forces
        // it. It matches none of the branches below, so React1Anim is its only animation.
        if (animName == "Reaction")
        {
            if ((!enemyAnim.IsPlaying("BeamAttackStart") && !enemyAnim.IsPlaying("BeamAttackLoop") && !enemyAnim.IsPlaying("BeamAttackEnd")) || spellHit)
            {
                foreach (GameObject go in specialBeamCannon)
                {
                    go.SetActive(false);
                }

                foreach (GameObject go in charge)
                {
                    go.SetActive(false);
                }

                React1Anim();
            }
        }

        if (animName == "Run")
        {
            enemyAnim.CrossFade("Run");
        }
        else if (animName == "Absorb")
        {
            enemyAnim.CrossFade("Absorb");
        }
        else if (animName == "SpawnTaunt3")
        {
            enemyAnim.CrossFade("SpawnTaunt3");
            // The taunt fades back into Idle once it finishes.
            enemyAnim.CrossFadeQueued("Idle");
        }
        else if (animName == "SpawnTaunt")
        {
            if (OgreUltis.SystemRand(50))
            {
                enemyAnim.CrossFade("SpawnTaunt1");
                enemyAnim.CrossFadeQueued("Idle");
            }
            else
            {
                enemyAnim.CrossFade("SpawnTaunt2");
                enemyAnim.CrossFadeQueued("Idle");
            }
        }
        else if (animName == "BeamEnd")
        {
            enemyAnim.CrossFade("BeamAttackEnd");
            enemyAnim.CrossFadeQueued("Idle");
        }
        else if (animName == "Death")
        {
            // The Animation component is re-enabled, and both death clips are reset to normal
            // speed before one is picked.
            enemyAnim.enabled = true;

            enemyAnim["Death1"].speed = 1.0f;

            enemyAnim["Death2"].speed = 1.0f;

            // SystemRand(50) picks which of the two death clips plays.
            if (OgreUltis.SystemRand(50))
            {
                enemyAnim.CrossFade("Death1");
            }
            else
            {
                enemyAnim.CrossFade("Death2");
            }
        }
        else if (animName == "Idle")
        {
            enemyAnim.CrossFade("Idle");
        }
        else if (animName == "BeamAttack")
        {
            enemyAnim.CrossFade("BeamAttackStart");
            // The loop is queued after the start clip. It keeps playing until BeamEnd, a reaction
            // or another clip replaces it.
            enemyAnim.CrossFadeQueued("BeamAttackLoop");
        }
        else if (animName == "Incinerate")
        {
            enemyAnim.CrossFade("Incinerate");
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
        else if (animName == "Electrocute")
        {
            enemyAnim.CrossFade("Electrocute");
        }
        else if (animName == "IdleLook1")
        {
            enemyAnim.CrossFade("IdleLook1");
        }
        else if (animName == "IdleLook2")
        {
            enemyAnim.CrossFade("IdleLook2");
        }
    }

    public void ShoutEnd()
    {
        StartCoroutine(WaitBeforeNextAttack(true));
    }

    public void DropWeapon()
    {

    }

    void Update()
    {
        if (IsHidden())
        {
            return;
        }

        // A sinking body moves down 0.5 units per second in world space and skips all AI.
        if (sink)
        {
            enemyTrans.Translate(enemyTrans.up * Time.deltaTime * -0.5f, Space.World);
        }
        else
        {
            // Dead, InitDelay and not-ready enemies get no AI. A dead one still slides forward at
            // its current movementSpeed while its controller is enabled.
            if (eState == EnemyState.Dead || eState == EnemyState.InitDelay || !IsReady())
            {
                if (eState == EnemyState.Dead && controller.enabled)
                {
                    controller.SimpleMove(enemyTrans.forward * movementSpeed);
                }
            }
            else
            {
                if(GameManager.gManager.GetGameState() == GameStates.GameState.Pause)
                {
                    return;
                }

                Vector3 dirV = playerTrans.position - enemyTrans.position;

                // The squared distance is compared with attackRange squared. For example, a range
                // of 8 compares against 64.
                float dirLength = dirV.sqrMagnitude;

                if (isSpell)
                {
                    movementSpeed = 0.0f;
                }
                else
                {
                    // Stunned or frozen enemies return before StuckChecker and rotation resume.
                    if (sState == SpecialState.Stunned || sState == SpecialState.Frozen)
                    {
                        return;
                    }

                    StuckChecker();

                    // In these states an animation or coroutine is in control, so this frame does
                    // nothing more. Attack sets Attacking, which makes it return here on later
                    // frames.
                    if (eState == EnemyState.Taunt || eState == EnemyState.Idle || eState == EnemyState.Reaction || eState == EnemyState.Run || eState == EnemyState.Frenzy || eState == EnemyState.Attacking || eState == EnemyState.Wait || eState == EnemyState.Wait2)
                    {
                        return;
                    }

                    ResumeRotation();

                    if (dirLength < eStats.attackRange * eStats.attackRange && targetInSight)
                    {
                        // An attack starts only from Chase, so it fires once on entering range
                        // rather than every frame.
                        if (eState == EnemyState.Chase)
                        {
                            movementSpeed = 0.0f;

                            Attack();
                        }
                    }
                    else
                    {
                        movementSpeed = GetMS();

                        PlayAnimation("Run");

                        // Setting Chase means the next frame in range triggers Attack.
                        eState = EnemyState.Chase;
                    }
                }
            }
        }
    }

    public override void EnemyRotation()
    {
        // The enemy turns toward the player at rate 15 while waiting or idle, and toward fleePoint
        // at 20 while running. While attacking it turns slowly, at 3, and follows the player's
        // transform.
        if (eState == EnemyState.Wait || eState == EnemyState.Idle || eState == EnemyState.InitDelay)
        {
            SlerpTowards(playerTrans.position, 15.0f);
        }
        else if (eState == EnemyState.Run)
        {
            SlerpTowards(fleePoint.position, 20.0f);
        }
        else if (eState == EnemyState.Attacking)
        {
            SlerpTowards(playerTrans, 3.0f);
        }
        else
        {
            SlerpTowards(playerTrans.position, 15.0f);
        }
    }

    public override void DepleteHP(RuneManager.RuneType rune, Player.DamageType dType, float damage = 0.0f, bool knockBack = true, bool isRange = false, bool explosionDeath = false, Player.Hand hand = Player.Hand.None)
    {
        // Damage is ignored completely before the enemy is ready or while IgnoreDamage holds.
        if (IgnoreDamage() || !IsReady())
        {
            return;
        }

        // Resistance applies only to spell damage with a positive amount.
        if (damage > 0.0f && IsSpellDamage(dType))
        {
            damage = ResistanceReduction(damage, isRange, true, false);
        }

        //if is ice armor active
        if (GetEnemyParticles().IsIceArmorActive())
        {
            // Ice armor slows the player on every hit that gets this far, even one that the shield
            // check below then stops.
            Player.player.GetPlayerEffects().FrostSlowPlayer();
        }

        //check if shield is destroyed
        if (!DestroyShield())
        {
            // An intact shield absorbs the hit before any blood, knockback, status or health loss.
            return;
        }

        Blood(damage, isRange, dType);

        // Blood still shows on a dead body, but nothing after this runs for it.
        if (eState == EnemyState.Dead)
        {
            return;
        }

        if (knockBack && !isRange)
        {
            // Knockback of 6 applies only to melee hits.
            EnemyKB(6.0f);
        }

        Tier2Reaction(rune, knockBack);

        if (rune != RuneManager.RuneType.None)
        {
            StartCoroutine(Status(rune, 3.0f));
        }

        InflictDamage(rune, dType, isRange);

        // Health drops only for positive damage. Death triggers once, because it requires the
        // state not to be Dead yet.
        if (damage > 0.0f)
        {
            attributes.health -= damage;

            ShowDamage(damage, isRange, dType);
        }

        if (attributes.health <= 0.0f && eState != EnemyState.Dead)
        {
            DeathTrigger(rune, true, explosionDeath, true, true, true, true, hand);
        }
    }

    public override void StunTrigger()
    {
        // Stun and freeze cancel the beam by sharing the particle teardown.
        DisableAllParticles();
    }

    public override void FreezeTrigger()
    {
        DisableAllParticles();
    }

    public override void DisableAllParticles()
    {
        //disable other particles
        foreach (GameObject go in specialBeamCannon)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in charge)
        {
            go.SetActive(false);
        }

        // The teardown also clears this enemy's beam bar on the player, removes the beam-hit
        // effect and resets the player's slow to 1.0.
        Player.player.GetPlayerBar().SetBeamBarValue(0.0f, this);

        Player.player.GetPlayerEffects().BeamHit(false);

        Player.player.GetPlayerEffects().Slowed(1.0f);
    }

    public void AttackEnd()
    {
        // AttackEnd and ShoutEnd both start the same cooldown coroutine.
        StartCoroutine(WaitBeforeNextAttack(true));
    }

    private void Attack()
    {
        // Rotation stays active so EnemyRotation tracks the player during the beam.
        stopRotation = false;

        eState = EnemyState.Attacking;

        PlayAnimation("Idle");

        PlayAnimation("BeamAttack");
    }
}
